/*
 * At start, adds the configured count of one item type to every inventory whose ID matches, giving
 * items before play begins.
 */
using UnityEngine;

public class InitInventar : MonoBehaviour {

	[SerializeField] private int _inventarID = 1;
	[SerializeField] private Inventar.GOTypes _objType = Inventar.GOTypes.Silver_Key;
	[SerializeField] private int _objCount = 1;

	private void Start () {
		foreach(Inventar inventar in FindObjectsOfType<Inventar>()) {
			if(inventar.UniqID == _inventarID) {
				inventar.AddObjects(_objType, _objCount);
			}
		}
	}
}
