/*
 * Tracks health. Reaching zero sets Death and removes control, physics, collider and foot IK. Any
 * positive damage also triggers Hit, even on the killing blow.
 */
using UnityEngine;

public class HumSimpleLife : MonoBehaviour {

	
	public float lifes = 5;
	public float maxLife = 5;
	private Animator _antr;

	// Use this for initialization
	void Start () {
		maxLife = lifes;
		_antr = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void AddDamage(float v){
		lifes-=v;
		if (lifes<=0) {
			_antr.SetBool("Death", true);
			if (GetComponent<HumWeaponContr>()) {
				Destroy(GetComponent<HumWeaponContr>());
			}
			
			Destroy(GetComponent<HumUserController>());
			Destroy(GetComponent<HumPhysic>());
			Destroy(GetComponent<Collider>());
			GetComponent<FootIKPosition>().enabled = false;
			Destroy(this);
		}
		if (v>0) {
			_antr.SetTrigger("Hit");
		}
	}
}
