/*
 * Runs the unicorn's charge. While chargin, each frame pushes it along face at chargespeed. After
 * chargetime it ends the rainbow and goes back to walking phase 1. It then targets uc.Target
 * again, mirrors the x of wander and chase, and cools down for cooltime.
 */
using UnityEngine;

public class IamAUnicorn : MonoBehaviour {

	private BadGuyMovement bm;
	
	public UnicornCharge uc;
	
	private float t;
	public float chargetime;
	public float cooltime;
	public float chargespeed;
	
	public bool chargin;
	public bool coolin;
	public bool chargeup;
	
	// Use this for initialization
	void Start () {
		bm = GetComponent<BadGuyMovement>();
	}
	
	void UnShot(){
		uc.dunchargin();
	}
	
	// Update is called once per frame
	void Update () {
	
		if(chargin){
		// VelocityChange ignores mass, so each frame adds face times chargespeed straight to the x
		// speed.
		rigidbody.AddForce(new Vector3(bm.face * chargespeed,0,0),ForceMode.VelocityChange);
		t += Time.deltaTime;
			if(t > chargetime){
				t = 0;
				transform.rigidbody.AddForce(Vector3.zero,ForceMode.VelocityChange);
					uc.MakeRainbow(false);
					bm.phase = 1;
					SendMessage("SetAni", "walk");
					chargin = false;
					coolin = true;
					bm.AgroMe(uc.Target);
					bm.wander.x = -bm.wander.x;
					bm.chase.x = -bm.chase.x;
			}
		}
		else if(coolin){
			t += Time.deltaTime;
			if(t > cooltime){
				t = 0;
				coolin = false;
			}
		}
	}
}
