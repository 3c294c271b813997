/*
 * Launches this body once with an impulse when the Gorilla entry at index inappurchase.count comes
 * within 15 units during an attack. It then signals gameplay through ForcTrig after one second and
 * deactivates the object five seconds after that.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MeterCheck : MonoBehaviour {
	public Transform[] Gorilla;
	public float dist;
	JoystickEvent joystick;
	gameplay game;
	public Rigidbody rd;
	bool thrown;
	// Use this for initialization
	void Start () {
		rd = GetComponent<Rigidbody> ();
		joystick = FindObjectOfType (typeof(JoystickEvent)) as JoystickEvent;
		game = FindObjectOfType (typeof(gameplay)) as gameplay;
		
	}
	
	// Update is called once per frame
	void Update () {
		dist = Vector3.Distance (transform.position, Gorilla [inappurchase.count].position);
		// thrown is never reset, so the throw fires at most once for the lifetime of this
		// component, even while attacktrig2 stays set.
		if (dist < 15 && joystick.attacktrig2 && !thrown) {
			thrown = true;
			rd.AddForce (50, 15, 0,ForceMode.Impulse);
			StartCoroutine (wait ());
		}
	}
	IEnumerator wait(){
		yield return new WaitForSeconds (1);
		joystick.attacktrig2 = false;
		game.ForcTrig = true;
		yield return new WaitForSeconds (5);
		gameObject.SetActive (false);
	}
}
