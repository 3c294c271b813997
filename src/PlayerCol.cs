/*
 * Reacts to this object's collisions with props tagged "Lampost" and picks the prop kind from the
 * prop's physics layer. The first hit knocks a prop loose: its drag goes from 0 to 1, it becomes
 * non-kinematic, and the shared gameplay flag Lamposttrig is raised. Depending on the kind, a
 * prefab is spawned and a clip is played at this object's position. Every later hit on the same
 * prop only pushes it along this object's facing. Props with any other tag or layer are ignored.
 */
using UnityEngine;
public class PlayerCol : MonoBehaviour {
	
	private float dist;
	gameplay game;
	public GameObject lamp;
	public GameObject umbrella;
	public GameObject PayPhone;
	public GameObject  bench;
	public GameObject Newzbox;

	public AudioClip Street_Sound;
	public AudioClip Hydrant_sound;
	public AudioClip Wood_Sound;
	public AudioClip PayPhone_Sound;
	public AudioClip Leaves_Sound;
	public AudioClip Car_Sound;
	/// <summary>
	/// Force magnitude for repeat hits. With the default ForceMode.Force and a forward of (0,0,1),
	/// the push is (0,0,850) for one physics step.
	/// </summary>
	private int speed = 850;

	// Use this for initialization
	void Start () {
		game = FindObjectOfType (typeof(gameplay)) as gameplay;
		}
	
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Every layer branch follows the same pattern, and a prop's Rigidbody drag doubles as its
	/// already-hit marker. Drag must start at exactly 0 in the scene for the first-hit effects to
	/// run; any prop whose drag is nonzero is only pushed.
	/// </summary>
	void OnCollisionEnter(Collision col)
	{
		if (col.gameObject.tag == "Lampost" && col.gameObject.layer == 8) {//8=lamposts
			if (col.gameObject.GetComponent<Rigidbody> ().drag == 0) {
				col.gameObject.GetComponent<Rigidbody> ().drag = 1;	
				game.Lamposttrig = true;
				// Turning off isKinematic lets the physics engine move the prop from now on, and
				// the later AddForce calls depend on that.
				col.gameObject.GetComponent<Rigidbody> ().isKinematic = false;
				Instantiate (lamp, col.transform.position, col.transform.rotation);
				AudioSource.PlayClipAtPoint (Street_Sound, transform.position);
			} else {
				// Repeat hit: the prop already has drag 1, so it is only shoved in this object's
				// forward direction.
				col.gameObject.GetComponent<Rigidbody> ().AddForce (transform.forward * speed);
			}
		} else if (col.gameObject.tag == "Lampost" && col.gameObject.layer == 11) {//11=umbrella
			if (col.gameObject.GetComponent<Rigidbody> ().drag == 0) {
				col.gameObject.GetComponent<Rigidbody> ().drag = 1;	
				game.Lamposttrig = true;
				col.gameObject.GetComponent<Rigidbody> ().isKinematic = false;
				Instantiate (umbrella, col.transform.position, col.transform.rotation);
			} else {
				col.gameObject.GetComponent<Rigidbody> ().AddForce (transform.forward * speed);
			}
		} else if (col.gameObject.tag == "Lampost" && col.gameObject.layer == 13) {//13=hydrant
			if (col.gameObject.GetComponent<Rigidbody> ().drag == 0) {
				col.gameObject.GetComponent<Rigidbody> ().drag = 1;	
				game.Lamposttrig = true;
				col.gameObject.GetComponent<Rigidbody> ().isKinematic = false;
				AudioSource.PlayClipAtPoint (Hydrant_sound, transform.position);
			} else {
				col.gameObject.GetComponent<Rigidbody> ().AddForce (transform.forward * speed);
			}
		} else if (col.gameObject.tag == "Lampost" && col.gameObject.layer == 12) {//12=leaves
			if (col.gameObject.GetComponent<Rigidbody> ().drag == 0) {
				col.gameObject.GetComponent<Rigidbody> ().drag = 1;	
				game.Lamposttrig = true;
				col.gameObject.GetComponent<Rigidbody> ().isKinematic = false;
				AudioSource.PlayClipAtPoint (Leaves_Sound, transform.position);
			} else {
				col.gameObject.GetComponent<Rigidbody> ().AddForce (transform.forward * speed);
			}
		}else if (col.gameObject.tag == "Lampost" && col.gameObject.layer == 9) {//9=PayPhone
			if (col.gameObject.GetComponent<Rigidbody> ().drag == 0) {
				col.gameObject.GetComponent<Rigidbody> ().drag = 1;	
				game.Lamposttrig = true;
				col.gameObject.GetComponent<Rigidbody> ().isKinematic = false;
				Instantiate (PayPhone, col.transform.position, col.transform.rotation);
				AudioSource.PlayClipAtPoint (PayPhone_Sound, transform.position);
			} else {
				col.gameObject.GetComponent<Rigidbody> ().AddForce (transform.forward * speed);
			}
		} else if (col.gameObject.tag == "Lampost" && col.gameObject.layer == 10) {//10=bench
			if (col.gameObject.GetComponent<Rigidbody> ().drag == 0) {
				col.gameObject.GetComponent<Rigidbody> ().drag = 1;	
				game.Lamposttrig = true;
				col.gameObject.GetComponent<Rigidbody> ().isKinematic = false;
				Instantiate (bench, col.transform.position, col.transform.rotation);
				AudioSource.PlayClipAtPoint (Wood_Sound, transform.position);
			} else {
				col.gameObject.GetComponent<Rigidbody> ().AddForce (transform.forward * speed);
			}
			//14=Newzbox
		} else if (col.gameObject.tag == "Lampost" && col.gameObject.layer == 14) {
			if (col.gameObject.GetComponent<Rigidbody> ().drag == 0) {
				col.gameObject.GetComponent<Rigidbody> ().drag = 1;	
				game.Lamposttrig = true;
				col.gameObject.GetComponent<Rigidbody> ().isKinematic = false;
				Instantiate (Newzbox, col.transform.position, col.transform.rotation);
				// The news box has no clip of its own and plays PayPhone_Sound.
				AudioSource.PlayClipAtPoint (PayPhone_Sound, transform.position);
			} else {
				col.gameObject.GetComponent<Rigidbody> ().AddForce (transform.forward * speed);
			}
		}
		 else if (col.gameObject.tag == "Lampost" && col.gameObject.layer == 15) {//15=car
			if (col.gameObject.GetComponent<Rigidbody> ().drag == 0) {
				col.gameObject.GetComponent<Rigidbody> ().drag = 1;	
				game.Lamposttrig = true;
				col.gameObject.GetComponent<Rigidbody> ().isKinematic = false;
				AudioSource.PlayClipAtPoint (Car_Sound, transform.position);
			} else {
				col.gameObject.GetComponent<Rigidbody> ().AddForce (transform.forward * speed);
			}
		}
	}
}
