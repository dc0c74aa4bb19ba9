using UnityEngine;

/// <summary>
/// Has no behaviour, since both Unity messages are empty.
/// </summary>
public class TransformSerialization : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
