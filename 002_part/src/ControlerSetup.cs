/*
 * A clickable menu line that binds the controller for player Index one action at a time. Select
 * sets Kami.Inst.CConfig, which stops hover and click on every such line. Update then loops: a 0.5
 * s animated pause, GetNext for the next action, and a cInput key scan until the key is caught.
 * After the last action the line is restored and CConfig is cleared.
 */
using UnityEngine;

public class ControlerSetup : MonoBehaviour {

	public int Index;
	TextMesh tm;
	/// <summary>
	/// Select sets step to -1, so the first increment after the opening pause yields 0, "Use".
	/// </summary>
	int step=0;
	bool configing = false;
	bool wait=false;
	bool scan = false;
	bool selected=false;
	bool holdit=false;
	float timer;
	public AudioClip accept;
	string text;
	// Use this for initialization
	void Start () {
		tm = GetComponent<TextMesh>();
		tm.text = "- Player "+Index + " Controller";
		renderer.material.color =Color.gray;
	}

	void OnMouseExit(){
		if(!Kami.Inst.CConfig){
			renderer.material.color =Color.gray;
		}
	}
	void OnMouseEnter(){
		if(!Kami.Inst.CConfig){
			renderer.material.color =Color.white;
			audio.Play();
		}
	}

	void OnMouseOver(){
		if(!Kami.Inst.CConfig){
			renderer.material.color =Color.white;
			if(Input.GetMouseButtonUp(0)){
				Select();
				
			}
		}
	}
	/// <summary>
	/// True once a scan was started here and cInput.scanning has dropped back to false, meaning a
	/// key was captured.
	/// </summary>
	bool ScanComplete(){
		bool ret = false;
		if(!cInput.scanning && scan){
			ret=true;
		}
		return ret;
	}
	void ScanForNext(string name){
		// Reads text, so GetNext must run first to set the prompt for this step.
		tm.text= "Press the " + text+" Button";
		// The binding name is the action plus the player index, e.g. step 1 for Index 2 rebinds
		// "Jump2".
		cInput.ChangeKey(name+Index, 1, false, true);
	}
	// Update is called once per frame
	void Update () {

		if(configing){
			if(holdit){
				timer+=Time.deltaTime;
				if(timer>0.5f){
					Debug.Log("Plus");
					step++;
					string next = GetNext();
					// After step 8 ("Right"), step 9 returns empty, which ends setup and gives the
					// cursor back.
					if(next==string.Empty){
						Debug.Log("Setup complete");
						configing = false;
						tm = GetComponent<TextMesh>();
						tm.text= "- Player "+Index + " Controller";
						renderer.material.color = Color.gray;
						Screen.showCursor = true;
						Kami.Inst.CConfig = false;
					}else{
						Debug.Log("Scanning for "+next);
						ScanForNext(next);
						scan = true;
						renderer.material.color = Color.white;
					}
                    
					holdit=false;
				}else{
					// While waiting, the color cycles through the sine and cosine of timer*3.
					float w = Mathf.Sin(timer*3);
					float d = Mathf.Cos (timer *3);
					renderer.material.color = new Color(w,d,w,1);

				}
			}
			// A captured key plays accept and restarts the 0.5 s pause before the next prompt.
			if(scan && ScanComplete()){
				AudioSource.PlayClipAtPoint(accept, transform.position);
				holdit=true;
				scan = false;
				timer=0;
				
				
			}
		}
	}


	void Select(){
		if(!configing){
			configing = true;
			step = -1;
			
			holdit = true;
			Kami.Inst.CConfig = true;
		}
	}

	/// <summary>
	/// Maps steps 0 to 8 to cInput action names in a fixed order and sets the matching prompt text;
	/// any other step returns empty.
	/// </summary>
	string GetNext(){
		string ret;
		if(step==0){
			ret= "Use";
			text="Use Item / Attack";
		}else if(step==1){
			ret= "Jump";
			text="Jump";
		}else if(step==2){
			ret= "Next";
			text="Next Item";
		}else if(step==3){
			ret= "Previous";
			text="Previous Item";
		}else if(step==4){
			ret= "Drop";
			text="Drop Item";
		}else if(step==5){
			ret= "Up";
			text="Up";
		}else if(step==6){
			ret= "Down";
			text="Down";
		}else if(step==7){
			ret= "Left";
			text="Left";
		}else if(step==8){
			ret= "Right";
			text="Right";
		}else{
			ret = string.Empty;
		}
		return ret;
	}
}
