/*
 * A collectible coin. The first Player that enters its trigger takes the coin. A BadGuy or GoodGuy
 * takes it only if its BadGuyMovement wants it. The collector gets amt gold, the optional party
 * effect spawns and the coin removes itself.
 */
using UnityEngine;

public class CoinGet : MonoBehaviour {

	public GameObject party;
	public AudioClip ping;
	/// <summary>
	/// got stops a second collector in the same frame from also taking this coin, because Destroy
	/// only takes effect after the current update.
	/// </summary>
	bool got = false;
	public int amt=1;
	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerEnter(Collider c){
		if(!got){
			if(c.CompareTag("Player")){

				c.SendMessage("GetGold", amt);
				if(party != null){
					Instantiate(party, transform.position, transform.rotation);
				}

				Destroy(gameObject);
				AudioSource.PlayClipAtPoint(ping, transform.position);
				got = true;
			}else  if(c.CompareTag("BadGuy") || c.CompareTag("GoodGuy")){
				BadGuyMovement bm = c.GetComponent<BadGuyMovement>();
				if(bm != null){
					if(bm.likesathing){
						if(name.Contains(bm.thingilike) || bm.getstuff){
							got = true;
							bm.Gold+=amt;


							if(party != null){
								Instantiate(party, transform.position, transform.rotation);
							}
							
							Destroy(gameObject);
							// For non-players the ping is throttled: it plays only when
							// Kami.Inst.lastcoin exceeds 0.1, which is then reset to 0.
							if(Kami.Inst.lastcoin>0.1){
								AudioSource.PlayClipAtPoint(ping, transform.position);
								Kami.Inst.lastcoin=0;
							}
							got = true;
						}
					}
				}
			}
		}
	}
}
