/*
 * Steps the global volume up or down by 5 on click, clamped to 0–100, and stores it in PlayerPrefs
 * under sfx.
 */
using UnityEngine;

public class SettingsSound : MonoBehaviour {
	public bool up;
	public int vol;
	
	public TextMesh readout;
	
	void Start () {
		if(up){
			vol = PlayerPrefs.GetInt("sfx",100);
		    AudioListener.volume = vol / 100f;
			readout.text = "" + vol;
		}
	}
	void OnMouseOver () {
		if(Input.GetMouseButtonDown(0)){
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
	
	    // Starts from the live listener volume, so separate up and down entries stay in step; 0.73
	    // reads as 73, and up then gives 78.
	    vol = (int)Mathf.Round(AudioListener.volume*100);
		
			if(up){
				vol = vol + 5;
				if(vol > 100) vol = 100;
			}else{
				vol = vol - 5;
				if(vol < 0) vol = 0;
			}
		  AudioListener.volume = vol / 100f;
		  readout.text = vol.ToString();
		  PlayerPrefs.SetInt("sfx",vol);
		  PlayerPrefs.Save();
		 
	}
}
