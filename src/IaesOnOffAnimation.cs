/*
 * Plays idle face animation on a skinned mesh by driving blend shapes on timers: shapes 0 and 1
 * switch fully on for a moment, shapes 48 and 49 (lips) and 2 and 3 (brows) ramp up and back down.
 * Update checks three separate next-event times and either toggles shapes 0 and 1 directly or
 * starts a coroutine for the ramp.
 */
using System.Collections;
using UnityEngine;

public class IaesOnOffAnimation : MonoBehaviour {

	SkinnedMeshRenderer _skin;
	float _nextTimeIes;
	float _nextTimeLips;
	float _nextTimeBrows;

	// Use this for initialization
	void Start () {
		_skin = GetComponent<SkinnedMeshRenderer>();
		_nextTimeIes = Time.time + 1f + Random.value * 3f;
		_nextTimeLips = Time.time + 3f + Random.value * 5;
		_nextTimeBrows = Time.time + 3f + Random.value * 5;
	}

	// Update is called once per frame
	void Update () {
		// Shapes 0 and 1 stay on for about 0.05 seconds, then off for a random 1 to 4 seconds.
		if(Time.time > _nextTimeIes) {
			if(_skin.GetBlendShapeWeight(0) == 0) {
				_skin.SetBlendShapeWeight(0, 100);
				_skin.SetBlendShapeWeight(1, 100);
				_nextTimeIes = Time.time + 0.05f;
			} else {
				_skin.SetBlendShapeWeight(0, 0);
				_skin.SetBlendShapeWeight(1, 0);
				_nextTimeIes = Time.time + 1f + Random.value * 3f;
			}
		}
		// A lips run starts every 3 to 8 seconds and lasts about half a second, so runs never
		// overlap.
		if(Time.time > _nextTimeLips) {
			StartCoroutine(LipsOpenAndClose());
			_nextTimeLips = Time.time + 3f + Random.value * 5f;
		}
		if(Time.time > _nextTimeBrows) {
			StartCoroutine(BrowsOpenAndClose());
			_nextTimeBrows = Time.time + 3f + Random.value * 5;
		}
	}

	/// <summary>
	/// Each fixed step adds four times the step length, so rising and falling each take about a
	/// quarter second, peaking near weight 25.
	/// </summary>
	IEnumerator LipsOpenAndClose() {
		float lerpVol = 0;
		while(lerpVol < 1) {
			lerpVol += Time.fixedDeltaTime * 4;
			_skin.SetBlendShapeWeight(48, lerpVol * 25);
			_skin.SetBlendShapeWeight(49, lerpVol * 25);
			yield return new WaitForFixedUpdate();
		}

		while(lerpVol > 0) {
			lerpVol -= Time.fixedDeltaTime * 4;
			_skin.SetBlendShapeWeight(48, lerpVol * 25);
			_skin.SetBlendShapeWeight(49, lerpVol * 25);
			yield return new WaitForFixedUpdate();
		}

		// The falling loop can end just below zero, so both weights are reset to exactly 0.
		_skin.SetBlendShapeWeight(48, 0);
		_skin.SetBlendShapeWeight(49, 0);
	} 

	/// <summary>
	/// Same ramp as the lips at half the speed and up to weight 100, so one run takes about a
	/// second.
	/// </summary>
	IEnumerator BrowsOpenAndClose() {
		float lerpVol = 0;
		while(lerpVol < 1) {
			lerpVol += Time.fixedDeltaTime * 2;
			_skin.SetBlendShapeWeight(2, lerpVol * 100);
			_skin.SetBlendShapeWeight(3, lerpVol * 100);
			yield return new WaitForFixedUpdate();
		}

		while(lerpVol > 0) {
			lerpVol -= Time.fixedDeltaTime * 2;
			_skin.SetBlendShapeWeight(2, lerpVol * 100);
			_skin.SetBlendShapeWeight(3, lerpVol * 100);
			yield return new WaitForFixedUpdate();
		}

		_skin.SetBlendShapeWeight(2, 0);
		_skin.SetBlendShapeWeight(3, 0);
	}
}
