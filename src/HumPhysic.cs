/*
 * Moves the character by its own physics rather than Rigidbody gravity. OnAnimatorMove skips its
 * first three calls. After that it probes the ground, adds gravity while airborne, snaps toward
 * the ground while grounded and applies pending yaw. When grounded, it also turns root motion into
 * velocity. LateUpdate runs the weapon's post-animation step once per new physics time.
 */
using UnityEngine;

public class HumPhysic : MonoBehaviour {

	private Animator antr;

	
	private Vector3 gravity;
	
	public Vector3 Gravity {
		get {
			return gravity;
		}
		set {
			gravity = value;
			gravityNormal = gravity.normalized;
			gravityMagnit = gravity.magnitude;
		}
	}
	private Vector3 gravityNormal = Vector3.down;
	public Vector3 GravityNormal {
		get { return gravityNormal; }
	}
	private float gravityMagnit = 9;

	public float GravityMagnit {
		get { return gravityMagnit; }
	}

	private Rigidbody rgb;
	private CapsuleCollider cldr;
	private HumWeaponContr weaponCtrl;
	private HumAimatorController humAntCtrl;
	private FootIKPosition fIKpos;
	private float animUpdateInterval;

	private int _initStepsAnim = 3;

	private float checkGraundStartPosYCompensation = 0.7f;

	public float CheckGraundStartPosYCompensation { 
		get {
			return checkGraundStartPosYCompensation;}
	}

	private float distToGround = 1f;

	public float DistToGround {
		get {return distToGround;}
	}

	// Use this for initialization
	void Start () {
		// ManualPhysicUpdate supplies gravity and rotation, so the Rigidbody's own are switched
		// off. The capsule has no friction, so contacts add none to the velocity set from root
		// motion.
		rgb = gameObject.AddComponent<Rigidbody>();
		rgb.useGravity = false;
		rgb.freezeRotation = true;
		rgb.velocity = Vector3.zero;
		weaponCtrl = GetComponent<HumWeaponContr>();
		humAntCtrl = GetComponent<HumAimatorController>();
		antr = GetComponent<Animator>();
		fIKpos = GetComponent<FootIKPosition>();
		Gravity = Physics.gravity;
		antr.updateMode = AnimatorUpdateMode.AnimatePhysics;
		cldr = gameObject.AddComponent<CapsuleCollider>();
		cldr.center = Vector3.up * 1.1f;
		cldr.radius = 0.25f;
		cldr.height = 1.2f;
		PhysicMaterial mat = new PhysicMaterial();
		mat.dynamicFriction = 0;
		mat.staticFriction = 0;
		mat.bounciness = 0;
		cldr.material = mat;

		newYAngle = transform.eulerAngles.y;
		yAngle = transform.eulerAngles.y;
	}

	public float AnimUpdateInterval {
		get {
			return animUpdateInterval; }
	}

	private void FixedUpdate() {
		animUpdateInterval = Time.fixedDeltaTime;

	}

	
	// Update is called once per frame
	void LateUpdate () {
		if (Time.fixedTime>lastFixedTime) {
			lastFixedTime = Time.fixedTime;
			weaponCtrl.AfterAnimationUpdate();
		}
	}

	private float lastFixedTime;

	private void OnAnimatorMove() {
		if (_initStepsAnim>0) {
			_initStepsAnim--;
			return;
		}
		ManualPhysicUpdate(animUpdateInterval);
		if (isOnGround) {
			transform.rotation *= antr.deltaRotation;
			rgb.velocity = antr.deltaPosition/animUpdateInterval;
		}
	}

	private const float graundContactInterval = 0.5f;
	private bool isOnGround = false;
	private float graundMagnitSpeed = 1f;

	public float GraundContactInterval 
	{
		get { return graundContactInterval; }
	}

	private void ManualPhysicUpdate(float timeInterval) {
		distToGround = GetDistPivotToGround();
		// A gap of more than 0.5 below the pivot counts as airborne, and gravity then builds up in
		// the velocity.
		if (distToGround>graundContactInterval) {
			isOnGround = false;
			rgb.velocity += gravity*animUpdateInterval;
		}
		else {
			isOnGround = true;
		}

		humAntCtrl.SetGroundContact(isOnGround, rgb.velocity);
		
		if (isOnGround) {
			
			// The snap step is dt times speed clamped to 1..10. At 0.02 s and speed 3 the step is
			// 0.06: a 0.04 gap closes at once, a 0.2 gap moves 0.06 down, and a negative gap lifts
			// by 0.06. Gaps under 0.01 are left alone.
			if (Mathf.Abs(distToGround) <= animUpdateInterval*graundMagnitSpeed*Mathf.Clamp(rgb.velocity.magnitude,1f, 10f)) {
				if (Mathf.Abs(distToGround)>0.01f) {
					transform.position += gravityNormal * distToGround;
				}
				
			}
			else if (distToGround>0) {
				transform.position += gravityNormal * animUpdateInterval*graundMagnitSpeed*Mathf.Clamp(rgb.velocity.magnitude,1f, 10f);
			}
			else {
				transform.position -= gravityNormal * animUpdateInterval*graundMagnitSpeed*Mathf.Clamp(rgb.velocity.magnitude,1f, 10f);
			}
			
		}
		
		// Yaw lags one step, because the angle added here is applied on the next call. A turn of
		// 0.5 at 0.02 s adds 1.8 degrees.
		if (newYAngle != yAngle) {
			transform.Rotate(Vector3.up, newYAngle-yAngle, Space.Self);
			yAngle = newYAngle;
		}
		newYAngle += humAntCtrl.InputParamTurn*180*animUpdateInterval;
		
		_prevVelocity = rgb.velocity;
	}

	private Vector3 _prevVelocity = Vector3.zero;

	float newYAngle = 10;
	float yAngle = 10;
	
	private float GetDistPivotToGround() {
		RaycastHit rh;
		// The ray starts 0.7 above the pivot and reaches three steps of gravity further. With 9.81
		// and 0.02 s it is about 1.29 long, and a miss returns about 0.59, which reads as
		// airborne.
		float raydist =checkGraundStartPosYCompensation+gravityMagnit*animUpdateInterval*3;
		// Below speed 1, if both foot offsets lie above five times the foot compensation, the
		// smaller offset, negated and less 0.02, is used instead of the raycast.
		if (rgb.velocity.magnitude<1) {
			if (fIKpos.LeftFootOffsetByGravAxis>-fIKpos.FootLengsCompensation*5 && fIKpos.RightFootOffsetByGravAxis>-fIKpos.FootLengsCompensation*5) {
				return -Mathf.Min(fIKpos.LeftFootOffsetByGravAxis,fIKpos.RightFootOffsetByGravAxis)-0.02f;
			}
		}
		if (Physics.Raycast(transform.position-gravityNormal*checkGraundStartPosYCompensation, 
		                    gravityNormal, out rh, raydist)) {
			return (rh.distance-checkGraundStartPosYCompensation);
		}
		return raydist-checkGraundStartPosYCompensation;
	}
}
