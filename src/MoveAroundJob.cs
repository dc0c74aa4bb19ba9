/*
 * Tutorial step that completes once the player has moved enough. It fills an optional indicator
 * and enables the next step when destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class MoveAroundJob : MonoBehaviour {
	[SerializeField] Transform _nextJob;
	[SerializeField] Image _imageInicator;
	/// <summary>
	/// Accumulated absolute input per axis, each clamped to 0..1.5; the step completes when their
	/// sum reaches 1.
	/// </summary>
	float _vert, _horz;
	[SerializeField] bool _MoveByArrow;
	[SerializeField] bool _lookAraund = true;


	void OnDestroy() {
		if(_nextJob != null)
			_nextJob.gameObject.SetActive(true);
	}

	void Start() {

	}

	void Update() {
		// In look-around arrow mode, arrow input counts only on frames where the mouse also moves.
		if(_lookAraund && _MoveByArrow) {
			if(CrossPlatformInputManager.GetAxis("Mouse X") != 0 || CrossPlatformInputManager.GetAxis("Mouse Y") != 0) {
				// At full axis input the rate is 0.3 per second, so holding one axis alone
				// completes the step after about 3.3 seconds.
				_horz += Mathf.Abs(CrossPlatformInputManager.GetAxis("Horizontal")) * 0.3f * Time.deltaTime;
				_vert += Mathf.Abs(CrossPlatformInputManager.GetAxis("Vertical")) * 0.3f * Time.deltaTime;
			}
			_vert = Mathf.Clamp(_vert, 0f, 1.5f);
			_horz = Mathf.Clamp(_horz, 0f, 1.5f);
		}
		else if(_MoveByArrow) {
			_horz += Mathf.Abs(CrossPlatformInputManager.GetAxis("Horizontal")) * 0.3f * Time.deltaTime;
			_vert += Mathf.Abs(CrossPlatformInputManager.GetAxis("Vertical")) * 0.3f * Time.deltaTime;
			_vert = Mathf.Clamp(_vert, 0f, 1.5f);
			_horz = Mathf.Clamp(_horz, 0f, 1.5f);
		}
		else {
			_horz += Mathf.Abs(CrossPlatformInputManager.GetAxis("Mouse X")) * 0.3f * Time.deltaTime;
			_vert += Mathf.Abs(CrossPlatformInputManager.GetAxis("Mouse Y")) * 0.3f * Time.deltaTime;
			_vert = Mathf.Clamp(_vert, 0f, 1.5f);
			_horz = Mathf.Clamp(_horz, 0f, 1.5f);
		}

		if(_imageInicator != null) {
			if(_imageInicator.type == Image.Type.Filled) {
				_imageInicator.fillAmount = _vert + _horz;
				if(_vert + _horz >= 1)
					_imageInicator.color = Color.green;
			}
		}
		// Destroyed one second later, and the filled indicator stays shown meanwhile; OnDestroy
		// then enables _nextJob.
		if(_vert + _horz >= 1)
			Destroy(gameObject, 1);
	}
}
