/*
 * A thrown spawner: Start gives it a random sideways impulse. After 5 seconds, or on touching an
 * untagged solid collider, it removes itself and creates SpawnWhat and a Party effect at its
 * position plus offset. It then reports the spawn to Father through AddMinion and parents the
 * spawn beside Father.
 */
using UnityEngine;

public class ShootDownMake : MonoBehaviour {
	float t;
	bool done;
	public Vector3 offset;
	public GameObject SpawnWhat;
	public GameObject Father;
	public GameObject Party;
	public int MaxSpawn;
	
	// Use this for initialization
	void Start () {
		// The int overload of Random.Range excludes the max, so each sideways component is a whole
		// number from -5 to 4.
		rigidbody.AddForce(Random.Range(-5,5),1,Random.Range(-5,5),ForceMode.Impulse);
		// A SetFather message sent right after Instantiate arrives before Start, so only an unset
		// Father falls back to this object.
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
			GameObject a = Instantiate(SpawnWhat,transform.position + offset ,transform.rotation) as GameObject;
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
				done = true;
				Destroy(gameObject);

				GameObject a = Instantiate(SpawnWhat,transform.position + offset ,transform.rotation) as GameObject;

				GameObject b = Instantiate(Party,transform.position + offset ,transform.rotation) as GameObject;
				b.transform.parent = Kami.Inst.thecamotron.ThisRoom.transform;
				Debug.Log ("Father Set to: "+Father.name);
				Father.SendMessage("AddMinion",a,SendMessageOptions.DontRequireReceiver);
				a.transform.parent = Father.transform.parent;

			}
		}
	}
}
