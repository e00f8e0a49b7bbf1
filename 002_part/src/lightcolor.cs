using UnityEngine;

public class lightcolor : MonoBehaviour {
	public Color color1;
	public Color color2;
	float t;
	bool down;
	public float mult=2;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (down) {
			t-=Time.deltaTime*mult;
		} else {
			t+=Time.deltaTime*mult;
		}
		// t bounces between 0 and 1; with mult 2 one sweep takes half a second.
		if (t>1){t=1;down=true;	}
		else if(t<0){t=0;down=false;}
		light.color=Color.Lerp(color1,color2,t);
	}
}
