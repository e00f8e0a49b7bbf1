/*
 * Mixes layered music from what is in the current room. At start, every child of Song gets one to
 * five random clips from the music resources. Four times a second, UpdateMusic scores each clip by
 * the tagged objects in the room, turns the score into a target volume, and adds an audio source
 * for any new clip. Every frame, Update moves each volume toward target times BaseVol and removes
 * sources that have faded out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MusicControl : MonoBehaviour {
	
	public GameObject [] Songs;
	
	public int songindex;
	
	public GameObject Song;
	
	public GameObject source;
	
	public AudioClip [] allmusic;
	
	private bool switchsong = false;
	
	public float BaseVol = 1;//main volume
	
	public SortedList<string,MData> Sources = new SortedList<string, MData>();
	
	List<string> Removal = new List<string>();

	/// <summary>
	/// Structs held in a SortedList are copies, so every change is written back through the
	/// indexer.
	/// </summary>
	public struct MData
	{
		public GameObject source; //the audio source
		public float vol; 	//the overall amount
		public float delta; //the speed of change
	}
	
	public struct pointdata
	{
		public AudioClip aclip;
		public float points; 	//the overall amount
		public float delta; //the speed of change
	}
	
	public List<GameObject> mobj = new List<GameObject>();
	
	public void RandomizeMusic()
	{
		foreach (Transform song in Song.transform)
		{
			MonsterMusic m = song.GetComponent<MonsterMusic>();
			// The int overload excludes the upper bound, so each song gets 1 to 5 clips, which may
			// repeat.
			int num = Random.Range(1,6);
			List<AudioClip> aclips = new List<AudioClip>();
			while(num > 0)
			{
				num--;
				AudioClip aclip = allmusic[Random.Range(0,allmusic.Length)];
				aclips.Add(aclip);
			}
			
			m.Clips = aclips.ToArray();
		}
	}
	
	public void SongSwitch(GameObject[] newsongs)
	{
		Songs = newsongs;
		switchsong = true;
	}
	
	void Start () {
		
		Debug.Log("Music Control Exists");
		
		List<AudioClip> ac = new List<AudioClip>();
		
		Object [] LoadedAClips = Resources.LoadAll("music");
		
		foreach(Object o in LoadedAClips) {
			
			ac.Add((AudioClip)o);
		}
		
		allmusic = ac.ToArray();
		
		RandomizeMusic();
		
		Song.audio.Play();
	}
	
	
	public float maxnum = 200;//the sum where any point after this has no addition to the volume
	private float timer=0;
	void Update () {
		

		timer+=Time.deltaTime;
		
		if(timer > 0.25)
		{
			UpdateMusic();
			timer = 0;
		}
		
		Removal.Clear();
		
		foreach(KeyValuePair<string, MData> kp in Sources)
		{
			float oldvol = Sources[kp.Key].source.audio.volume;
			float newvol = Sources[kp.Key].vol*BaseVol;
			float rvol = 0;
			// Volume moves by at most delta per second and snaps once it is within one step, so it
			// can reach exactly 0: with delta 0.5 and 0.02 s per frame, 0.3 heading to 0.6 becomes
			// 0.31.
			if(Mathf.Abs(newvol-oldvol) < kp.Value.delta*Time.deltaTime)
			{
				rvol = newvol;
			}
			else
			if(oldvol > newvol)
			{
				rvol = oldvol-kp.Value.delta*Time.deltaTime;	
			}
			else
			if(oldvol < newvol)
			{
				rvol = oldvol+kp.Value.delta*Time.deltaTime;
			}
			
			Sources[kp.Key].source.audio.volume = rvol;
			
			if(kp.Value.source.audio.volume == 0 && kp.Value.vol == 0) Removal.Add(kp.Key);
		}
		
		// Removals are collected first because Sources cannot change while it is being enumerated.
		foreach(string s in Removal)
		{
			Destroy(Sources[s].source);
			Sources.Remove(s);
		}
	}
	
	void UpdateMusic()
	{
		GameObject ThisRoom = Kami.Inst.thecamotron.ThisRoom;
		
		if(Kami.Inst.Paused) ThisRoom = GameObject.Find("Menu");
		
		if(ThisRoom == null) ThisRoom = GameObject.Find("Tavern");
		
		GameObject[] gos = GameObject.FindGameObjectsWithTag("BadGuy");
		
		GameObject[] mos = GameObject.FindGameObjectsWithTag("MusicObj");
		
		mobj.Clear();
		
		mobj.AddRange(gos);
		
		mobj.AddRange(mos);
	
		SortedList<string,pointdata> PointAmountAudio = new SortedList<string,pointdata>();
	
		foreach(GameObject go in mobj)
		{
			
			MusicTag mt = go.GetComponent<MusicTag>();
			
			if(mt == null) continue;
			
			if(go.transform.parent == null) continue;
			
			// Only objects whose parent lies under the room, or is the room itself, count.
			if(!go.transform.parent.IsChildOf(ThisRoom.transform)) continue;
			
			Transform Song = this.Song.transform.Find(mt.mtag);

			if(Song != null) 
			{
				MonsterMusic mm = Song.GetComponent<MonsterMusic>();
				
				foreach(AudioClip aclip in mm.Clips)
				{
					if(aclip != null)
					{
						if(PointAmountAudio.ContainsKey(aclip.name)) 
						{
							pointdata pd = PointAmountAudio[aclip.name];
							// Each clip gains the song's points per object, or three times that if
							// the object is visible. Clips are keyed by name, so same-named clips
							// share one score and keep the first delta.
							pd.points+=mm.points;
							if(mt.Visable) 
							{
								pd.points+=mm.points*2;
							}
							PointAmountAudio[aclip.name] = pd;
							
						}
						else
						{
							pointdata pd = new pointdata();
							pd.aclip = aclip;
							pd.delta = mm.delta;
							pd.points = mm.points;
							if(mt.Visable) 
							{
								pd.points+=mm.points*2;
							}
							PointAmountAudio[aclip.name] = pd;
						}
					}
				}
			}
		}
		
		// Every target drops to 0 first, so clips no longer scored fade out. A copy of the keys is
		// iterated because each write changes Sources.
		foreach(string key in new List<string>(Sources.Keys))
		{
			MData md = Sources[key];
			md.vol = 0;
			Sources[key] = md;
		}
		
		foreach(KeyValuePair<string, pointdata> kp in PointAmountAudio)
		{
			
			if(Sources.ContainsKey(kp.Key)) 
			{

				MData md = Sources[kp.Key];
				
				// InverseLerp clamps to 0 to 1: with maxnum 200, one visible object worth 20
				// points scores 60 and gets volume 0.3, and 200 or more gives 1.
				md.vol = Mathf.InverseLerp(0,maxnum,kp.Value.points);
				
				Sources[kp.Key]	= md;
			}
			else //create a new one
			{
				GameObject go = Instantiate(source,Vector3.zero,this.transform.rotation) as GameObject;
			
				go.audio.clip = kp.Value.aclip;
				
				// Starting at the main song's time keeps the new layer in step with it.
				go.audio.time = Song.audio.time;
				
				go.audio.Play();
				
				go.audio.ignoreListenerVolume = true;
				
				MData md = new MData();
				
				md.source = go;
				
				md.delta = kp.Value.delta;
				
				md.vol = Mathf.InverseLerp(0,maxnum,kp.Value.points);
				
				Sources.Add(kp.Key,md);
			}
		}
	}
	
	void PauseMusic(bool on)
	{
		
	}
}
