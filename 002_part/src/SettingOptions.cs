/*
 * Runs one clickable settings entry that shows and toggles a single display or audio setting,
 * picked by which bool flag is set in the inspector. Start greys the entry and writes its label
 * from the live state, hovering whitens it and plays its audio, and a left click while hovering
 * flips that state, relabels it and stores 0 or 1 in PlayerPrefs under the setting's key.
 */
using UnityEngine;

public class SettingOptions : MonoBehaviour {
	TextMesh tm;
	/// <summary>
	/// Only the first set flag in the order noise, bloom, fullscreen, vsync, bump, music is acted
	/// on; if none of these is set, clicks change nothing.
	/// </summary>
	public bool noise, bloom, vsync, shadows, bump, music, fullscreen;
	void Start () {
		renderer.material.color = Color.gray;
		tm = GetComponent<TextMesh>();
		loadpref();
	}

	/// <summary>
	/// Reads the live camera, screen, quality and music state rather than PlayerPrefs, so the label
	/// matches what is actually in effect when the entry starts.
	/// </summary>
	void loadpref(){
		if(noise){
			if(!Camera.main.GetComponent<NoiseAndGrain>().enabled){
				tm.text = "Noise Effect [OFF]";
			}else{
				tm.text = "Noise Effect [ON]";
			}
		}else if(bloom){
			if(!Camera.main.GetComponent<BloomAndLensFlares>().enabled){
				tm.text = "Bloom Effect [OFF]";
			}else{
				tm.text = "Bloom Effect [ON]";
			}
		}else if(fullscreen){
			if(!Screen.fullScreen){
				tm.text = "Full Screen [OFF]";
			}else{
				tm.text = "Full Screen [ON]";
			}
		}else if(vsync){
			if(QualitySettings.vSyncCount == 0){
				tm.text = "Vertical Sync [OFF]";
			}else{
				tm.text = "Vertical Sync [ON]";
			}
		}else if(bump){
			// Any rendering path other than VertexLit counts as bumpmapping on.
			if(Camera.main.renderingPath != RenderingPath.VertexLit){
				tm.text = "Bumpmapping [ON]";
			}else{
				tm.text = "Bumpmapping [OFF]";
			}
		}else if(music){
			if(Kami.Inst.gameObject.audio.isPlaying){
				tm.text = "Music [ON]";
			}else{
				tm.text = "Music [OFF]";
			}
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
		if(noise){
			if(Camera.main.GetComponent<NoiseAndGrain>().enabled){
				Camera.main.GetComponent<NoiseAndGrain>().enabled = false;
				tm.text = "Noise Effect [OFF]";
				PlayerPrefs.SetInt("noise",0);
			}else{
				Camera.main.GetComponent<NoiseAndGrain>().enabled = true;
				tm.text = "Noise Effect [ON]";
				PlayerPrefs.SetInt("noise",1);
			}
		}else if(bloom){
			if(Camera.main.GetComponent<BloomAndLensFlares>().enabled){
				Camera.main.GetComponent<BloomAndLensFlares>().enabled = false;
				tm.text = "Bloom Effect [OFF]";
				PlayerPrefs.SetInt("bloom",0);
			}else{
				Camera.main.GetComponent<BloomAndLensFlares>().enabled = true;
				tm.text = "Bloom Effect [ON]";
				PlayerPrefs.SetInt("bloom",1);
			}
		}else if(fullscreen){
			if(Screen.fullScreen){
				Screen.fullScreen = false;
				tm.text = "Full Screen [OFF]";
				PlayerPrefs.SetInt("fullscreen",0);
			}else{
				Screen.fullScreen = true;
				tm.text = "Full Screen [ON]";
				PlayerPrefs.SetInt("fullscreen",1);
			}
		}else if(vsync){
			// Only a count of exactly 1 is treated as on; any other value, such as 0 or 2, is
			// switched to 1.
			if(QualitySettings.vSyncCount == 1){
				QualitySettings.vSyncCount = 0;
				tm.text = "Vertical Sync [OFF]";
				PlayerPrefs.SetInt("vsync",0);
			}else{
				QualitySettings.vSyncCount = 1;
				tm.text = "Vertical Sync [ON]";
				PlayerPrefs.SetInt("vsync",1);
			}
		}else if(bump){
			// Turning bumpmapping on always selects DeferredLighting, whatever path was in use
			// before it was turned off.
			if(Camera.main.renderingPath == RenderingPath.VertexLit){
				Camera.main.renderingPath = RenderingPath.DeferredLighting;
				tm.text = "Bumpmapping [ON]";
				PlayerPrefs.SetInt("bump",1);
			}else{
				Camera.main.renderingPath = RenderingPath.VertexLit;
				tm.text = "Bumpmapping [OFF]";
				PlayerPrefs.SetInt("bump",0);
			}
		}else if(music){
			if(Kami.Inst.gameObject.audio.isPlaying){
				tm.text = "Music [OFF]";
				// Pause rather than Stop, so a later Play resumes the track from where it left
				// off.
				Kami.Inst.gameObject.audio.Pause();
				PlayerPrefs.SetInt("music",0);
			}else{
				tm.text = "Music [ON]";
				Kami.Inst.gameObject.audio.Play();
				PlayerPrefs.SetInt("music",1);
			}
		}
		// Save after changing value
		PlayerPrefs.Save();
	}
}
