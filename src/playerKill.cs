/*
 * Calls Death on the player's PlayerHealth as soon as the player enters this trigger.
 */
using UnityEngine;

public class playerKill : MonoBehaviour {

	void OnTriggerEnter2D (Collider2D other ){
		if (other.tag == "Player") {
			other.gameObject.GetComponent<PlayerHealth>().Death();
		}
	}
}
