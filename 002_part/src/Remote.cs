/*
 * Activate sends Hit 500 and shows glight; after attacklength seconds glight is hidden and the
 * parent gets MoveAgain.
 */
using UnityEngine;

public class Remote : MonoBehaviour {
	
	float attacktime = 0;
	bool attack = false;
	public GameObject glight;
	public float attacklength = 0.2f;
	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(attack)
		{
			attacktime+=Time.deltaTime;
			if(attacktime>attacklength)
			{
				attack = false;
				glight.SetActive(false);
				transform.parent.SendMessage("MoveAgain");
			}
		}
	}
	
	void Activate()
	{
		// Activate is ignored while an attack is running.
		if(!attack)
		{
			attack = true;
			attacktime = 0;
			glight.SetActive(true);
			SendMessage("Hit",500);
		}
	}
}
