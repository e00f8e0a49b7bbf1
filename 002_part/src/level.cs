using UnityEngine;

public class level : MonoBehaviour {
	
	/// <summary>
	/// Inspector-tuned data only; nothing in this script reads these fields.
	/// </summary>
	public int Lev = 1;

	public int Min = 0;
	public int Max = 26;
	public int rareness = 1;
	
	public bool boss = false;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
}
