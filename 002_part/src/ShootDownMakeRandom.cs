/*
 * A thrown spawner that, 5 seconds after Start or on touching an untagged solid collider, removes
 * itself and creates a randomly chosen SpawnWhat prefab, named Random, plus a Party effect at its
 * position plus offset. The Party goes under the camera's current room, and the spawn is reported
 * to Father by AddMinion and parented beside Father.
 */
using UnityEngine;

public class ShootDownMakeRandom : MonoBehaviour {
	float t;
	bool done;
	public Vector3 offset;
	public GameObject[] SpawnWhat;
	public GameObject Father;
	public GameObject Party;
	public int MaxSpawn;
	
	// Use this for initialization
	void Start () {
		rigidbody.AddForce(Random.Range(-5,5),1,Random.Range(-5,5),ForceMode.Impulse);
		if(Father == null){
			Father = gameObject;
		}
	}
		
	void SetFather(GameObject f){
		Father = f;
		Debug.Log("Setting Father");
	}
	
	// Update is called once per frame
	void Update () {
		t+= Time.deltaTime;
		if(t >5.0f){
			Destroy(gameObject);
			// Random.Range with ints excludes the upper bound, so the index runs from 0 to Length
			// - 1.
			GameObject a = Instantiate(SpawnWhat[Random.Range(0, SpawnWhat.Length)] ,transform.position + offset ,transform.rotation) as GameObject;
			a.name = "Random";
			GameObject b = Instantiate(Party,transform.position + offset ,transform.rotation) as GameObject;
			b.transform.parent = Kami.Inst.thecamotron.ThisRoom.transform;
			Debug.Log ("Father Set to: "+Father.name);
			Father.SendMessage("AddMinion",a,SendMessageOptions.DontRequireReceiver);
			a.transform.parent = Father.transform.parent;
			Debug.Log ("My Parent: "+a.transform.parent.name);
		}
	}
	void OnTriggerEnter(Collider c) {
		if (!c.isTrigger && !done) {
			if(c.tag == "Untagged"){
				// done blocks a second spawn from another trigger in the same frame, because
				// Destroy only takes effect at frame end.
				done = true;
				Destroy(gameObject);

				GameObject a = Instantiate(SpawnWhat[Random.Range(0, SpawnWhat.Length)]  ,transform.position + offset ,transform.rotation) as GameObject;
				a.name = "Random";

				GameObject b = Instantiate(Party,transform.position + offset ,transform.rotation) as GameObject;
				b.transform.parent = Kami.Inst.thecamotron.ThisRoom.transform;
				Debug.Log ("Father Set to: "+Father.name);
				Father.SendMessage("AddMinion",a,SendMessageOptions.DontRequireReceiver);
				a.transform.parent = Father.transform.parent;
				Debug.Log ("My Parent: "+a.transform.parent.name);

			}
		}
	}
}
