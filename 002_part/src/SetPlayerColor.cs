/*
 * Sets up a player's look for slot pl.num. At start it reads the saved gender, using a random
 * fallback, swaps body and feet textures if that differs from pl.boy, and recolours both.
 * MakeColor's flag chooses between loading saved colours with random fallbacks and rolling new
 * colours and saving them. booted makes later gender switches save both the gender and fresh
 * colours. The finished body material is given to the player for use after resurrection.
 */
using UnityEngine;

public class SetPlayerColor : MonoBehaviour {
	
	public Texture Guy;
	
		public Texture GuyFeet;
		
		public Texture Guybump;
		
		public Texture Girl;
		
		public Texture GirlFeet;
		
		public Texture Girlbump;
	
	public GameObject feet;

	Texture2D T ;
	Texture2D fT;
	
	PlayerMovement2 pl;
	
	bool booted;
	
	// Use this for initialization
	void Start () {
        
		pl = GetComponent<PlayerMovement2>();
		
		T = renderer.material.mainTexture as Texture2D;
		
		fT = feet.renderer.material.mainTexture as Texture2D;
		
		
		// Random.Range with ints 0 and 2 returns 0 or 1, so the fallback gender is a coin flip.
		bool g = false;
		
		if(Random.Range(0,2)==1){g= true;}
			
			bool gender = PlayerPrefsX.GetBool("PBoy"+pl.num,g);
			
			// SwitchGender ends in ResetTexture, which also colours, so only one of these branches
			// builds the textures.
			if(pl.boy != gender){SwitchGender();
				}else{
				
			MakeColor(false);
	}
		
		booted =true;
		
		// Stored after recolouring so Resurect restores the tinted material rather than the ghost
		// one.
		pl.preGhostMat = renderer.material;
	
	}
	
	
	void ResetTexture(){
		T = renderer.material.mainTexture as Texture2D;
		
		fT = feet.renderer.material.mainTexture as Texture2D;
		
		MakeColor(booted);
	}
	
	void SwitchGender(){
		
		if(pl.boy){
		
		renderer.material.SetTexture("_MainTex", Girl);
		renderer.material.SetTexture("_BumpMap", Girlbump);
		
		feet.renderer.material.SetTexture("_MainTex", GirlFeet);
		feet.renderer.material.SetTexture("_BumpMap", Girlbump);
		pl.boy =false;
		} else if (!pl.boy){
		renderer.material.SetTexture("_MainTex", Guy);
		renderer.material.SetTexture("_BumpMap", Guybump);
		
		feet.renderer.material.SetTexture("_MainTex", GuyFeet);
		feet.renderer.material.SetTexture("_BumpMap", Guybump);
		pl.boy =true;
		}

		// At start the gender came from the saved value, so it is written back only on later
		// switches; the MakeColor call that follows then saves new colours as well.
		if(booted){
		PlayerPrefsX.SetBool("PBoy"+pl.num,pl.boy);}
		ResetTexture();
		
	}
	
	
	
	
	void MakeColor(bool n){
	
		Color col1 = Kami.Inst.RandomShirtColor();
		
		Color col2 = Kami.Inst.RandomShirtColor();
		
		Color col3 = Kami.Inst.RandomHairColor();
		
		Color col4 =  Kami.Inst.RandomSkinColor();
		
		
		// The random colours are used as fallbacks when loading, or are the values saved after
		// boot.
		if(!n){
		
		
		print("Loading colors "+pl.num);	
		
		string number = pl.num;

		
		col1 = PlayerPrefsX.GetColor("PColorS"+number, col1);
		col2 = PlayerPrefsX.GetColor("PColorSS"+number, col2);
		col3 = PlayerPrefsX.GetColor("PColorH"+number, col3);
		col4 = PlayerPrefsX.GetColor("PColorSK"+number, col4);
		
		} else {
			
		print("saving color "+pl.num);
		
		string number = pl.num;

		
		PlayerPrefsX.SetColor("PColorS"+number, col1);
		PlayerPrefsX.SetColor("PColorSS"+number, col2);
		PlayerPrefsX.SetColor("PColorH"+number, col3);
		PlayerPrefsX.SetColor("PColorSK"+number, col4);
			
		}
		
		Texture2D tex = new Texture2D(T.width,T.height);
		tex.filterMode = FilterMode.Point;
		
		Color[] pix = T.GetPixels(0); 
		Color[] bump = T.GetPixels(0);
		for(int i=0; i<pix.Length; i++){

				
			
			if(pix[i].g == 0 && pix[i].b==0 && pix[i].a==1){
				if(pix[i].r==1){bump[i] = col1;} else 
				{bump[i] = col2;}
			} else if(pix[i].r==0 && pix[i].g ==0  && pix[i].a==1){bump[i] = col3;}
			else if(pix[i].r==0&& pix[i].b == 0 && pix[i].a==1) {bump[i] = col4;}
			
		}
		
		tex.SetPixels(bump);
		tex.Apply();
		renderer.material.mainTexture = tex;
		
		// The feet get the same four colours so they match the body.
		MakeFeet(col1,col2,col3,col4);
	}
	
	
	void MakeFeet(Color r, Color r2, Color h, Color sk){
		
		Texture2D tex = new Texture2D(fT.width,fT.height);
		tex.filterMode = FilterMode.Point;
		
		Color[] pix = fT.GetPixels(0); 
		Color[] bump = fT.GetPixels(0);
		for(int i=0; i<pix.Length; i++){

				
			
			if(pix[i].g == 0 && pix[i].b==0 && pix[i].a==1){
				if(pix[i].r==1){bump[i] = r;} else 
				{bump[i] = r2;}
			} else if(pix[i].r==0 && pix[i].g ==0  && pix[i].a==1){bump[i] = h;}
			else if(pix[i].r==0&& pix[i].b == 0 && pix[i].a==1) {bump[i] = sk;}
			
		}
		
		tex.SetPixels(bump);
		tex.Apply();
		feet.renderer.material.mainTexture = tex;
		
	}
	
}
