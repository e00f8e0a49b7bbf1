/*
 * Runs a charged melee swing in two steps: Activate arms it with unattack and sends Charge, and
 * DeActivate, only after that, starts the attack, sends DontMove and Thrust, enables AttackBox
 * when fullatk, sends Swing and plays SwingSound after 0.05 s. UnShot ends it, sends MoveAgain and
 * can shake the main camera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class SwingItem : MonoBehaviour
{
	public AudioClip SwingSound;
	public GameObject AttackBox;
	public bool attack;
	private float attacktime;
	public float attacklength = 0.2f;
	public bool fullatk;
	public bool charge;
	
	private bool unattack;
	
	public bool atkani1 = true;

	public float thrustamt = 2.0f;
	
	public bool doalittledance;
	public float danceamount;
	
	private void Start()
	{
		renderer.enabled = true;
		AttackBox.SetActive(false);
	}


	private void Update()
	{
		if(attack)
		{
			attacktime += Time.deltaTime;
		}
	}

	private IEnumerator DeActivate()
	{
		// Without a prior Activate, unattack is false and DeActivate does nothing.
		if(!attack && unattack)
		{
			attack = true;
			unattack = false;
			attacktime = 0f;
			transform.parent.SendMessage("DontMove");
			transform.parent.SendMessage("Thrust",thrustamt);
			if(fullatk)
			{
				AttackBox.SetActive(true);
			}
			SendMessage("Swing");
			yield return new WaitForSeconds(0.05f);
			AudioSource.PlayClipAtPoint(SwingSound,transform.position);
		}
	}


	private void Activate()
	{
		if(!attack)
		{
			unattack = true;
			SendMessage("Charge","use");
			if(atkani1)
			{
				transform.parent.SendMessage("Charge","atk1");
			}
		}
	}
	
	private void UnShot()
	{
		SendMessage("SetAni","idle");
		attack = false;
		transform.parent.SendMessage("MoveAgain");
		if(doalittledance)
		{
			Hashtable hash = new Hashtable();
			// With danceamount 0.5 the camera shakes 0.5 on local y for 1 s.
			hash.Add("time",danceamount * 2f);
			hash.Add("y",danceamount);
			hash.Add("islocal",true);
			iTween.ShakePosition(Camera.main.gameObject,hash);
		}
	}
}
