using UnityEngine;

/// <summary>
/// Every flickerTime seconds picks a new target within flickerRange of the starting intensity and
/// eases toward it.
/// </summary>
public class FlickerLight : MonoBehaviour {
	public float flickerTime;
	float t;
	float baselight;
	public float flickerRange;
	// Use this for initialization
	float nextrange;
	void Start () {
		baselight = light.intensity;
		nextrange = baselight;
	}
	
	// Update is called once per frame
	void Update () {
		t+= Time.deltaTime;
		if(t > flickerTime){
			t = 0;
			nextrange = baselight + Random.Range(-flickerRange, flickerRange);
		}
		// Eases about 0.8 of the gap per second, so the light drifts rather than snapping.
		light.intensity = Mathf.Lerp(light.intensity, nextrange,0.8f * Time.deltaTime); 
	}

}
