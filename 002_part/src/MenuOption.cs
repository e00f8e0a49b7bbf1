/*
 * A menu entry that turns white with a sound on hover, and gray again on exit, or red when kick is
 * set. Select runs on a click or a message. Unless CConfig is set, it sends the camera one command
 * picked by the flags.
 */
using UnityEngine;

public class MenuOption : MonoBehaviour {
	
	void Start () {	
		renderer.material.color = Color.gray;
		
		if(kick) renderer.material.color = Color.red;
	}
	
	public bool Play;
	
	public bool Settings;
	
	public bool Exit;
	
	public bool Controler;
	public bool reset;
	public bool kick;
	public bool Res;
	
	
	void Update () {
	}
	
	void OnMouseOver() {
		if(Input.GetMouseButtonDown(0))
		{
			Select();
		}
	}
	
	void OnMouseEnter() {
		renderer.material.color = Color.white;
		audio.Play();
	}
	
	void OnMouseExit() {
		
		if(kick) renderer.material.color = Color.red;
		else
		renderer.material.color = Color.gray;
	}
	
	void Select()
	{
		if(!Kami.Inst.CConfig)
		{
			// Only the first true flag in this order counts, and with none set Menu is sent.
			if(Play) {
				if(Kami.Inst.Playing)
				{
					Kami.Inst.thecamotron.Players = GameObject.FindGameObjectsWithTag("Player");
					Kami.Inst.cam.SendMessage("Follow");
		
				} else {
					Kami.Inst.cam.SendMessage("Tavern");
				}
			}else if(Exit) {
				Application.Quit();
			}else if(Settings) {
				Kami.Inst.cam.SendMessage("Settings");
			}else if(Controler) {
				Kami.Inst.cam.SendMessage("Controlers");
			}else if(reset) {
				Kami.Inst.cam.SendMessage("ResetGame");
			}else if(Res) {
				Kami.Inst.cam.SendMessage("Res");
			}else {
				Kami.Inst.cam.SendMessage("Menu");		
			}
		}
		
	}
	
}
