using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
public class Civilian1 : MonoBehaviour {
    public Transform[] Gorilla;
    float dist;
    Animator anim;
    GameObject player1;
    JoystickEvent joystick1;
    gameplay gamobj;
    public Transform[] waypoints;
    public int next; //index of next waypoint
    NavMeshAgent agent;//Navmesh for moving 
    public AudioClip Die_Sound;
    AudioSource audio;
    bool dying;
    void Start () {
		audio = GetComponent<AudioSource>();
        agent = gameObject.GetComponent<NavMeshAgent>();
        gamobj = FindObjectOfType(typeof(gameplay)) as gameplay;
        joystick1 = FindObjectOfType(typeof(JoystickEvent)) as JoystickEvent;
        anim = GetComponent<Animator>();
    }
    void Update()
    {
        player1 = GameObject.FindGameObjectWithTag("Player").gameObject;
        if (player1 != null)
        {
            dist = Vector3.Distance(this.transform.position, Gorilla[inappurchase.count].position);
        }
        if (dist > 30 && !gamobj.ForcTrig)
        {
            anim.Play("Walk");
        }
        else if (dist < 30 && dist > 10 && !gamobj.ForcTrig)
        {
            anim.Play("Run");
        }
        else if (dist < 10 && gamobj.Attac_Civilian && !dying)
        {
            dying = true;
            agent.Stop();
            gamobj.joystick.SetActive(false);
            StartCoroutine(deathwait2());
        }
        else if (dist > 10)
        {
            agent.Resume();
        }
        if (agent.remainingDistance <= 0.5f)
        {
                agent.SetDestination(waypoints[next].position);
                next = (next + 1) % waypoints.Length;

        }
    
}
    IEnumerator deathwait2()
    {
       
            anim.Play("Die");
        AudioSource.PlayClipAtPoint(Die_Sound, transform.position);
        yield return new WaitForSeconds(2.5f);
        gamobj.joystick.SetActive(true);
        gamobj.civildead = true;
        gameObject.SetActive(false);
        gamobj.Attac_Civilian = false;
    }
}
