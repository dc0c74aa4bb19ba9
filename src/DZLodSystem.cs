using UnityEngine;

/// <summary>
/// Level of detail: switches the children of its object off while they are farther than the set
/// distance from the main camera, and on when nearer.
/// </summary>
public class DZLodSystem : MonoBehaviour 
{
	[SerializeField]
	private float _distance = 50;

	/// <summary>
	/// Включить все дочерние объекты всех систем, чтобы FindObjectsOfType их увидел.
	/// </summary>
	public static void ForceActivateAll()
	{
		foreach(DZLodSystem lod in FindObjectsOfType<DZLodSystem>())
		{
			foreach(Transform child in lod.transform)
			{
				child.gameObject.SetActive(true);
			}
		}
	}

	void Update () 
	{
		if(Camera.main == null)
		{
			return;
		}
		Vector3 cameraPosition = Camera.main.transform.position;
		foreach(Transform child in transform)
		{
			child.gameObject.SetActive(Vector3.Distance(child.position, cameraPosition) < _distance);
		}
	}
}
