/*
 * Writes this game's results to a local score file, then shows them one player at a time. Each
 * player who left the tavern gets a fresh uid and an appended record. The whole file is then read
 * back, parsed and sorted by gold. Each page lists up to 26 rows around that player's rank. The
 * Use key moves to the next such player until OnlineScore takes over.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class LocalScoreBoard : MonoBehaviour {

	int count = 0;
	
	float wait = 0.0f;
	
	public GameObject OnlineScore;

	public AudioClip end;

	public AudioClip win;
	public AudioClip next;
	
	GameObject[] AllEverybody;
	
	public UILabel title;
	public UILabel rank;
	public UILabel names;
	public UILabel backdrop;
	public UILabel whathappen;
	public UILabel level;
	public UILabel gold;
	
	public UISprite background;
	
	public GameObject Panel;
	
	public string path;
	
	private int totalscores=0;
	
	/// <summary>
	/// Sorting a list of these puts higher gold first because the comparison is negated: 50 against
	/// 20 gives 1 from the gold comparison, so this returns -1. A null counts as smaller, and any
	/// other type throws.
	/// </summary>
	public class ascore : System.IComparable {
		
		public string uid = string.Empty;
		public string name = string.Empty;
		public string what = string.Empty;
		public string level = string.Empty;
		public int gold;
		
		public int CompareTo(object obj) {
			
			if(obj == null) return 1;
				
			ascore otherascore = obj as ascore;
			if (otherascore != null)
				return -gold.CompareTo(otherascore.gold);
			else
				throw new System.ArgumentException("What have you done?");
		}
	}
	
	List<ascore> thesescores = new List<ascore>();
		
	
	void Start () {

		title.text = "Local HighScore!";
		backdrop.text = string.Empty;
		rank.text = string.Empty;
		names.text = string.Empty;
		level.text = string.Empty;
		gold.text = string.Empty;
		whathappen.text = string.Empty;
		
		path = Application.dataPath + "/localscore.txt";
		
		Debug.Log("START");
		
		Panel.SetActive(true);
		
		// The coroutine has no yield before its work, so the write, the read and the first page
		// all happen inside this call.
		StartCoroutine(CollectOnlineScore());
	}
	
	void Update() {
		// Input is ignored for the first three seconds. wait is never reset, so later pages
		// advance at once.
		if(wait < 3)
		{
			wait+=Time.deltaTime;
			return;
		}
		
		if(Kami.Inst.AllKey("Use"))
		{
			AudioSource.PlayClipAtPoint(next,transform.position);
			StartParse();
		}

	}
	
	void StartParse()
	{
		count++;
		
		skip();
		
		if(count < AllEverybody.Length)
		{
			Debug.Log("Parsing Player");
			ParsePlayer(count);
		}
		else
		{
			gameObject.SetActive(false);
			OnlineScore.SetActive(true);
		}
	}
	
	/// <summary>
	/// Recursively moves count past players who did not leave the tavern. It stops at one who did
	/// or at the array end, so only players with a score record are shown.
	/// </summary>
	void skip()
	{
		if(count < AllEverybody.Length)
		{
			PlayerMovement2 plrinfo = AllEverybody[count].GetComponent<PlayerMovement2>();
			if(plrinfo.LeftTavern) return;
			
			Debug.Log("Skip");
			count++;
			skip();
		}
	}
	
	// "|" and "(" separate the fields and records of a stored or downloaded score, so in a name or
	// cause they become spaces.
	public static string Field(string s)
	{
		return s.Replace('|',' ').Replace('(',' ');
	}
	
	IEnumerator CollectOnlineScore()
	{

		AllEverybody = Kami.Inst.thecamotron.AllEverybody;
		
		foreach(GameObject p in AllEverybody)
		{
			PlayerMovement2 pm = p.GetComponent<PlayerMovement2>();
			
			string name = Field(pm.playername);
			string kb = Field(pm.LastHitBy);
			int gold = pm.lastgold;
			int lev = pm.DiedOnLvl;
			
			// Levels above 26 are stored as 26. The treasure flag is global, so every record from
			// this run gets the same star after its level.
			if(lev > 26) lev = 26;
			
			string treasure = string.Empty;
			
			if(Kami.Inst.GotTheTreasure) treasure = "*";
		
			pm.rank = 0;
			
			if(!pm.LeftTavern) continue;
			
			pm.uid = System.Guid.NewGuid().ToString();
				
			// Record format is uid|name|cause|level|gold followed by "(" as the record separator.
			string OutPut = pm.uid+"|"+name+"|"+kb+"|"+lev+treasure+"|"+gold+"(";
			
			Debug.Log(OutPut);
			
			File.AppendAllText(path,OutPut);
		}
		
		Debug.Log("Local Score Get START");
		
		// The file holds every run ever appended, so the table grows across sessions; the split
		// leaves an empty trailing piece, which the loop skips. Before any run there is no file.
		string allscores = File.Exists(path) ? File.ReadAllText(path) : string.Empty;
		
		int rank = 0;
		
		string[] scorez = allscores.Split("(".ToCharArray());
		
		foreach(string s in scorez)
		{
			if(s == string.Empty) continue;
			
			string[] sb = s.Split("|".ToCharArray());
			
			rank+=1;
			
			ascore ascr = new ascore();
			
			ascr.uid = sb[0];
			
			foreach(GameObject p in AllEverybody)
			{
				PlayerMovement2 pm = p.GetComponent<PlayerMovement2>();
			}
			
			ascr.name = sb[1];
			
			ascr.what = sb[2];
			
			ascr.level = sb[3];
			
			int g = 0;
			
			// Gold that does not parse as a number stays 0.
			int.TryParse(sb[4],out g);
			
			ascr.gold = g;
			
			thesescores.Add(ascr);
		}
		
		thesescores.Sort();
		
		count = -1;
		StartParse();
		
		yield return count;
	}
	
	public void ParsePlayer(int pnum)
	{
		backdrop.text = string.Empty;
		rank.text = string.Empty;
		names.text = string.Empty;
		level.text = string.Empty;
		gold.text = string.Empty;
		whathappen.text = string.Empty;
		
		int max;
		int min;
		
		PlayerMovement2 pm = AllEverybody[pnum].GetComponent<PlayerMovement2>();
		
		bool busted = false;
		
		int rnk = 0;
		
		foreach(ascore ascr in thesescores)
		{
			rnk+=1;		
			// The rank is the 1-based position of the player's uid in the sorted list. With no
			// match it stays at the 0 set in CollectOnlineScore.
			if(pm.uid == ascr.uid)
			{
				pm.rank = rnk;
			}
		}
		
		if(pm.rank == 0) 
		{
			Debug.Log("Rank was 0");
			busted = true;
			pm.rank = thesescores.Count+1;
		}
		
		Debug.Log("RANK: "+pm.rank);
			
		// max is the first rank shown and min the last, from 13 above to 12 below the player: rank
		// 40 of 100 shows 27 to 52.
		max = pm.rank-13;
		min = pm.rank+12;
		
		// Near the top the window is pinned to ranks 1 to 25, so rank 5 shows 1 to 25.
		if(max < 1)
		{
			max = 1;
			min = 25;
		}
		
		// Near the bottom the window becomes the last 26 ranks, so rank 95 of 100 shows 75 to 100.
		// With 25 or fewer scores, every row is shown.
		if(min > thesescores.Count) 
		{
			max = thesescores.Count-25;
			min = thesescores.Count;
		}
		
		int rnks = 0;
		
		bool here = false;
		
		foreach(ascore ascr in thesescores)
		{
			rnks+=1;
			if(rnks < max || rnks > min) continue;
			
			backdrop.text += ">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>> \n";

			rank.text += rnks.ToString()+" \n";

			if(ascr.uid == pm.uid) {
				
			
				names.text += ascr.name+" \n";
				
				// The win sound plays only when the player's own row is shown at rank 100 or
				// better in the table.
				if(rnks <= 100) here = true;
			}
			else {
			
				// Other players' names are wrapped in a red color tag, and the current player's
				// name stays plain.
				names.text += "[ff0000]"+ascr.name+"[-] \n";
			}
			
			whathappen.text += ascr.what+" \n";

			level.text += "Level "+ascr.level+" \n";
			
			gold.text += ascr.gold+"g \n";
			
		}
		
		if(!here)
		{
			AudioSource.PlayClipAtPoint(end,transform.position);
		}
		else
		{
			AudioSource.PlayClipAtPoint(win,transform.position);
		}
	}
}
