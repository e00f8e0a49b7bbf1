using UnityEngine;

public class lightscript : MonoBehaviour {
	bool dim=false;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(dim){
			light.intensity-=Time.deltaTime;
			// Dimming stops once intensity hits zero; boop can start it again.
			if(light.intensity<=0){dim=false;}
		}
	
	}

	void boop(){
		dim=true;
	}
}
