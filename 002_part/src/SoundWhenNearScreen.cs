using UnityEngine;

public class SoundWhenNearScreen : MonoBehaviour {
	public float distance;
	public Vector3 d;
	public float ydistance;
	public float maxvol = 1f;
	public float yrange = 10f;
	float ycamoffset = 19;
	bool ok = true;
	// Use this for initialization
	void Start () {
	   // Offset taken from thecamotron; 19 applies only until Start.
	   ycamoffset = Kami.Inst.thecamotron.y;
	}
	
	// Update is called once per frame
	void Update () {
		if(ok){
			Vector3 cam = Camera.main.transform.position;
			cam.y -= ycamoffset;
			d = transform.position - cam;
			ydistance = Mathf.Abs(d.y);
			// Inside the vertical band, volume falls linearly with horizontal distance. With
			// distance 20 and |x| 5 it is 0.75 of maxvol, and 0 from |x| 20 on.
			if(Mathf.Abs(d.y) < yrange){
				if(!audio.isPlaying){
					audio.Play();
				}
				audio.volume = Mathf.Lerp(0,maxvol,Mathf.InverseLerp(distance,0,Mathf.Abs(d.x)));
			}else if(audio.isPlaying){
				audio.volume = 0;
				audio.Stop();
			}
		}
	}

	/// <summary>
	/// Updates stop while the application is paused or unfocused and start again when it resumes
	/// or regains focus.
	/// </summary>
	void OnApplicationPause (bool paused) {
		ok = !paused;
	}
	void OnApplicationFocus (bool focus) {
		ok = focus;
	}
}
