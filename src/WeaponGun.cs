/*
 * Fires hitscan shots: Start builds tracer, spark, muzzle flash and sound effects under the child
 * start point, the owner presses or releases the trigger with Switch and calls ManualFixedUpdate
 * each fixed step. Each shot uses one round, casts several rays spread within a cone and splits
 * power evenly among them, damaging IDamageble targets or pushing rigidbodies. Shots are spaced by
 * interval, and non-automatic weapons release the trigger after each one. A set controller gets a
 * kick, smaller for humeral weapons.
 */
using UnityEngine;

public class WeaponGun : MonoBehaviour {

	[SerializeField] private Inventar.GOTypes _ammoType = Inventar.GOTypes.Gun_Ammo;
	public Inventar.GOTypes AmmoType { get { return _ammoType; } }
	/// <summary>
	/// Rounds loaded; a shot needs at least one and uses one.
	/// </summary>
	private int _patronesCount;
	public int PatronesCount { 
		get {
			return _patronesCount;
		}
		set {
			_patronesCount = value;
		}
	}

	public HumWeaponContr HumWeapCtrl { 
		get {
			return humWeapCtrl;
		}
		set {
			humWeapCtrl = value;
		}
	}

	private Transform gunBuletStart;
	private GameObject effectFire;
	private ParticleSystem particleTrasser;
	private ParticleSystem particleSparks;
	private Transform particleSparksTransform;

	private AudioSource audShootSound;

	private HumWeaponContr humWeapCtrl;

	public bool automatic;
	public bool humeral;

	public float power = 5;
	public float coneAngle;
	public float audioPitch = 1;

	public float interval = 0.3f;
	private bool isPressed;
	private float nextPosibleShootTime;

	private int trassersCount = 1;

	private void Start () {
		// Rays per shot are 1 plus twice the cone angle, truncated: a cone of 2.5 degrees gives 1
		// + 5 = 6.
		trassersCount += (int)(coneAngle*2); 

		// A WeaponBuletStartPoint child is required; all effects and rays start from it.
		gunBuletStart = GetComponentInChildren<WeaponBuletStartPoint>().transform;

		Transform eff;

		eff = Instantiate(GameContentAsset.Instance.effectParticleTrasser.transform);
		eff.SetParent(gunBuletStart);
		// The tracer emitter sits 10 units ahead of the start point.
		eff.localPosition = Vector3.forward * 10f;
		eff.forward = gunBuletStart.forward;
		particleTrasser = eff.GetComponent<ParticleSystem>();
		var shape = particleTrasser.shape;
		shape.angle = coneAngle;
		// The radius matches the cone's width at that distance, tan of the angle times 10: 5
		// degrees gives about 0.87.
		shape.radius = Mathf.Tan(Mathf.Deg2Rad * coneAngle) * 10;

		eff = Instantiate(GameContentAsset.Instance.effectParticleSparksGround.transform);
		eff.SetParent(gunBuletStart);
		eff.localPosition =  Vector3.forward * 8f;
		eff.forward = gunBuletStart.forward;
		particleSparks = eff.GetComponent<ParticleSystem>();

		eff = Instantiate(GameContentAsset.Instance.effectStaticFireFlash.transform);
		eff.SetParent(gunBuletStart);
		eff.localPosition =  Vector3.zero;
		eff.forward = gunBuletStart.forward;
		effectFire = eff.gameObject;
		// Flash size follows power, so power 5 gives scale 1, limited to between 0.1 and 3 times.
		effectFire.transform.localScale *= Mathf.Clamp(power / 5f, 0.1f, 3f);

		eff = Instantiate(GameContentAsset.Instance.effectAudioPistolShoot.transform);
		eff.SetParent(gunBuletStart);
		eff.localPosition =  Vector3.zero;
		eff.forward = gunBuletStart.forward;
		audShootSound = eff.GetComponent<AudioSource>();
		audShootSound.pitch = audioPitch;

		particleSparksTransform = particleSparks.transform;
	}

	public void Switch(bool setOn) {
		isPressed = setOn;
	}

	private void SwitchOfFireEffect() {
		effectFire.SetActive(false);
		// Hidden again and given a random roll so the next flash looks different.
		effectFire.transform.Rotate(Vector3.forward, Random.value * 360f, Space.Self);
	}

	public void ManualFixedUpdate() {
		if (isPressed) {
			// A shot needs Time.time past the next allowed time, which is set interval after each
			// shot.
			if(Time.time > nextPosibleShootTime && PatronesCount > 0) {
				PatronesCount--;

				RaycastHit hit;


				for (int i = 0; i < trassersCount; i++) {
					// Each ray tilts by a random angle within plus or minus coneAngle about the
					// right axis, then again about the up axis.
					Vector3 forward = Quaternion.AngleAxis(Random.Range(-coneAngle, +coneAngle), gunBuletStart.right) * gunBuletStart.forward;
					forward = Quaternion.AngleAxis(Random.Range(-coneAngle, +coneAngle), gunBuletStart.up) * forward;

					if (Physics.Raycast(gunBuletStart.position, forward, out hit, 200f)) {
						// The single spark system moves to each hit before emitting, so its sparks
						// appear at that point.
						particleSparksTransform.position = hit.point;
						particleSparksTransform.forward = hit.normal;
						Transform effect = Instantiate(GameContentAsset.Instance.effectDamagePointModel.transform, hit.point, Quaternion.Euler(Random.Range(0, 360), Random.Range(0, 360), Random.Range(0, 360)));
						// Hit marks are parented to the struck collider so they move with it, and
						// are removed after 20 seconds.
						effect.SetParent(hit.collider.transform);
						Destroy(effect.gameObject, 20f); 

						if(hit.collider.GetComponent<IDamageble>()) {
							// Damage and push are split across rays: power 5 with 6 rays gives
							// about 0.83 damage and a push of 5 / 0.1 / 6, about 8.3, along the
							// barrel rather than the ray.
							hit.collider.GetComponent<IDamageble>().SetDamage(power/trassersCount, gunBuletStart.forward * power / 0.1f/trassersCount);

							Transform effectBlood = Instantiate(GameContentAsset.Instance.effectOldParticleBloodSplash.transform, hit.point, default(Quaternion));
							effectBlood.up = hit.normal;
							Destroy(effectBlood.gameObject, 2f);
						} else {
							particleSparks.Emit(3);
							if(hit.rigidbody) { 
								hit.rigidbody.AddForceAtPosition(gunBuletStart.forward * power / 0.1f/trassersCount, hit.point, ForceMode.Impulse);
							}
						}
					}
				}

				// The flash shows for 0.05 seconds; SwitchOfFireEffect is called by name through
				// Invoke.
				effectFire.SetActive(true);
				Invoke("SwitchOfFireEffect", 0.05f);
				if(humWeapCtrl) {
					// Humeral weapons pass a fifth of power as kick, others the full power.
					if(humeral) {
						humWeapCtrl.AddWeaponKickSholder(power / 5f);
					}  else {
						humWeapCtrl.AddWeaponKickSholder(power);
					}
				}
				particleTrasser.Emit(trassersCount);
				// Stop then Play restarts the sound, so each shot cuts off the previous one.
				audShootSound.Stop();
				audShootSound.Play();
				nextPosibleShootTime = Time.time + interval;
				// A non-automatic weapon needs a new press for every shot.
				if(!automatic) { 
					isPressed = false;
				}
			}
		}
	}
}
