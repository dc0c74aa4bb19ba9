/*
 * Fills the attached Image with the player's life fraction. It searches each physics step until
 * the player's HumSimpleLife is found.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerLifeIndicator : MonoBehaviour {
	Image img;
	HumSimpleLife life;

	void Start() {
		img = GetComponent<Image>();
	}

	void FixedUpdate() {
		// The tick that finds the component sets no fill; updates start on the next tick.
		if(life == null) {
			if(GameObject.FindGameObjectWithTag("Player") && GameObject.FindGameObjectWithTag("Player").GetComponentInChildren<HumSimpleLife>())
				life = GameObject.FindGameObjectWithTag("Player").GetComponentInChildren<HumSimpleLife>();
		}
		else
			img.fillAmount = life.lifes / life.maxLife;
	}
}
