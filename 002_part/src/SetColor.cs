/*
 * Gives a renderer a random recolour. MakeColor copies the main texture, replaces marker pixels
 * with random shirt, hair and skin colours from Kami.Inst, and assigns the copy. ResetTexture
 * repeats this after the texture changes.
 */
using UnityEngine;

public class SetColor : MonoBehaviour {

	Texture2D T ;
	
	
	void Start () {
        T = renderer.material.mainTexture as Texture2D;


        MakeColor();
	
	
	}
	
	
	void ResetTexture(){
		T = renderer.material.mainTexture as Texture2D;
		
		MakeColor();
	}
	
	void MakeColor(){
	
		Color col1 = Kami.Inst.RandomShirtColor();
		
		Color col2 = Kami.Inst.RandomShirtColor();
		
		Color col3 = Kami.Inst.RandomHairColor();
		
		Color col4 =  Kami.Inst.RandomSkinColor();
		
		
		
		Texture2D tex = new Texture2D(T.width,T.height);
		tex.filterMode = FilterMode.Point;
		
		Color[] pix = T.GetPixels(0); 
		Color[] bump = T.GetPixels(0);
		for(int i=0; i<pix.Length; i++){

				
			
			// Exact comparisons: opaque pixels with no green or blue take shirt colour 1 if red is
			// full and colour 2 otherwise. Pixels with no red or green take the hair colour, and
			// those with no red or blue take the skin colour. All other pixels are kept.
			if(pix[i].g == 0 && pix[i].b==0 && pix[i].a==1){
				if(pix[i].r==1){bump[i] = col1;} else 
				{bump[i] = col2;}
			} else if(pix[i].r==0 && pix[i].g ==0  && pix[i].a==1){bump[i] = col3;}
			else if(pix[i].r==0&& pix[i].b == 0 && pix[i].a==1) {bump[i] = col4;}
			
		}
		
		tex.SetPixels(bump);
		tex.Apply();
		renderer.material.mainTexture = tex;
	}
	
}
