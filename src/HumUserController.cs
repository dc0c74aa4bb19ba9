/*
 * Turns player input into commands on HumAimatorController every frame. The movement axes become
 * forward and turn values in the camera's frame, with a separate scheme when unarmed. A camera
 * raycast sets the look point, and with a gun an auto-aim target can override it. Fire1 kicks a
 * nearby damageable or fires, and Fire2 cycles weapons. Once per second it also offers pickup and
 * use actions for the nearest Inventar or InteractiveObject.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using System.Collections.Generic;

public class HumUserController : MonoBehaviour {

	private HumAimatorController hac;

	private Transform mainCamera;

	// Use this for initialization
	void Start () {
		hac = GetComponent<HumAimatorController>();
		_inventar = GetComponent<Inventar>();
		mainCamera = Camera.main.transform;
	}

	private Inventar _inventar;
	private RaycastHit _rh;

	private void Update() {

		float h = CrossPlatformInputManager.GetAxis("Horizontal");
		float v = CrossPlatformInputManager.GetAxis("Vertical");
		// Squaring while keeping the sign softens small input: 0.5 becomes 0.25, and -1 stays -1.
		h *= Mathf.Abs(h);
		
		// Input is halved while Left Shift is held or while armed. It is also halved when a ray 1
		// unit up hits within 5 ahead, or a ray 2 units up hits within 5 above.
		if (Input.GetKey(KeyCode.LeftShift) || hac.CurrentGunNum != 0 || 
		    Physics.Raycast(transform.position+Vector3.up*1, transform.forward, 5) ||
		    Physics.Raycast(transform.position+Vector3.up*2, transform.up, 5)) {
			h/=2;
			v/=2;
		}
		
		if (v<0) {
			hac.InputParamForward = -0.5f;
		}
		else {
			// Backward input is fixed at -0.5. Otherwise the larger of forward input and sideways
			// size is used, so pure sideways input still moves forward.
			hac.InputParamForward = Mathf.Max(v, Mathf.Abs(h));
		}
		
		Vector3 mainCamDir = transform.forward*Mathf.Abs(v);
		if (v<0) {
			mainCamDir += transform.right*h;
		}
		else {
			mainCamDir -= transform.right*h;
		}
		
		Vector3 charTransDir = mainCamera.InverseTransformDirection(mainCamDir).normalized;
		
		
		// Forward motion toward a direction ahead of the camera steers by 2 × x, and other motion
		// by 0.3 × x. Standing still turns by the aim overflow, so 6 degrees past the spine limit
		// gives 0.2.
		if (hac.InputParamForward != 0) {
			if (charTransDir.z>0 && hac.InputParamForward>0) {
				hac.InputParamTurn = -charTransDir.x*2;
			}
			else{
				hac.InputParamTurn = charTransDir.x*0.3f;
			}
			
		}
		else {
			hac.InputParamTurn = hac.NeedCharRotForAimAngle/30;
		}
		
		// When unarmed, these values are replaced. Forward becomes the input length, 1 for full
		// forward. A direction behind the camera gives a turn of ±4.
		if (hac.CurrentGunNum == 0) {
			mainCamDir = transform.forward*v;
			mainCamDir -= transform.right*h;
			charTransDir = mainCamera.InverseTransformDirection(mainCamDir);
			hac.InputParamForward = charTransDir.magnitude;
			if (charTransDir.z>=0) {

				hac.InputParamTurn = -charTransDir.x*2;
			}
			else{
				if (charTransDir.x<0) {
					hac.InputParamTurn = 4;
				}
				else {
					hac.InputParamTurn = -4;
				}

			}
		}
		
		// If the hit is no more than 1 unit ahead along the character's z, or the ray misses, the
		// look point is 50 along the camera's view.
		if (Physics.Raycast(mainCamera.position, mainCamera.forward, out _rh, 50)) {
			if (transform.InverseTransformPoint(_rh.point).z>1) {
				hac.SetLookPoint(_rh.point);
			}
			else {
				hac.SetLookPoint(mainCamera.position+mainCamera.forward*50);
			}
		}
		else {
			hac.SetLookPoint(mainCamera.position+mainCamera.forward*50);
		}
		
		if (hac.CurrentGunNum != 0) {
			AutoAim();
		}
		
		SearchActivity();
		
		if (CrossPlatformInputManager.GetButtonDown("Fire1")) {
			if (CheckDamagebleNearChar()) {
				hac.MakeKick();
			}
			else {
				hac.SetFireBtn(true);
			}
		}
		
		if (CrossPlatformInputManager.GetButtonUp("Fire1")) {
			hac.SetFireBtn(false);
		}
		
		if (CrossPlatformInputManager.GetButtonDown("Fire2")) {
			hac.TakeNextGun();
		}
	}

	private bool CheckDamagebleNearChar() {
		Collider[] cls = Physics.OverlapSphere(transform.position+transform.up*1.5f+transform.forward*0.3f, 0.3f);
		foreach (Collider cl in cls) {
			if (cl.GetComponent<IDamageble>() && cl.transform.root != transform) {
				return true;
			}
		}
		return false;
	}
	
	private float _searchActivityNextTime = 0;
	
	private void SearchActivity() {
		if (Time.time<_searchActivityNextTime) return;
		List<Transform> gObjs = new List<Transform>();
		
		Inventar[] inventars = FindObjectsOfType<Inventar>();
		foreach (Inventar inv in inventars) {
			gObjs.Add(inv.transform);
		}
		
		InteractiveObject[] interactiveObjs = FindObjectsOfType<InteractiveObject>();
		foreach (InteractiveObject io in interactiveObjs) {
			gObjs.Add(io.transform);
		}
		
		Transform resultObj = null;
		
		foreach (Transform gObj in gObjs) {
			if (gObj == transform) continue;
			if (resultObj == null) {
				resultObj = gObj;
				continue;
			}
			// The first candidate is taken without the facing test. A later one replaces it only
			// if it is more than 0.3 in front and nearer.
			if (transform.InverseTransformPoint(gObj.position).z>0.3f && Vector3.Distance(gObj.position, transform.position)<Vector3.Distance(resultObj.position, transform.position)) {
				resultObj = gObj;
			}
		}
		
		
		
		if (resultObj) {
			CheckActivity(resultObj, Vector3.Distance(resultObj.position, transform.position));
		}
		
		_searchActivityNextTime = Time.time+1;
	}
	
	private Transform _targetObj;
	
	private void CheckActivity(Transform gObj, float dist) {
		
		
		
		if (gObj && dist<3 && gObj != transform) {
			// The panel is rebuilt only when the target changes. Each action clears _targetObj, so
			// the next search rebuilds the panel.
			if (_targetObj == null || _targetObj.GetInstanceID() != gObj.GetInstanceID()) {
				TargetActivePanel.inst.Clear();
				_targetObj = gObj;
				TargetActivePanel.inst.SetPosition(_targetObj.position);
				
				Inventar inentOfObj = _targetObj.GetComponent<Inventar>();
				
				if (inentOfObj) {
					// Each positive stack becomes an action that moves the whole count into this
					// character's Inventar.
					foreach (KeyValuePair<Inventar.GOTypes, int> kvp in inentOfObj.allObjects) {
						if (kvp.Value>0)
							TargetActivePanel.inst.AddAction(kvp.Key.ToString()+" ("+kvp.Value+")", Inventar.GetIcon(kvp.Key), () => {
							inentOfObj.AddObjects(kvp.Key, -kvp.Value);
							GetComponent<Inventar>().AddObjects(kvp.Key, kvp.Value);
							_targetObj = null;
						});
					}
				}
				
				InteractiveObject interactiveObj = _targetObj.GetComponent<InteractiveObject>();
				
				if (interactiveObj && interactiveObj.CheckActivateByInventar(GetComponent<Inventar>())) {
					TargetActivePanel.inst.AddAction(interactiveObj.GetName(), interactiveObj.GetIcon(), () => {
						interactiveObj.ActivateByInventar(GetComponent<Inventar>());
						_targetObj = null;
					});
				}
			}
		}
		else {
			TargetActivePanel.inst.Clear();
			_targetObj = null;
		}
		
	}
	
	private float _lastMouseLookTime;
	private float _nextSearchTargetTime;
	
	Transform _autoAimTarget;
	
	void AutoAim () {
		if (CrossPlatformInputManager.GetAxis("Mouse X") != 0 || CrossPlatformInputManager.GetAxis("Mouse Y") != 0) {
			_lastMouseLookTime = Time.time;
		}
		// Mouse movement within the last 2 s suspends auto-aim and zeroes the timer, so a search
		// runs as soon as aiming resumes.
		if (Time.time-_lastMouseLookTime<2f) {
			_nextSearchTargetTime = 0;
			return;
		}
		
		if (_autoAimTarget) {
			hac.SetLookPoint(_autoAimTarget.position);
		}
		
		if (Time.time<_nextSearchTargetTime) return;
		_nextSearchTargetTime = Time.time+1;
		
		_autoAimTarget = null;
		
		foreach (Animator hum in FindObjectsOfType<Animator>()){
			// A candidate is an enabled humanoid other than this one whose chest lies within 10 of
			// this chest. Its direction must also have a forward part above 0.7, about 46 degrees.
			// The candidate nearest to this transform wins.
			if (!hum.enabled || hum.avatar == null || !hum.avatar.isHuman || hum.transform == transform) continue;
			Vector3 charTransDir = hac.Antr.GetBoneTransform(HumanBodyBones.Chest).InverseTransformPoint(hum.GetBoneTransform(HumanBodyBones.Chest).position);
			if (charTransDir.magnitude<10) {
				if (charTransDir.normalized.z>0.7f) {
					if (_autoAimTarget == null) {
						_autoAimTarget = hum.GetBoneTransform(HumanBodyBones.Chest);
					}
					else if (Vector3.Distance(_autoAimTarget.position, transform.position)>Vector3.Distance(hum.GetBoneTransform(HumanBodyBones.Chest).position, transform.position)) {
						_autoAimTarget = hum.GetBoneTransform(HumanBodyBones.Chest);
					}
				}
			}
		}
		
	}
	
	
}
