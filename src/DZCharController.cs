/*
 * Moves a character by the Animator's root motion and turns its Rigidbody gravity off or on from
 * the ground state of its first two FootPlacementData children.
 */
using UnityEngine;

public class DZCharController : MonoBehaviour {
	private Animator m_Animator;
	private Rigidbody m_Rigidbody;

	private FootPlacementData[] foots;

	private bool bothLegOnGrTrigger;

	private float graunDetectOffset = 1f;
	// Use this for initialization
	void Start () {
		foots = GetComponentsInChildren<FootPlacementData>();
		m_Animator = GetComponentInChildren<Animator>();
		m_Rigidbody = GetComponent<Rigidbody>();

		m_Animator.applyRootMotion=true;
	}

	void FixedUpdate() {
		// Both feet nonzero: hover, with a slight upward drift when both are 2; any zero restores
		// gravity.
		if(foots[0].onGraund != 0 && foots[1].onGraund != 0) {
			if(foots[0].onGraund == 2 && foots[1].onGraund == 2) 
				m_Rigidbody.velocity = Vector3.up * 0.1f;
			else
				m_Rigidbody.velocity = Vector3.zero;
			
			m_Rigidbody.useGravity = false;

		} else if(foots[0].onGraund == 0 || foots[1].onGraund == 0) {
				m_Rigidbody.useGravity = true;

		}
    }

	void FixedUpdate1() {
		print(foots.Length);
		print(foots[0].GetCurrentFootWeight());
		print(foots[1].GetCurrentFootWeight());
		Debug.DrawLine(transform.position + transform.up * graunDetectOffset,
		               transform.position + transform.up * graunDetectOffset - transform.up*graunDetectOffset);
		RaycastHit hit;
		// Casts from one offset above the pivot to just past it, on layer mask 1 only.
		if(Physics.Raycast(transform.position  + transform.up * graunDetectOffset, -transform.up, out hit, graunDetectOffset + 0.05f, 1)) {
			Vector3 pointOfHit = hit.point;

			Vector3 _vDist = - transform.position + pointOfHit;
			float _pullRate = 3;
			// Pulls at three times the distance per second, snapping to the hit once that speed
			// falls below one physics step's time.
			if(_vDist.magnitude*_pullRate > Time.fixedDeltaTime)
				m_Rigidbody.velocity = _vDist * _pullRate;
			else {
				transform.position = pointOfHit;
				m_Rigidbody.velocity = Vector3.zero;
			}
			
			m_Rigidbody.useGravity = false;
		} else {
			m_Rigidbody.useGravity = true;
		}
	}

	public void OnAnimatorMove() {
		// Applies root motion by hand because Start set applyRootMotion.
		transform.position +=  m_Animator.deltaPosition;
		
		transform.rotation *= m_Animator.deltaRotation;
	}
}
