/*
 * Sets this object's layer to L when setLayer runs.
 */
using UnityEngine;

public class LastLayer : MonoBehaviour {
	
	public int L=0;
	
	void Start () {
	
	}
	
	void setLayer() {
		gameObject.layer = L;
	}
}
