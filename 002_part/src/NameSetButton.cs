/*
 * Opens a centered GUI box on click where all four player names can be typed, up to 16 characters
 * each. Set and Return saves them under plrname1 to plrname4 and tells Player1 to Player4 to
 * SetName. It then reruns Start on each NameList object so shown names reload, and closes the box.
 */
using UnityEngine;

public class NameSetButton : MonoBehaviour 
{
	
	
	public GameObject [] NameList;
	
	private bool GUION = false;
	
	public string name1;
	public string name2;
	public string name3;
	public string name4;
	
	public float x;
	public float y;
	
	public GUISkin goo;
	
	void Start () {
		// Names are loaded only here, so afterwards the fields keep whatever was last typed.
		name1 = PlayerPrefs.GetString("plrname1","Player 1");
		name2 = PlayerPrefs.GetString("plrname2","Player 2");
		name3 = PlayerPrefs.GetString("plrname3","Player 3");
		name4 = PlayerPrefs.GetString("plrname4","Player 4");
		
		renderer.material.color = Color.gray;
	}
	
	void Update () {
		
	}
	
	void OnMouseOver(){
		if(Input.GetMouseButtonDown(0))
		{
			GUION = true;
		}
	}
	
	void OnMouseEnter() {
		renderer.material.color = Color.white;
		audio.Play();
	}
	
	void OnMouseExit() {
		renderer.material.color = Color.gray;
	}
	
	void OnGUI()
	{
		if(GUION)
		{
			GUI.skin = goo;

			// Centers a box of size x by y: on a 1920 by 1080 screen with x 400 and y 300, it
			// starts at 760, 390.
			GUILayout.BeginArea(new Rect(Screen.width/2-(x/2),Screen.height/2-(y/2),x,y));
			
			GUILayout.BeginVertical("box");
			
			GUILayout.BeginHorizontal();
			
			GUILayout.Label("Player 1",GUILayout.ExpandWidth(false));
			
			name1 = GUILayout.TextField(name1,16);
			
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal();
			
			GUILayout.Label("Player 2",GUILayout.ExpandWidth(false));
			
			name2 = GUILayout.TextField(name2,16);

			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal();
			
			GUILayout.Label("Player 3",GUILayout.ExpandWidth(false));
			
			name3 = GUILayout.TextField(name3,16);
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal();
			
			GUILayout.Label("Player 4",GUILayout.ExpandWidth(false));
			
			name4 = GUILayout.TextField(name4,16);
			GUILayout.EndHorizontal();
			
			if(GUILayout.Button("Set and Return"))
			{
				PlayerPrefs.SetString("plrname1",name1);
				PlayerPrefs.SetString("plrname2",name2);
				PlayerPrefs.SetString("plrname3",name3);
				PlayerPrefs.SetString("plrname4",name4);
				PlayerPrefs.Save();
				// Each of Player1 to Player4 must exist, since Find's result is used directly.
				GameObject.Find("Player1").SendMessage("SetName");
				GameObject.Find("Player2").SendMessage("SetName");
				GameObject.Find("Player3").SendMessage("SetName");
				GameObject.Find("Player4").SendMessage("SetName");
				foreach(GameObject g in NameList)
				{
					g.SendMessage("Start");
				}
				GUION = false;
			}
			
			GUILayout.EndVertical();
			
			GUILayout.EndArea();
		}
	}
}
