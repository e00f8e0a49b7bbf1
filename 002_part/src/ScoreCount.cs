/*
 * A component with no behaviour; its Start does nothing.
 */
using UnityEngine;

public class ScoreCount : MonoBehaviour {
	
	void Start () {
	}
}
