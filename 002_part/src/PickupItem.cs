/*
 * Turns a world pickup into an inventory item. A touching player, or a BadGuy or GoodGuy whose
 * BadGuyMovement wants it, is sent ItemGet with a new hidden instance of RealItem, and the pickup
 * destroys itself; got stops a second grant before destruction takes effect. DontGet marks a
 * dropped pickup and triples its box, and the player's OnTriggerExit restores both. Update blinks
 * the renderer between norm and glow.
 */
using UnityEngine;


public class PickupItem : MonoBehaviour
{
	public GameObject RealItem;
	public AudioClip PickupSound;
	private Vector3 bcsize;
	private bool got;
	private bool dropped;
	private Material glow;
	private Material norm;
	private float shinet;
	private float t;
	public bool noblink;
	private bool shine;
	private bool flick;

	private void Awake()
	{
		bcsize = GetComponent<BoxCollider>().size;
	}

	private void Start()
	{
		if(renderer != null)
		{
			norm = renderer.material;
			glow = new Material(renderer.material);
			glow.shader = Shader.Find("Transparent/Cutout/VertexLit");
			glow.SetColor("_Emission",new Color(0.2f,0.2f,0.2f,1.0f));
			// A random start staggers the blink phase of pickups spawned together.
			shinet = Random.Range(-1.0f,4.0f);
		}
		else
		{
			noblink = true;
		}
	}

	private void Update()
	{
		if(noblink == false)
		{
			shinet += Time.deltaTime;
			// Each blink starts once shinet passes 2.5; for the next 0.25 s the material flips
			// each time shinet passes 0.05, then norm is restored.
			if(shine)
			{
				t += Time.deltaTime;
				if(t < 0.25)
				{
					if(shinet > 0.05)
					{
						shinet = 0.0f;
						flick = !flick;
						if(flick)
						{
							renderer.material = glow;
						}
						else
						{
							renderer.material = norm;
						}
					}
				}
				else
				{
					shine = false;
					renderer.material = norm;
				}
			}
			else if(shinet > 2.5)
			{
				t = 0.0f;
				shinet = 0.0f;
				shine = true;
			}
		}
	}

	private void OnTriggerStay(Collider c)
	{

		if(c.CompareTag("Player") && !got && !dropped)
		{
			got = true;
			GameObject newiteam = Instantiate(RealItem) as GameObject;
			// MoveStats goes to this pickup's own components with the new instance as argument,
			// before it is hidden and handed over.
			SendMessage("MoveStats",newiteam,SendMessageOptions.DontRequireReceiver);
			newiteam.SetActive(false);
			c.SendMessage("ItemGet",newiteam);
			AudioSource.PlayClipAtPoint(PickupSound,transform.position);
			Destroy(gameObject);
		}
		else if (c.CompareTag("BadGuy") || c.CompareTag("GoodGuy"))
		{
			BadGuyMovement N = c.GetComponent<BadGuyMovement>();
			if(N != null)
			{
				// dropped is not checked here, so a dropped pickup still goes to an NPC that likes
				// it.
				if(N.likesathing && !got)
				{
					if(name.Contains(N.thingilike) || N.getstuff)
					{
						got = true;
						GameObject newiteam = Instantiate(RealItem) as GameObject;
						SendMessage("MoveStats",newiteam,SendMessageOptions.DontRequireReceiver);
						newiteam.SetActive(false);
						c.SendMessage("ItemGet",newiteam);
						AudioSource.PlayClipAtPoint(PickupSound,transform.position);
						Destroy(gameObject);
						if(N.sleeponget)
						{
							N.phase = 7;
							c.SendMessage("SetAni","idle");
							N.Peace = true;
						}
					}
				}
			}
		}
	}

	public void DontGet()
	{
		dropped = true;
		GetComponent<BoxCollider>().size = bcsize * 3.0f;
	}

	private void OnTriggerExit(Collider c)
	{
		if(c.CompareTag("Player"))
		{
			dropped = false;
			GetComponent<BoxCollider>().size = bcsize;
		}
	}
}
