/*
 * Drives a character each frame from keyboard and mouse input: W and S move it along its local
 * forward axis, A and D rotate it, and three buttons start timed attacks. Each branch picks an
 * Animation clip and plays it, so later blocks in Update override the clip chosen earlier in the
 * same frame. The static attack flags act as a lock: while any is set, no other attack starts,
 * movement drops to walk speed and no block replaces the attack clip. Each attack coroutine sets
 * its flag, plays its sound, waits its duration and clears it, while Die stops all input handling.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerControl : MonoBehaviour{
	/// <summary>
	/// Units per second, scaled by Time.deltaTime, so 5 with a 0.02 s frame moves 0.1 units.
	/// </summary>
	public float runSpeed = 5.0f;
	public float walkSpeed = 1.0f;
	/// <summary>
	/// Degrees of yaw per second while A or D is held; 30 at 60 frames per second turns 0.5 degrees
	/// a frame.
	/// </summary>
	public float turnAnglePerSec = 30.0f;
	public AnimationClip idleAnimation;
	public bool useIdleAnimation2 = false;
	public AnimationClip idleAnimation2;
	public AnimationClip runAnimation;
	public bool useWalkAnimation = false;
	public AnimationClip walkAnimation;
	public bool walkIsDefault = false;
	public AnimationClip dieAnimation;
	public float WaitAfterDeath = 1.0f;
	public AnimationClip attackAnimation;
	/// <summary>
	/// Seconds the first attack's flag stays set, which is also how long Forced stays active.
	/// </summary>
	public float timeOfAttack=1.5f;
	public int damageFromAttack;
	public AudioClip SoundOfAttack;


	public bool useAtack2 = false;
	public AnimationClip attackAnimation2;
	public float timeOfAttack2=2.65f;
	public int damageFromAttack2;
	public AudioClip SoundOfAttack2;

	public bool useAtack3 = false;
	public AnimationClip attackAnimation3;
	/// <summary>
	/// Has no default, so at 0 the third attack's lock ends after a zero-second wait.
	/// </summary>
	public float timeOfAttack3;
	public int damageFromAttack3;
	public AudioClip SoundOfAttack3;

	public bool left = false;
	public bool right = false;

	/// <summary>
	/// Static copies of the inspector damage values, written in Start; being shared, the last
	/// PlayerControl to start decides them.
	/// </summary>
	public static int damage1;
	public static int damage2;
	public static int damage3;

	/// <summary>
	/// Shown only while the first attack runs; it must be assigned, since Start and AttackProcess
	/// call SetActive on it.
	/// </summary>
	public GameObject Forced;



	/// <summary>
	/// Update reads only attack3Key from these; movement uses the fixed keys W, S, A and D, and the
	/// first two attacks use the Fire1 and Fire2 buttons.
	/// </summary>
	public string goForwardKey="w";
	public string goBackwardKey="s";
	public string turnLeftKey="a";
	public string turnRightKey="d";
	public string jumpKey="space";
	public string walk_runChange="f";
	public string attack1Key="e";
	public string attack2Key="r";
	public string attack3Key="t";



	[HideInInspector]
	public Animation anim;
	System.Random randIdle;
	/// <summary>
	/// Set once a random idle clip is picked, so the choice holds until a move, turn or attack
	/// clears it instead of re-rolling every frame.
	/// </summary>
	bool chosenIdle;
	/// <summary>
	/// Selects walkSpeed over runSpeed; it is only set, from walkIsDefault, in Start.
	/// </summary>
	bool walking;
	bool turningR;
	bool turningL;
	bool jumping;
	bool jumpingNow;
	/// <summary>
	/// Static, so a running attack on one instance blocks attacks on all others; each flag is
	/// cleared by its own coroutine.
	/// </summary>
	public static bool attack=false,attack2=false,attack3=false;
	bool going;
	bool dead;

	void Start(){
		Forced.SetActive (false);
		// Static flags survive scene reloads, so a stale true is cleared here. Otherwise it
		// would block every attack.
		attack = attack2 = attack3 = false;
		// WaitForSeconds in the coroutines runs on scaled time, so this keeps attack and death
		// delays at their set lengths.
		Time.timeScale = 1;
		damage1 = damageFromAttack;
		damage2 = damageFromAttack2;
		damage3 = damageFromAttack3;
		randIdle = new System.Random ();
		if (walkIsDefault) {
			walking = true;
		}
		anim = GetComponent<Animation> ();

	}

	void Update(){
		if (dead == false) {
			if (Input.GetKey (KeyCode.W)) {
				chosenIdle = false;
				going = true;
				// While attacking the else branch runs: the character moves at walkSpeed and the
				// attack clip keeps playing.
				if (walking == false && attack == false && attack2 == false && attack3 == false) {
					if (jumping == false) {
						transform.GetComponent<Animation> ().clip = runAnimation;
						transform.GetComponent<Animation> ().Play ();
					}
					transform.Translate (0.0f, 0.0f, runSpeed * Time.deltaTime);
				} else {
					if (jumping == false && attack == false && attack2 == false && attack3 == false) {
						if (useWalkAnimation == true) {
							transform.GetComponent<Animation> ().clip = walkAnimation;
						} else {
							transform.GetComponent<Animation> ().clip = runAnimation;
						}
						transform.GetComponent<Animation> ().Play ();
					}
					transform.Translate (0.0f, 0.0f, walkSpeed * Time.deltaTime);
				}
			} else if (Input.GetKey (KeyCode.S)) {
				chosenIdle = false;
				going = true;
				if (walking == false && attack == false && attack2 == false && attack3 == false) {
					if (jumping == false) {
						transform.GetComponent<Animation> ().clip = runAnimation;
						transform.GetComponent<Animation> ().Play ();
					}
					transform.Translate (0.0f, 0.0f, (-runSpeed) * Time.deltaTime);
				} else {
					if (jumping == false && attack == false && attack2 == false && attack3 == false) {
						if (useWalkAnimation == true) {
							transform.GetComponent<Animation> ().clip = walkAnimation;
						} else {
							transform.GetComponent<Animation> ().clip = runAnimation;
						}
						transform.GetComponent<Animation> ().Play ();
					}
					transform.Translate (0.0f, 0.0f, (-walkSpeed) * Time.deltaTime);

				}
			} else {
				// Cleared before the turn checks below read it, so turning in place takes the walk
				// clip.
				going = false;
				if (turningR == false && turningL == false && jumping == false && attack == false && attack2 == false && attack3 == false) {
					if (useIdleAnimation2 == true) {
						if (chosenIdle == false) {
							// Next(2) yields 0 or 1, an even pick between the two idle clips.
							int a = randIdle.Next (2);
							if (a == 0) {
								chosenIdle = true;
								transform.GetComponent<Animation> ().clip = idleAnimation;
								transform.GetComponent<Animation> ().Play ();
							} else {
								chosenIdle = true;
								transform.GetComponent<Animation> ().clip = idleAnimation2;
								transform.GetComponent<Animation> ().Play ();
							}
						}
					} else {
						transform.GetComponent<Animation> ().clip = idleAnimation;
						transform.GetComponent<Animation> ().Play ();
					}
				}
			}

			if (Input.GetKey (KeyCode.A)) {
				turningL = true;
				chosenIdle = false;
				if (jumping == false && attack == false && attack2 == false && attack3 == false) {
					// Walk clip when walking with walk animation on, run clip when moving,
					// otherwise walk clip, so turning in place uses walkAnimation even when
					// useWalkAnimation is false.
					if (useWalkAnimation == true && walking == true) {
						transform.GetComponent<Animation> ().clip = walkAnimation;
					} else if (going == true) {
						transform.GetComponent<Animation> ().clip = runAnimation;
					} else {
						transform.GetComponent<Animation> ().clip = walkAnimation;
					}
					transform.GetComponent<Animation> ().Play ();
				}
				// Rotation runs even during attacks; only the clip change is gated.
				transform.Rotate (0.0f, -turnAnglePerSec * Time.deltaTime, 0.0f);
			} else {
				turningL = false;
			}
			if (Input.GetKey (KeyCode.D)) {
				turningR = true;
				chosenIdle = false;
				if (jumping == false && attack == false && attack2 == false && attack3 == false) {
					if (useWalkAnimation == true && walking == true) {
						transform.GetComponent<Animation> ().clip = walkAnimation;
					} else if (going == true) {
						transform.GetComponent<Animation> ().clip = runAnimation;
					} else {
						transform.GetComponent<Animation> ().clip = walkAnimation;
					}
					transform.GetComponent<Animation> ().Play ();
				}
				transform.Rotate (0.0f, turnAnglePerSec * Time.deltaTime, 0.0f);
			} else {
				turningR = false;
			}

			// GetButton is true every held frame, but the flag check lets a new attack start only
			// after the previous one clears.
			if (Input.GetButton ("Fire1") && attack == false && attack2 == false && attack3 == false) {
				chosenIdle = false;
				transform.GetComponent<Animation> ().clip = attackAnimation;
				transform.GetComponent<Animation> ().Play ();
				StartCoroutine (AttackProcess ());

			}
			if (Input.GetButton ("Fire2") && attack == false && attack2 == false && attack3 == false && useAtack2 == true) {
				chosenIdle = false;
				transform.GetComponent<Animation> ().clip = attackAnimation2;
				transform.GetComponent<Animation> ().Play ();
				StartCoroutine (AttackProcess2 ());
			}
			// GetKeyDown is true only on the press frame, so holding the key does not retrigger
			// this attack.
			if (Input.GetKeyDown (attack3Key) && attack == false && attack2 == false && attack3 == false && useAtack3 == true) {
				chosenIdle = false;
				transform.GetComponent<Animation> ().clip = attackAnimation3;
				transform.GetComponent<Animation> ().Play ();
				StartCoroutine (AttackProcess3 ());
			}
		}
	}
	/// <summary>
	/// The dead check makes repeat calls do nothing; nothing in this class clears dead, so Update
	/// ignores input from then on.
	/// </summary>
	public void Die(){
		if (dead == false) {
			dead = true;
			GetComponent<Animation> ().clip = dieAnimation;
			GetComponent<Animation> ().wrapMode = WrapMode.Once;
			GetComponent<Animation> ().Play ();
			StartCoroutine (DieAndAgain ());
		}
	}

	/// <summary>
	/// After WaitAfterDeath seconds swaps the death clip for the idle clip while dead stays true.
	/// </summary>
	IEnumerator DieAndAgain(){
		yield return new WaitForSeconds (WaitAfterDeath);
		GetComponent<Animation> ().Stop ();
		GetComponent<Animation> ().clip = idleAnimation;
		GetComponent<Animation> ().Play ();
	}
	/// <summary>
	/// The sound needs an AudioSource on this object and replaces whatever clip it held.
	/// </summary>
	IEnumerator AttackProcess()
	{
		Forced.SetActive (true);
		attack = true;
		GetComponent<AudioSource>().clip=SoundOfAttack;
		GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds (timeOfAttack);
		Forced.SetActive (false);
		attack = false;
	}
	IEnumerator AttackProcess2()
	{
		attack2 = true;
		GetComponent<AudioSource>().clip=SoundOfAttack2;
		GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds (timeOfAttack2);
		attack2 = false;
	}
	IEnumerator AttackProcess3()
	{
		attack3 = true;
		GetComponent<AudioSource>().clip=SoundOfAttack3;
		GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds (timeOfAttack3);
		attack3 = false;
	}
}
