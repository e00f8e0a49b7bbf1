using UnityEngine;

/// <summary>
/// XP drop worth one XP, taken by a player or by a creature that likes it, as CoinGet is; the got
/// flag stops a second collector in the same physics step.
/// </summary>
public class XPGet : MonoBehaviour {

	bool got = false;

	void OnTriggerEnter(Collider c){
		if(!got){
			BadGuyMovement bm = c.GetComponent<BadGuyMovement>();
			if(c.CompareTag("Player") || (bm != null && bm.likesathing && (name.Contains(bm.thingilike) || bm.getstuff))){
				got = true;
				c.SendMessage("XPup", 1);
				Destroy(gameObject);
			}
		}
	}
}
