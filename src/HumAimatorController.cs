/*
 * Links input and physics to the Animator and to weapon choice for one character.
 * HumUserController writes the forward and turn parameters and calls the weapon, kick and look
 * methods. HumPhysic reports ground contact through SetGroundContact and reads InputParamTurn for
 * yaw. FixedUpdate turns these into Animator values, while TakeGun swaps the held prefab through
 * HumWeaponContr. Start caches sibling components, so it must run before any other call.
 */
using UnityEngine;

public class HumAimatorController : MonoBehaviour {

	private float inputParamForward;

	public float InputParamForward {
		get {
			return inputParamForward;
		}
		set {
			inputParamForward = value;
		}
	}

	private float inputParamTurn;

	public float InputParamTurn {
		get {
			return inputParamTurn;
		}
		set 
		{
			inputParamTurn = value;
		}
	}

	private float inputParamJump;

	public float InputParamJump {
		get { 
			return inputParamJump; }
		set {
			inputParamJump = value; }
	}

	private HumWeaponContr _weaponCtrl;

	public bool IsAimModeOn {
		get {
			if (_weaponCtrl.ObjInHands) {
				return true;
			}
			return false;
		}
	}

	public float NeedCharRotForAimAngle {
		get { 
			if (_weaponCtrl == null) {
				return 0;
				}
			return _weaponCtrl.NeedCharRotForAimAngle;
		
		}
	}

	private Animator antr;

	public Animator Antr {
		get { return antr; }
	}

	private HumPhysic humPh;
	private Rigidbody rgb;

	void Start () {
		_weaponCtrl = GetComponent<HumWeaponContr>();
		antr = GetComponent<Animator>();
		humPh = GetComponent<HumPhysic>();
		rgb = GetComponent<Rigidbody>();
		_inventar = GetComponent<Inventar>();
	}

	private Inventar _inventar;

	private int _currentGunNum = 0;

	public int CurrentGunNum {
		get { return _currentGunNum; }
	}

	/// <summary>
	/// Tries slots 1, 2 and 3, then wraps to 0, and takes the first slot the inventory allows. Slot
	/// 0 always passes, so from an armed slot the search ends at empty hands at worst. From slot 0
	/// with no guns, it comes back to 0 and changes nothing.
	/// </summary>
	public void TakeNextGun() {
		int nextGunNum = _currentGunNum+1;
		while (nextGunNum != _currentGunNum) {
			if (CheckGunNumInInventer(nextGunNum)) {
				TakeGun(nextGunNum);
				return;
			}
			
			nextGunNum++;
			if (nextGunNum>3) {
				nextGunNum = 0;
			}
		}
	}

	private float _nextKickTime = 0;
	private float _intervalKickTime = 1f;

	public void MakeKick() {
		// A kick sooner than one second after the last one is ignored.
		if (_nextKickTime>Time.time) return;
		_nextKickTime = Time.time+_intervalKickTime;
		antr.SetTrigger("Kick");
	}
	
	/// <summary>
	/// Slot 0 means empty hands and is always allowed. Slots 1 to 3 need their weapon type as an
	/// inventory key, and any other number is refused.
	/// </summary>
	private bool CheckGunNumInInventer(int gunNum = 0) {
		switch (gunNum) {
		case 0:
			return true;
		case 1:
			return _inventar.allObjects.ContainsKey(Inventar.GOTypes.Gun);
		case 2:
			return _inventar.allObjects.ContainsKey(Inventar.GOTypes.Shotgun);
		case 3:
			return _inventar.allObjects.ContainsKey(Inventar.GOTypes.Machinegun);
		default:
			break;
		}
		return false;
	}
	
	public void TakeGun(int gunNum = 0) {
		if (!CheckGunNumInInventer(gunNum)) return;
		
		if (gunNum == _currentGunNum) return;
		
		// Clearing first makes HumWeaponContr return the current gun's ammo and destroy the gun
		// before the new prefab is attached.
		_weaponCtrl.ObjInHands = null;
		
		switch (gunNum) {
		case 0:
			_weaponCtrl.ObjInHands = null;
			break;
		case 1:
			_weaponCtrl.ObjInHands = GameContentAsset.Instance.gunTypePistolet;
			break;
		case 2:
			_weaponCtrl.ObjInHands = GameContentAsset.Instance.gunTypeShotgun;
			break;
		case 3:
			_weaponCtrl.ObjInHands = GameContentAsset.Instance.gunTypeAutomat;
			break;
		default:
			break;
		}
		_currentGunNum = gunNum;
		
		// Hand mode is 2 for a gun flagged humeral, 1 for any other gun and 0 with empty hands.
		if (_weaponCtrl.Gun) {
			if (_weaponCtrl.Gun.humeral) {
				antr.SetInteger("doubleHandeMode", 2);
			}
			else {
				antr.SetInteger("doubleHandeMode", 1);
			}
		}
		else {
			antr.SetInteger("doubleHandeMode", 0);
		}
		
	}

	public void SetLookPoint(Vector3 lp) {
		if (_weaponCtrl!= null) {
			_weaponCtrl.SetLookPoint(lp);
		}
	}
	
	public void SetFireBtn(bool isOn) {
		_weaponCtrl.SetFireBtn(isOn);
	}

	private const int layerIndex = 1;
	private const float speedWeightChange = 3f;
	private bool onGround = true;

	private void FixedUpdate() {
		float weig = antr.GetLayerWeight(layerIndex);
		if (onGround) {
			antr.SetFloat("forward", InputParamForward);
			// The Animator turn value only drives turning in place: it is zeroed while moving or
			// when the turn is 0.3 or less.
			if (InputParamForward == 0 && Mathf.Abs(InputParamTurn)>0.3f) {
				antr.SetFloat("turn", InputParamTurn);
			}
			else {
				antr.SetFloat("turn", 0);
			}
			// With a 0.02 s step, the layer fades out over 50 grounded steps but fades in over
			// about 17 airborne steps.
			if (weig>0) {
				antr.SetLayerWeight(layerIndex, weig-humPh.AnimUpdateInterval);
			}
			else if (weig<0){
				antr.SetLayerWeight(layerIndex, 0);
			}
		}
		else {
			if (weig<1) {
				antr.SetLayerWeight(layerIndex, weig+humPh.AnimUpdateInterval*speedWeightChange);
			}
			else if (weig>1) {
				antr.SetLayerWeight(layerIndex, 1);
			}
		}
		
	}
	
	public void SetGroundContact(bool vol, Vector3 velocity) {
		if (vol) {
			// Landing fires only on the change from airborne to grounded.
			if (!onGround) {
				antr.SetTrigger("landing");
			}
			
		}
		else {
		}
		onGround = vol;
	}
}
