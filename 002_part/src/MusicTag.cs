using UnityEngine;

/// <summary>
/// Names the MusicControl song part that this object adds to the music.
/// </summary>
public class MusicTag : MonoBehaviour {

	public string mtag;
	public bool Visable;

	void OnBecameVisible(){
		Visable = true;
	}

	void OnBecameInvisible(){
		Visable = false;
	}
}
