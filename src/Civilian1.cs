/*
 * Moves a civilian between waypoints with a NavMeshAgent and picks its behaviour from its distance
 * to the Gorilla transform chosen by inappurchase.count. Beyond 30 units it walks and between 10
 * and 30 it runs, in both cases only while gameplay.ForcTrig is false. Closer than 10, with
 * gameplay.Attac_Civilian set, it stops, hides the joystick and runs deathwait, which then sets
 * gameplay flags that gameplay.Update turns into score.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
public class Civilian1 : MonoBehaviour {
    public Transform[] Gorilla;
    float dist;
    Animator anim;
    GameObject player;
    JoystickEvent joystick;
    gameplay game;
    public Transform[] waypoints;
    public int next; //index of next waypoint
    NavMeshAgent agent;//Navmesh for moving 
    public AudioClip Die_Sound;
    AudioSource audio;
    bool dying;
    void Start () {
		audio = GetComponent<AudioSource>();
        agent = gameObject.GetComponent<NavMeshAgent>();
        game = FindObjectOfType(typeof(gameplay)) as gameplay;
        joystick = FindObjectOfType(typeof(JoystickEvent)) as JoystickEvent;
        anim = GetComponent<Animator>();
    }
    void Update()
    {
        player = GameObject.FindGameObjectWithTag("Player").gameObject;
        if (player != null)
        {
            // When no player is found, dist keeps its value from the last frame.
            dist = Vector3.Distance(this.transform.position, Gorilla[inappurchase.count].position);
        }
        if (dist > 30 && !game.ForcTrig)
        {
            anim.Play("Walk");
        }
        else if (dist < 30 && dist > 10 && !game.ForcTrig)
        {
            anim.Play("Run");
        }
        else if (dist < 10 && game.Attac_Civilian && !dying)
        {
            // dying is never cleared, so the death branch and its coroutine run at most once per
            // civilian.
            dying = true;
            agent.Stop();
            game.joystick.SetActive(false);
            StartCoroutine(deathwait());
        }
        else if (dist > 10)
        {
            agent.Resume();
        }
        // Once the agent is within 0.5 of its target, it gets the next waypoint and the index
        // wraps. For example, with 3 waypoints next cycles 0, 1, 2, 0.
        if (agent.remainingDistance <= 0.5f)
        {
                agent.SetDestination(waypoints[next].position);
                next = (next + 1) % waypoints.Length;

        }
    
}
    IEnumerator deathwait()
    {
       
            anim.Play("Die");
        AudioSource.PlayClipAtPoint(Die_Sound, transform.position);
        yield return new WaitForSeconds(2.5f);
        game.joystick.SetActive(true);
        // civildead is worth 20 points in gameplay.Update, which clears it.
        game.civildead = true;
        gameObject.SetActive(false);
        game.Attac_Civilian = false;
    }
}
