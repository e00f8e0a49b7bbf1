/*
 * Holds inspector-set textures, names, prefabs and a source material for a hat; both update
 * methods are empty.
 */
using UnityEngine;

public class makehat : MonoBehaviour {
	public Texture wear;
	public Texture hold;
	public Texture bump;
	public string hname;
	public string iconname;
	public GameObject pickup;
	public GameObject ohold;
	public GameObject owear;
	public Material sourcemat;

	void Start () {
	
	}
	
	void Update () {
	
	}
}
