// Stand-in for the foot-placement asset's FootPlacementData (not to be had here): each physics
// step it casts a ray down at its own foot and tells whether the foot is above the ground, on it
// or sunk below it, and eases the foot's IK weight toward 1 on the ground and 0 in the air.
using UnityEngine;

public class FootPlacementData : MonoBehaviour
{
	/// <summary>0 above the ground, 1 touching it, 2 sunk below it.</summary>
	public int onGraund;
	float weight;
	const float touch = 0.05f, reach = 1;

	void FixedUpdate()
	{
		RaycastHit hit;
		onGraund = 0;
		if (Physics.Raycast(transform.position + Vector3.up * reach, Vector3.down, out hit, reach * 2)) {
			float height = transform.position.y - hit.point.y;
			onGraund = height > touch ? 0 : height < -touch ? 2 : 1;
		}
		weight = Mathf.Clamp(weight + (onGraund != 0 ? 5 : -5) * Time.fixedDeltaTime, 0, 1);
	}

	public float GetCurrentFootWeight() => weight;
}
