/*
 * Holds per-clip settings that Animate reads: frame range and speed, plus frames on which to step,
 * shake the camera, play sound, spawn an object or toggle an object. Its own logic is only the
 * random Vine length and a volume fade by distance from the camera.
 */
using UnityEngine;

public class Ani : MonoBehaviour {
	
	public float speed; 
	public bool once = false;
	
	public bool step = false;
	public float stepamt;
	public int step1;
	public int step2;
	
	public int start;
	public int end;
	public bool shakecam;
	public int shakeframe;
	public float shakeamt;
	
	public bool sound = false;
	public bool soundonce;
	public int soundframe;
	
	public bool spawn;
	public bool andtoast = false;
	public int spawnframe;
	public GameObject spawnobj;
	public Vector3 spawnoffset;
	
	public bool ActivateOnFrame;
	public bool DeActivateToo = true;
	public GameObject ActObj;
	public int ActFrame;
	
	public bool weaponsync;
	public bool atkplayer;
	public bool Vine = false;
	
	public bool Disableobj = false;
	
	public GameObject DisabledObj;
	
	public bool VolDist = true;
	public float distance = 0.0f;
	public Vector3 d;
	public float ydistance = 0.0f;
	public float maxvol = 1;
	public float yrange = 10.0f;

	private float ycamoffset = 19;

	void Start () {
		// Vine clips get a random last frame of 4, 5 or 6, because the integer Random.Range
		// excludes its upper bound.
		ycamoffset = Kami.Inst.thecamotron.y;
		if(Vine)
		{
			end = Random.Range(4,7);
		}
	}
	
	public void UpdateSound()
	{
		if(VolDist){
			Vector3 v = Kami.Inst.cam.transform.position;
			// Removing CamOTron's height offset compares this object with the height the camera
			// follows rather than with the raised camera itself.
			v.y-=ycamoffset;
			d = transform.position-v;
			ydistance = Mathf.Abs(d.y);
			if(Mathf.Abs(d.y)<yrange)
			{
				// Volume falls linearly from maxvol at zero horizontal distance to 0 at distance;
				// e.g. distance 10 and |d.x| 5 give half of maxvol, and InverseLerp clamps, so
				// anything farther stays at 0.
				audio.volume = Mathf.Lerp(0,maxvol,Mathf.InverseLerp(distance,0,Mathf.Abs(d.x)));
			}else{
				audio.volume = 0;
			}
		}
	}
}
