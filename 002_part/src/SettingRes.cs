/*
 * Runs one clickable entry of the resolution menu: a fullscreen toggle, a step up or down through
 * the resolution list on Kami.Inst, or an apply button, picked by inspector flags. Choices change
 * only the pending values on Kami.Inst until apply calls SetRes and then SaveRes.
 */
using UnityEngine;

public class SettingRes : MonoBehaviour {
	public TextMesh LinkedText;
	private TextMesh tm;
	public bool fullscreen,up,down,apply,save;
	void Start () {
		renderer.material.color = Color.gray;
		tm = GetComponent<TextMesh>();
		loadpref();
	}
	void loadpref(){
		if(fullscreen){
			if(!Screen.fullScreen){
				tm.text = "Full Screen [OFF]";
			}else{
				tm.text = "Full Screen [ON]";
			}
		}else if(up){
			// The up entry fills the shared readout with the current screen size at start.
			LinkedText.text = Screen.width + "x" + Screen.height;
		}
	}
	void OnMouseOver () {
		// Reacts on button release, not on press.
		if(Input.GetMouseButtonUp(0)){
			Select();
		}
	}
	
	void OnMouseEnter(){
		renderer.material.color = Color.white;
		audio.Play();
	}
	void OnMouseExit(){
		renderer.material.color = Color.gray;
	}
	
	void Select(){
		if(fullscreen){
			if(Kami.Inst.fullscreen){
				Kami.Inst.fullscreen = false;
				tm.text = "Full Screen [OFF]";
			}else{
				Kami.Inst.fullscreen = true;
				tm.text = "Full Screen [ON]";
			}
		}else if(up){
			Kami.Inst.resindex++;
			// Wraps past the last resolution back to index 0; the down branch wraps from 0 to the
			// last index.
			if(Kami.Inst.resindex > Kami.Inst.RES.Length-1){
				Kami.Inst.resindex = 0;
			}
			Kami.Inst.wres = Kami.Inst.RES[Kami.Inst.resindex].width;
			Kami.Inst.hres = Kami.Inst.RES[Kami.Inst.resindex].height;
			LinkedText.text = Kami.Inst.wres + "x" + Kami.Inst.hres;
		}else if(down){
			Kami.Inst.resindex--;
			if(Kami.Inst.resindex < 0){
				Kami.Inst.resindex = Kami.Inst.RES.Length-1;
			}
			Kami.Inst.wres = Kami.Inst.RES[Kami.Inst.resindex].width;
			Kami.Inst.hres = Kami.Inst.RES[Kami.Inst.resindex].height;
			LinkedText.text = Kami.Inst.wres + "x" + Kami.Inst.hres;
		}else if(apply){		
		    Kami.Inst.SetRes();
		    Kami.Inst.SaveRes();
		}
	}
}
