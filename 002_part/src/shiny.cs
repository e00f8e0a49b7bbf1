/*
 * Makes an object blink by swapping its material for an emissive cutout copy. After 2.5 seconds it
 * starts a quarter-second burst, toggling about every .08 seconds, then restores the original.
 * noblink disables it.
 */
using UnityEngine;

public class shiny : MonoBehaviour {
	Material glow;
	Material norm;
	float shinet;
	float t=0;
	public bool noblink=false;
	bool shine=false;
	bool flick=false;
	// Use this for initialization
	void Start () {
		norm=renderer.material;
		glow=new Material(renderer.material);
		glow.shader=Shader.Find( "Transparent/Cutout/VertexLit" );
		glow.SetColor("_Emission", new Color(.1f,.1f,.1f,1));
		// A random start between -1 and 4 staggers the first blink across objects.
		shinet=Random.Range(-1f,4f);
	}
	
	// Update is called once per frame
	void Update () {
		if(!noblink){
			shinet+=Time.deltaTime;
			if(shine){
				t+=Time.deltaTime;
				if(t<.25){
					if(shinet>.08f){
						shinet=0;flick=!flick;
						if(flick){
							renderer.material=glow;
						}else{
							renderer.material=norm;
						}
					}
				}else{
					shine=false;renderer.material=norm;
				}
			}else if(shinet>2.5f){
				t=0;shinet=0;shine=true;
			}
		}
	}
}
