/*
 * Loads save slot 0 in Awake, before scene Start methods run.
 */
using UnityEngine;

public class TestSaver : MonoBehaviour {

	void Awake ()
    {
        GameProgress.LoadSlot(0);
    }
}
