using UnityEngine;

/// <summary>
/// Puts the feet on the ground along the gravity axis and reports, for each foot, how far its sole
/// must move against gravity to stand on the ground (negative while the foot is above it).
/// </summary>
public class FootIKPosition : MonoBehaviour {

	private Animator antr;
	private HumPhysic humPh;
	private Transform leftFoot;
	private Transform rightFoot;

	// Height of the ankle above the sole.
	private float footLengsCompensation = 0.1f;

	public float FootLengsCompensation {
		get { return footLengsCompensation; }
	}

	// Out of reach until the first IK pass, so HumPhysic uses its own raycast.
	private float leftFootOffsetByGravAxis = -1;

	public float LeftFootOffsetByGravAxis {
		get { return leftFootOffsetByGravAxis; }
	}

	private float rightFootOffsetByGravAxis = -1;

	public float RightFootOffsetByGravAxis {
		get { return rightFootOffsetByGravAxis; }
	}

	void Start () {
		antr = GetComponent<Animator>();
		humPh = GetComponent<HumPhysic>();
		leftFoot = antr.GetBoneTransform(HumanBodyBones.LeftFoot);
		rightFoot = antr.GetBoneTransform(HumanBodyBones.RightFoot);
	}

	private void OnAnimatorIK (int layerIndex) {
		leftFootOffsetByGravAxis = SetFootOnGround(AvatarIKGoal.LeftFoot, leftFoot);
		rightFootOffsetByGravAxis = SetFootOnGround(AvatarIKGoal.RightFoot, rightFoot);
	}

	private float SetFootOnGround(AvatarIKGoal goal, Transform foot) {
		RaycastHit rh;
		// The ray starts as high above the ankle as HumPhysic's own check, inside the body's
		// capsule, and reaches five foot lengths below the sole; beyond that the offset stays
		// under -5 foot lengths.
		float rayStart = humPh.CheckGraundStartPosYCompensation;
		if (Physics.Raycast(foot.position-humPh.GravityNormal*rayStart, humPh.GravityNormal, out rh, rayStart+footLengsCompensation*6)) {
			antr.SetIKPosition(goal, rh.point-humPh.GravityNormal*footLengsCompensation);
			antr.SetIKPositionWeight(goal, 1);
			return rayStart+footLengsCompensation-rh.distance;
		}
		antr.SetIKPositionWeight(goal, 0);
		return -footLengsCompensation*6;
	}
}
