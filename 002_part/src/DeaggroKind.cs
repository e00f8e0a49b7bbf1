/*
 * Objects whose names start with kind drop their target and turn peaceful on entering this
 * trigger.
 */
using UnityEngine;

public class DeaggroKind : MonoBehaviour {
	
	public string kind;
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider c){
		if(c.name.StartsWith(kind)){
			
				BadGuyMovement m = c.GetComponent<BadGuyMovement>();
				m.Target = null;
				m.Peace = true;
			
		}
	}
}
