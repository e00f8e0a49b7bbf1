using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs at the end of a run. It uploads every player who left the tavern, downloads the list, then
/// shows each such player's part of it in turn. Use moves on to the next player.
/// </summary>
public class ScoreBoard : MonoBehaviour {
	int count=0;
	float wait=0;
	public AudioClip end,win,next;
	GameObject[] AllEverybody;
	public UILabel title,rank,names,backdrop,whathappen,level,gold;
	public UISprite background;
	public GameObject Panel;
	public string ScoreServerUrl="http://scores.example/LoD/score/";
	/// <summary>
	/// Keyed by rank 1, 2, 3 in download order, so keys never repeat and iterate in ascending rank.
	/// </summary>
	SortedList<int,ascore> superscores = new SortedList<int, ascore>();
	struct ascore{
		public string uid;
		public string name;
		public string what;
		public string level;
		public string gold;
	}
	void Start () {
		title.text="Online HighScore!";
		backdrop.text = string.Empty;
		rank.text = string.Empty;
		names.text = string.Empty;
		level.text = string.Empty;
		gold.text = string.Empty;
		whathappen.text = string.Empty;


		
		print("START" );
		Panel.SetActive(true);
		StartCoroutine (CollectOnlineScore ());
	}
	void Update () {
		// Use is ignored for the first 3 seconds of the scene.
		if (wait < 3) {
			wait += Time.deltaTime;
		} else {
			if (Kami.Inst.AllKey ("Use")) {
				AudioSource.PlayClipAtPoint (next, transform.position);
				StartParse ();
			}
		}
	}

	/// <summary>
	/// count starts at -1, so the first call shows player 0. After the last shown player the
	/// Dungeon scene reloads.
	/// </summary>
	void StartParse(){
		count++;
		skip ();
		if (count < AllEverybody.Length) {
			print("Parsing Player");
			ParsePlayer (count);
		} else {
			print("Reloading");
			Application.LoadLevel ("Dungeon");
		}
	}

	/// <summary>
	/// Moves count past players who never left the tavern. It can stop at AllEverybody.Length,
	/// which StartParse treats as finished.
	/// </summary>
	void skip(){
		if (count < AllEverybody.Length) {
			PlayerMovement2 pm2 = AllEverybody [count].GetComponent<PlayerMovement2> ();
			if (!pm2.LeftTavern) {
				print("Skip");
				count++;
			    skip();
			}
		}
	}

	IEnumerator CollectOnlineScore(){
		AllEverybody = Kami.Inst.thecamotron.AllEverybody;  //adds the stats of the players to the database first
		foreach (GameObject p in AllEverybody) {
				PlayerMovement2 pm = p.GetComponent<PlayerMovement2> ();
				string name = LocalScoreBoard.Field(pm.playername);
				string kb = LocalScoreBoard.Field(pm.LastHitBy);
				int gold = pm.lastgold;
			    int lev = pm.DiedOnLvl;
				// Level is capped at 26 before sending.
				if (lev > 26) {
					lev = 26;
				}
			    string treasure = string.Empty;
			    // This is one shared flag, so the "*" goes on every player's level when it is set.
			    if(Kami.Inst.GotTheTreasure){
			       treasure = "*";
			    }
			    // Rank 0 means "not found in the download". ParsePlayer relies on this.
			    pm.rank = 0;
				if (pm.LeftTavern) {
					// A fresh id for each upload; it is later matched against sb[0] to find this
					// player's rank.
					pm.uid = System.Guid.NewGuid ().ToString (); 
					string OutPut = "id=" + pm.uid + "&name=" + System.Uri.EscapeDataString(name) + "&whathappen=" + System.Uri.EscapeDataString(kb) + "&level=" + lev + treasure + "&gold=" + gold;
					Debug.Log(OutPut);
					WWW subscore = new WWW (ScoreServerUrl + "alphascore.php?" + OutPut); //send the score to the server
					yield return subscore;          // you have to wait for the callback from the server having received your score
				}
		}

			print("Score Get START");
			WWW www = new WWW(ScoreServerUrl + "alphagetscore.php"); //get scores from server
			yield return www;  //again, wait for callback
			print("Passed Yield");
			// On error superscores stays empty, and every player is shown alone with "????".
			if (www.error != null) {
				print("No score Found: " + www.error);
			} else {
				int rank = 0;
				string[] scorez = www.text.Split ("(" [0]);  //scores are split using couriers
				foreach(string s in scorez){
						if(s != string.Empty){	// s is a score string formatted: uid|name|whathappened|level|gold
							// Each record needs at least five fields, or the indexing below
							// throws.
							string[] sb = s.Split("|"[0]); //then we split the string using | so we can read each individual part of the score like this:
						//sb[0] = uid
						//sb[1] = player name
						//sb[2] = whathappened
						//sb[3] = level killed on
						//sb[4] = gold collected

						rank ++; //the rank number of the score - we only retrieve the top 1000 scores at a time or it gets too slow
						ascore superscore;
						superscore = new ascore();
						superscore.uid = sb[0];
						foreach (GameObject p in AllEverybody) {  //works out the players rank (if they rank haven't already been worked out)
							PlayerMovement2 pm = p.GetComponent<PlayerMovement2> ();
							if (pm.uid == superscore.uid) {
								pm.rank = rank;
							}
						}
						superscore.name = sb[1];
						superscore.what = sb[2];
						superscore.level = sb[3];
						superscore.gold = sb[4];
						superscores.Add(rank,superscore);


						}
				}
			}

		// StartParse increments first, so -1 lands on player 0.
		count = -1; //restart the count so we go back to the first player get their score and start the iteration
		StartParse ();
}


