/*
 * Menu button that steps the player through rebinding extra keys with cInput. Select sets
 * Kami.Inst.CConfig, which blocks hover and clicks meanwhile. Update then alternates between a
 * half-second color-cycling pause (holdit) and waiting for a key scan (scan). Each pause advances
 * step and asks GetNext for the next input; an empty answer restores the button and the cursor.
 */
using UnityEngine;

public class setotherkeys : MonoBehaviour {
	TextMesh tm;
	int step=0;
	bool configing=false;
	bool wait=false;
	bool scan=false;
	bool selected=false;
	bool holdit=false;
	float timer=0;
	public AudioClip accept;
	string text;

	// Use this for initialization
	void Start () {
		tm=GetComponent<TextMesh>();
		renderer.material.color=Color.gray;
	}

	void OnMouseExit(){
		if (!Kami.Inst.CConfig) {
			renderer.material.color=Color.gray;
		}
	}

	void OnMouseEnter(){
		if (!Kami.Inst.CConfig) {
			renderer.material.color=Color.white;
			audio.Play();
		}
	}

	void OnMouseOver(){
		if (!Kami.Inst.CConfig) {
			renderer.material.color=Color.white;
			if (Input.GetMouseButtonUp (0)) {
				Select ();
			}
		}
	}

	bool ScanComplete(){
		bool yes=false;
		// Completes only after this button started a scan and cInput has stopped scanning.
		if (!cInput.scanning && scan) {
			yes=true;
		}
		return yes;
	}

	void ScanForNext(string name){
		tm.text="Press the "+text+" Button";
		cInput.ChangeKey(name,1,false,false);
	}
	// Update is called once per frame
	void Update () {
		if (configing) {
			if(holdit){
				timer+=Time.deltaTime;
				if(timer>.5f){
					print("Plus");
					step++;
					string next=GetNext();
					// GetNext returns empty from step 2 on, so exactly two keys are set:
					// Screenshot, then esc.
					if(next==string.Empty){
						print("Setup complete");
						configing=false;
						tm=GetComponent<TextMesh>();
						tm.text="Set Other Keys";//set back to default text
						renderer.material.color=Color.gray;
						Screen.showCursor=true;
						Kami.Inst.CConfig=false;
					}else{
						print("Scanning for "+next);
						ScanForNext(next);
						scan=true;
						renderer.material.color=Color.white;
					}
					holdit=false;
				}else{
					// Sin and cos of the same timer give a shifting tint during the pause.
					float col=Mathf.Sin(timer*3);
					float col2=Mathf.Cos(timer*3);
					renderer.material.color=new Color(col,col2,col,1);
				}
			}
			// A finished scan plays the accept clip and restarts the pause, which then moves on to
			// the next key.
			if(scan){
				if(ScanComplete()){
					AudioSource.PlayClipAtPoint(accept,transform.position);
					holdit=true;scan=false;timer=0;
				}
			}
		}
	}

	void Select(){
		if (!configing) {
			configing = true;
			step=-1;//start at -1, then after complte next will setit to 0.. which is the value of step for the first scan
			holdit=true;//the hold
			timer=0;
			Kami.Inst.CConfig=true;
		}
	}

	string GetNext(){
		string ret;
		if(step==0){ret="Screenshot";text="Screenshot";}
		else if(step==1){ret="esc";text="Menu/Pause";}
		else{ret=string.Empty;}
		return ret;
	}
}
