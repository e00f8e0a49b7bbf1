using UnityEngine;

/// <summary>
/// Shows the floor number up to floor 26 and a random entry of floortext beyond that.
/// </summary>
public class FloorTxt : MonoBehaviour {
	public string[] floortext;


	// Use this for initialization
	void Start () {
		
		if(Kami.Inst.Floor <=26 ){
			gameObject.GetComponent<TextMesh>().text = "Level "+Kami.Inst.Floor;
		}else{
			// An empty floortext throws past floor 26.
			gameObject.GetComponent<TextMesh>().text = floortext[Random.Range(0, floortext.Length)];
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
