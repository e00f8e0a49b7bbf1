/*
 * Shows a weapon's level. Start reads the level and xp from ItemStat, and Activate steps the shown
 * level up to lvl, updating the material, hitbox, damage and player light. Point adds xp and
 * raises lvl, and writes both back to ItemStat.
 */
using UnityEngine;

public class weaponlvl : MonoBehaviour {
	public GameObject hitbox;
	BoxCollider bc;
	attackbox ab;
	public Material[] Mats;
	public Vector3[] offset;
	public Vector3[] size;
	public float[] bright;
	public int[] dmg;
	public int max;
	public int lvl;
	int clvl=0;
	int xp;
	public int maxxp;

	// Use this for initialization
	void Start () {
		lvl = gameObject.GetComponent<ItemStat>().Other;
		xp=gameObject.GetComponent<ItemStat>().Ammo;
		bc=hitbox.GetComponent<BoxCollider>();
		ab=hitbox.GetComponent<attackbox>();
		Activate();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void Activate(){
		// Raises the shown level one step at a time until it reaches lvl.
		while (clvl < lvl) {
			clvl++;
			// Offset and scale are read before the swap, so the new material keeps the same tiling
			// on both the main and bump maps.
			Vector2 offs = renderer.material.GetTextureOffset ("_MainTex");
			Vector2 scrl = renderer.material.GetTextureScale ("_MainTex");
			renderer.material = Mats [clvl];
			renderer.material.SetTextureOffset ("_MainTex", offs);
			renderer.material.SetTextureScale ("_MainTex", scrl);
			renderer.material.SetTextureOffset ("_BumpMap", offs);
			renderer.material.SetTextureScale ("_BumpMap", scrl);
			// offset, size, bright, dmg and Mats are indexed by level, so each needs an entry up
			// to lvl.
			bc.center=offset[clvl];
			bc.size=size[clvl];
			ab.Dmg=dmg[clvl];
			PlayerMovement2 p=transform.parent.GetComponent<PlayerMovement2>();
			p.lightplus=bright[clvl];
			p.SetLight();
			gameObject.GetComponent<ItemStat>().light=bright[clvl];
		}
	}

	void Point(){
		// No xp accrues once lvl reaches max.
		if (lvl < max) {
			xp++;
			// With maxxp 3, the fourth point from zero resets xp and raises lvl.
			if (xp > maxxp) {
				xp=0;lvl++;
				gameObject.GetComponent<ItemStat>().Other=lvl;
			}
			gameObject.GetComponent<ItemStat>().Ammo=xp;
		}
	}
}
