using UnityEngine;

public class inandout : MonoBehaviour {
	public enum Fade{In, Out, Show, Hide};
	public bool newfade=false;
	public Fade Fa;
	public UILabel top;
	public UILabel bot;
	public float f=0.1f;
	string toptxt;
	string bottxt;
	// Use this for initialization
	void Start () {
		SetT ();
		Flick (false);
	}
	
	// Update is called once per frame
	void Update () {
		if (Fa == Fade.In) {//fade in top and bottom
			f+=Time.deltaTime*5;
			// Fade in takes about 0.2 s at five times frame time; reaching full alpha starts the
			// Show hold.
			if(f>=1){f=1;Fa=Fade.Show;}
			SetT();
		} else if (Fa == Fade.Out) {//fade out top and bottom
			f-=Time.deltaTime*5;
			// Alpha stops at 0.1 rather than 0, then the labels are hidden outright.
			if(f<=.1f){f=.1f;Fa=Fade.Hide;Flick(false);}
			SetT();
		}else if (Fa==Fade.Show){//show top and bottom
			f+=Time.deltaTime;
			// Show reuses f as a timer from 1, so captions stay up about 9 s before fading out.
			if(f>10){Fa=Fade.Out;f=1;}
		}
		if(newfade){//a new top and bottom text awaits
			// Pending text first fades the current caption out; it is swapped in only once Hide is
			// reached.
			if(Fa==Fade.Show || Fa==Fade.In){Fa=Fade.Out;}
			if(Fa==Fade.Hide){
				Fa=Fade.In;
				Flick(true);
				top.text=toptxt;
				bot.text=bottxt;
				newfade=false;
			}
		}
	}

	public void Flick(bool s){
		top.enabled=s;
		bot.enabled=s;
	}

	public void SetT(){
		top.color = new Color (1, 1, 1, f);
		bot.color = new Color (1, 1, 1, f);
	}

	/// <summary>
	/// Only a changed top line triggers a new fade; a new bottom line alone is ignored.
	/// </summary>
	public void Set(string t, string b){
		if (t != top.text) {
			newfade=true;
			toptxt=t;
			bottxt=b;
		}
	}
	
}
