/*
 * When the player enters its trigger, it records this BoxCollider2D as PlayerHealth's static
 * current checkpoint and plays checkpointClip on the player's AudioSource. It also holds the
 * Animator's enterCheckpoint flag true for one second.
 */
using UnityEngine;
using System.Collections;

public class isCheckpoint : MonoBehaviour {

public AudioClip checkpointClip;

	void OnTriggerEnter2D (Collider2D other){
		if (other.tag == "Player") {
			PlayerHealth.currentCheckpoint = gameObject.GetComponent<BoxCollider2D>();
			other.GetComponent<AudioSource>().clip = checkpointClip;
			other.GetComponent<AudioSource>().Play();
			StartCoroutine(endAnimation());
		}
	}

	IEnumerator endAnimation(){
		GetComponent<Animator>().SetBool ("enterCheckpoint", true);
		yield return new WaitForSeconds(1);
		GetComponent<Animator>().SetBool ("enterCheckpoint", false);
	} 

     
}
