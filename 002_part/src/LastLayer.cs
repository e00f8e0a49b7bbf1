using UnityEngine;

public class LastLayer : MonoBehaviour {
	
	public int L=0;
	
	void Start () {
	
	}
	
	/// <summary>
	/// Takes no parameters and is not called by code shown here, so it is presumably reached by
	/// SendMessage.
	/// </summary>
	void setLayer() {
		gameObject.layer = L;
	}
}
