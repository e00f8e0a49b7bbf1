using UnityEngine;

public class ChangeStat : MonoBehaviour {
	
	private UILabel L;
	private bool doit;
	
	// Use this for initialization
	void Start () {
	
		L = gameObject.GetComponent<UILabel>();
	}
	
	/// <summary>
	/// L is only assigned in Start, so Set must not run before this object has started.
	/// </summary>
	public void Set(string t){
	L.text = t;
	}
	
	
	// Update is called once per frame
	void Update () {
	
	}
}
