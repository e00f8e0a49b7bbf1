using UnityEngine;

/// <summary>
/// Each time the object is enabled, fades its material alpha from 0 to the original colour over one
/// second.
/// </summary>
public class FadeIn : MonoBehaviour {
	float t;
	bool fade;
	Color oc;
	Color fc;
	// Use this for initialization
	void OnEnable () {
		// Original colour is captured before alpha is cleared so the end of the fade restores it; a
		// fade cut short by a disable keeps the colour it captured and starts over.
		if(!fade){
			oc = transform.gameObject.renderer.material.color;
		}
		fade = true;
		t = 0;
		fc = oc;
		fc.a = 0f;
		transform.gameObject.renderer.material.color = fc;
		SendMessage("SetAni", "idle");
	}
	
	// Update is called once per frame
	void Update () {
		if(fade){
			t+= Time.deltaTime;
			Color r = oc;
			r.a = t;
			transform.gameObject.renderer.material.color = r;
			if(t >= 1){
				t = 0;
				fade = false;
				transform.gameObject.renderer.material.color = oc;
			}
		}
	}
}
