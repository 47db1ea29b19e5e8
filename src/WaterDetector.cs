/*
 * When a Rigidbody2D enters, splashes the parent Water at this x with vertical velocity times mass
 * over 40.
 */
using UnityEngine;

public class WaterDetector : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D Hit)
    {
		
		if(Hit.GetComponent<Rigidbody2D>() != null){
			transform.parent.GetComponent<Water>().Splash(transform.position.x,Hit.GetComponent<Rigidbody2D>().velocity.y * Hit.GetComponent<Rigidbody2D>().mass / 40);	
		}
    }
}
