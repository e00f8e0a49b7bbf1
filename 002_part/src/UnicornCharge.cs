using UnityEngine;

/// <summary>
/// Trigger of a unicorn: a player coming in starts the charge-up; at the end of the special
/// animation the unicorn charges, leaving a rainbow.
/// </summary>
public class UnicornCharge : MonoBehaviour {

	public GameObject Target;
	public GameObject rainbow;
	private IamAUnicorn u;

	void Start () {
		u = transform.parent.GetComponent<IamAUnicorn>();
	}

	void OnTriggerEnter(Collider c){
		if(c.CompareTag("Player") && !u.chargin && !u.coolin && !u.chargeup){
			Target = c.gameObject;
			u.chargeup = true;
			u.SendMessage("SetAni", "special");
		}
	}

	public void dunchargin(){
		if(u.chargeup){
			u.chargeup = false;
			u.chargin = true;
			MakeRainbow(true);
		}
	}

	public void MakeRainbow(bool on){
		if(rainbow != null){
			rainbow.SetActive(on);
		}
	}
}
