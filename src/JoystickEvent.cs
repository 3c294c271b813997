/*
 * Attack button handlers: one flags the scene's gameplay script, the other a field here.
 */
using UnityEngine;

public class JoystickEvent : MonoBehaviour {
	public bool attacktrig2;

	public void Attack1 ()
	{
		(FindObjectOfType (typeof(gameplay)) as gameplay).Attac_Civilian = true;
	}

	public void Attack2 ()
	{
		attacktrig2 = true;
	}
}
