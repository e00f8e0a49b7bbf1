/*
 * Slides a floor switch between two local positions when Flick changes its state. The looping
 * audio plays while it moves, and on arrival a stop clip plays and the main camera shakes briefly.
 */
using UnityEngine;
using System.Collections;

public class moveFloorSwitch : MonoBehaviour {
	public Vector3 OffPos;
	public Vector3 OnPos;
	public bool on=false;
	bool go=false;
	public float t=0;
	public AudioClip stop;

	// Use this for initialization
	void Start () {
		// The placed position becomes OnPos, and OffPos sits .125 units above it.
		OffPos=transform.localPosition;
		OnPos=OffPos;
		OffPos.y+=.125f;
		t=0;
	}

	void Flick(bool what){
		if (what != on) {
			on=what;
			go=true;
			audio.Play();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (go) {
			if(on){
				t+=Time.deltaTime;
				if(t>=1){t=1;go=false;}
			}else{
				t-=Time.deltaTime;
				if(t<=0){t=0;go=false;}
			}
			if(!go){//we just finished transitioning
				audio.Stop();
				audio.PlayOneShot(stop);
				Hashtable h=new Hashtable();
				h.Add("time",.2f);
				h.Add("y",.02f);
				h.Add("islocal",true);
				iTween.ShakePosition(Camera.main.gameObject,h);
			}

			// t runs from 0 to 1 over one second, so t 0 puts the switch at OnPos and t 1 puts it
			// at OffPos.
			transform.localPosition=Vector3.Lerp(OnPos,OffPos,t);
		}
	}
}
