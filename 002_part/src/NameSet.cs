/*
 * Shows a player's saved name as text and lets it be edited through an input box and an on-screen
 * keyboard. Select opens the editor and sets CConfig, which holds off menu navigation. Keyboard
 * keys are applied each frame. Enter, Done or a submit saves the name under plrname plus Index and
 * tells Player plus Index to SetName.
 */
using UnityEngine;

public class NameSet : MonoBehaviour 
{
	
	public int Index;
	
	public string defaultname;
	
	private TextMesh tm;
	
	public OnScreenKeyboard keyboard;
	
	private bool settingname = false;
	
	public UIInput InputBox;
	
	private string editableString;
	
	private bool delay = false;
	
	void Start()
	{
		string s = PlayerPrefs.GetString("plrname"+Index,defaultname);
	
		tm = GetComponent<TextMesh>();
		tm.text = s;
		renderer.material.color = Color.red;
	}
	
	void OnEnable()
	{
		
	}
	
	void OnMouseOver(){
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
		renderer.material.color = Color.red;
	}
	
	void Select()
	{
		// A click defers the keyboard until the mouse button is released, and delay keeps keys
		// ignored until then.
		if(Input.GetMouseButtonDown(0)) {
			delay = true;
		}
		else {
			keyboard.gameObject.SetActive(true);
		}
		
		InputBox.gameObject.SetActive(true);
		
		InputBox.text = tm.text;
		
		InputBox.mText = tm.text;
		
		Kami.Inst.cam.SendMessage("Names");
		
		settingname = true;
		Kami.Inst.CConfig = true;
		
		InputBox.selected = true;
		
		InputBox.onSubmit = Finishhim;
	}
	
	void Finishhim(string g)
	{
		print("OK: "+g);
		tm.text = InputBox.text;
		PlayerPrefs.SetString("plrname"+Index,tm.text);
		PlayerPrefs.Save();
		GameObject.Find("Player"+Index).SendMessage("SetName");
		InputBox.gameObject.SetActive(false);
		Kami.Inst.cam.SendMessage("Controlers");
		keyboard.gameObject.SetActive(false);
		Kami.Inst.CConfig = false;
		settingname = false;
	}

	
	void Update() {

		if(settingname && Kami.Inst.CConfig && !delay) {

			InputBox.selected = true;
		
			string Character = keyboard.GetKeyPressed();
			
			if(Character != string.Empty) {

				if(Character == "Backspace" || Character == "<<") {
					// Removes the last character, and empty text stays empty.
					if(InputBox.text.Length > 0) {
						InputBox.text = InputBox.text.Substring( 0, InputBox.text.Length - 1);
					}
				} else if(Character == "Space") {
					InputBox.text += " ";					
				} else if(Character == "Enter" || Character == "Done") {

					// Commits in the same steps as Finishhim, so both paths must change together.
					tm.text = InputBox.text;
					PlayerPrefs.SetString("plrname"+Index,tm.text);
					PlayerPrefs.Save();
					GameObject.Find("Player"+Index).SendMessage("SetName");
					InputBox.gameObject.SetActive(false);
					Kami.Inst.cam.SendMessage("Controlers");
					keyboard.gameObject.SetActive(false);
					Kami.Inst.CConfig = false;
					settingname = false;
					
				} else if(Character == "Shift") {
					
					if(keyboard.GetShiftState() == ShiftState.Off) {
						keyboard.SetShiftState(ShiftState.Shift);
					} else {
						keyboard.SetShiftState(ShiftState.Off);
					}
				} else {
					InputBox.text += Character;
				}
			}

		}
		
		// After a commit settingname is false, so a later release no longer reopens the keyboard.
		if(settingname && Input.GetMouseButtonUp(0)) {
			delay = false;
			keyboard.gameObject.SetActive(true);				
		}
	}
	
}
