using UnityEngine;

/// <summary>
/// Class name differs from the file name; Unity needs them to match to attach this script.
/// </summary>
public class ScoreCount : MonoBehaviour {
	
	void Start () {
	}
}
