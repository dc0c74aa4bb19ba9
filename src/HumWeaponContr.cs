/*
 * Holds the weapon and bends the upper body to aim it. HumPhysic calls AfterAnimationUpdate once
 * per physics step. That step rotates the shoulders and chest by stored angles, measures the look
 * point from the muzzle and nudges the angles toward it. Chest yaw beyond 30 degrees is reported
 * so the body can turn. OnAnimatorIK eases the head toward the look point.
 */
using UnityEngine;

public class HumWeaponContr : MonoBehaviour {

	private Vector3 lookAtPoint = Vector3.zero;

	private Transform leftShoulder;
	private Transform rightShoulder;
	private Transform rightHandBone;
	private Transform headBone;
	private Transform spine;
	private Transform gunBuletStart;
	
	private WeaponGun gun;

	public WeaponGun Gun {
		get { return gun; }
	}
	
	private GameObject objInHands;

	public GameObject ObjInHands {
		get { return objInHands; }
		// Null returns the gun's ammo to the Inventar and destroys the gun. An asset, which has no
		// scene name, is instantiated and loaded with all matching ammo from the inventory. A
		// scene object is reparented as it is.
		set{
			if (value == null) {
				if (objInHands != null) {
					_inventar.AddObjects(objInHands.GetComponent<WeaponGun>().AmmoType, objInHands.GetComponent<WeaponGun>().PatronesCount);
					Object.Destroy(objInHands);
				}
				
				objInHands = null;
				gun = null;
				gunBuletStart = null;
			}
			else {
				if (value.scene.name == null) {
					Transform newWeapon = Object.Instantiate(value).transform;
					objInHands = newWeapon.gameObject;
					newWeapon.SetParent(rightHandBone);
					newWeapon.rotation = rightHandBone.rotation;
					newWeapon.position = rightHandBone.position;
					gunBuletStart = newWeapon.GetComponentInChildren<WeaponBuletStartPoint>().transform;
					gun = newWeapon.GetComponent<WeaponGun>();
					if (_inventar.allObjects.ContainsKey(gun.AmmoType)) {
						gun.PatronesCount = _inventar.allObjects[gun.AmmoType];
						_inventar.AddObjects(gun.AmmoType, -gun.PatronesCount);
					}
					gun.HumWeapCtrl = this;
				}
				else {
					objInHands = value;
					Transform newWeapon = value.transform;
					newWeapon.SetParent(rightHandBone);
					newWeapon.rotation = rightHandBone.rotation;
					newWeapon.position = rightHandBone.position;
					gunBuletStart = newWeapon.GetComponentInChildren<WeaponBuletStartPoint>().transform;
					gun = newWeapon.GetComponent<WeaponGun>();
					gun.HumWeapCtrl = this;
				}
			}
		}
	}

	private HumAimatorController hac;
	private Animator antr;
	private Inventar _inventar;

	private float needCharRotForAimAngle;

	public float NeedCharRotForAimAngle {
		get {
			return needCharRotForAimAngle; }
	}

	private void Awake () {
		hac = GetComponent<HumAimatorController>();
		_inventar = GetComponent<Inventar>();
		antr = GetComponent<Animator>();
		
		leftShoulder = antr.GetBoneTransform(HumanBodyBones.LeftShoulder);
		rightShoulder = antr.GetBoneTransform(HumanBodyBones.RightShoulder);
		spine = antr.GetBoneTransform(HumanBodyBones.Chest);
		rightHandBone = antr.GetBoneTransform(HumanBodyBones.RightHand);
		headBone = antr.GetBoneTransform(HumanBodyBones.Head);
	}

	private float _prevAnimatorIKTime = -1;


	
	public void SetLookPoint(Vector3 lp) {
		lookAtPoint = lp;
	}

	private float anglShulderRotCof = 0;
	private float anglSpineRotCof = 0;
	



	
	
	
	public void AfterAnimationUpdate () {
		if (!objInHands || !gunBuletStart) {
			needCharRotForAimAngle = 0;
			return;
		}
		TurnBothSholder(anglShulderRotCof);
		TurnSpine(anglSpineRotCof);
		

		// Each step moves pitch and yaw by up to 10 degrees along the point's direction from the
		// muzzle. The angles therefore settle once the muzzle faces the point.
		Vector3 aims = gunBuletStart.InverseTransformPoint(lookAtPoint).normalized*10;
		
		anglShulderRotCof-=aims.y;
		anglShulderRotCof = Mathf.Clamp(anglShulderRotCof, -75, 75);
		anglSpineRotCof+=aims.x;
		// Yaw beyond ±30 is reported, so 36 gives 6, and is then clipped to 30.
		if (anglSpineRotCof>30) {
			needCharRotForAimAngle = anglSpineRotCof-30;
		}
		else if (anglSpineRotCof<-30){
			needCharRotForAimAngle = anglSpineRotCof+30;
		}
		else {
			needCharRotForAimAngle = 0;
		}
		
		
		
		anglSpineRotCof = Mathf.Clamp(anglSpineRotCof, -30, 30);
		if (gun) {
			gun.ManualFixedUpdate();
		}
		
	}
	
	private Vector3 _curLookAtPoint = Vector3.zero;
	
	private void OnAnimatorIK (int layerIndex) {
		// A zero point means no target. The head snaps to the point on the first call or after a
		// gap over 1 s. Otherwise it closes 10 × elapsed of the gap, which is 20% in 0.02 s.
		if (lookAtPoint == Vector3.zero) {
			_prevAnimatorIKTime = Time.time;
			return;
		}
		
		if (_curLookAtPoint == Vector3.zero || _prevAnimatorIKTime<0 || Time.time-_prevAnimatorIKTime>1) {
			_curLookAtPoint = lookAtPoint;
		}
		else {
			_curLookAtPoint += (lookAtPoint-_curLookAtPoint)*(Time.time-_prevAnimatorIKTime)*10;
		}
		antr.SetLookAtPosition(_curLookAtPoint);
		antr.SetLookAtWeight(1f);
		_prevAnimatorIKTime = Time.time;
	}


	/// <summary>
	/// Recoil lifts the pitch by the power and shifts yaw randomly within ±power. Later aiming
	/// steps pull both back.
	/// </summary>
	public void AddWeaponKickSholder(float power) {
			anglShulderRotCof-=power;
		anglSpineRotCof-=Random.Range(-power,power);
	}
	
	private void TurnBothSholder(float angle) {
		rightShoulder.Rotate(transform.right, angle, Space.World);
		leftShoulder.Rotate(transform.right, angle, Space.World);
	}
	
	private void TurnSpine(float angle) {
		spine.Rotate(transform.up, angle, Space.World);
		// The head turns back by the same angle, which cancels the chest's yaw for the head.
		headBone.Rotate(transform.up, -angle, Space.World);
	}
	
	public void SetFireBtn(bool isOn) {
		if (gun) {
			gun.Switch(isOn);
		}
	}
	
}
