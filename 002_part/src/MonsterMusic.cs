using UnityEngine;

/// <summary>
/// A song part of MusicControl: the clips a kind of monster adds and how strongly.
/// </summary>
public class MonsterMusic : MonoBehaviour {

	public AudioClip[] Clips;
	public float points;
	public float delta;
}