	/// <summary>
	/// Clears the columns and fills them with the ranks around this player. Keys run 1..n with no
	/// gaps, so drank always equals the key.
	/// </summary>
	public void ParsePlayer(int pnum){
		backdrop.text = string.Empty;
		rank.text = string.Empty;
		names.text = string.Empty;
		level.text = string.Empty;
		gold.text = string.Empty;
		whathappen.text = string.Empty;

		//rank is the number score by our algorythm - here we are splitting up the scores so they all appear on screen
		int hrange = 0;
		int lrange = 0;
		PlayerMovement2 pm = AllEverybody[pnum].GetComponent<PlayerMovement2> ();
		bool skip = false;
		if (pm.rank == 0) { //score has not been ranked so is outside the top 1000 - so we need to put them on screen anyway.
			skip = true;
			pm.rank = 1001;
		}

		// Rank 50 shows ranks 37 to 62, rank 5 shows 1 to 25, and rank 995 or the 1001 above shows
		// 975 to 1000.
		hrange = pm.rank - 13; //we want the range of the player rank plus/minus 13 to get the surrounding 25
		lrange = pm.rank + 12;
		if (hrange < 1) {
			hrange = 1;
			lrange = 25;
		}
		if (lrange > 1000) {
			hrange = 975;
			lrange = 1000;
		}
		int drank = 0;
		bool found = false;

		foreach (KeyValuePair<int,ascore> rscore in superscores){
				drank ++;
				if(rscore.Key >= hrange && rscore.Key <= lrange){
								backdrop.text += ">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>> \n";
								rank.text += drank.ToString () + " \n";
								// The player's own line is left plain, and the others are wrapped
								// in the NGUI red colour tag.
								if(rscore.Value.uid == pm.uid){
									names.text += rscore.Value.name + " \n";
									found = true;
								}else{
								names.text += "[ff0000]" + rscore.Value.name + "[-] \n";
								}
								whathappen.text += rscore.Value.what + " \n";
								level.text += "Level " + rscore.Value.level + " \n";
								gold.text += rscore.Value.gold + "g \n";
				
				}
		}
		// Also reached when the player's rank lies outside the window, e.g. 1001. Their own stats
		// are appended and the end clip plays instead of win.
		if (!found) { //the score wasn't found in the range around the player rank - indicating that this was a map killed death
			rank.text += "????. \n"; 
			names.text += pm.playername + " \n";
			whathappen.text += pm.LastHitBy + " \n";
			level.text += "Level " + pm.DiedOnLvl + " \n";
			gold.text += pm.lastgold + "g \n";
			AudioSource.PlayClipAtPoint(end, transform.position);

		} else {
			AudioSource.PlayClipAtPoint(win, transform.position);
		}
	}



}
