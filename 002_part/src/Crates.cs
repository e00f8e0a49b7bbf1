/*
 * Runs a breakable crate. Each Hurt call starts a Hit coroutine that shows an optional hit effect,
 * waits 0.1 seconds, then subtracts the damage. At zero hp or below, the crate is destroyed, plays
 * its break effect, optionally pings nearby lights, and drops its Item or a random pick, shrunk
 * beside it.
 */
using UnityEngine;
using System.Collections;

public class Crates : MonoBehaviour
{
    public bool BOUY;
    public GameObject Item;
    public GameObject party;
    public GameObject apples;
    public GameObject beer;
    public GameObject coins;
    public GameObject dmgparty;
    public bool NoStuff;
    /// <summary>
    /// With the default of 3, three hits of 1 damage break the crate.
    /// </summary>
    public int hp = 3;

    void Start()
    {
    }

    void Hurt(int amt)
    {
        StartCoroutine(Hit(amt));
    }

    IEnumerator Hit(int amount)
    {
        if (dmgparty != null)
        {
            GameObject p = Instantiate(dmgparty, transform.position, transform.rotation) as GameObject;
            p.transform.parent = gameObject.transform.parent;
        }

        yield return new WaitForSeconds(0.1f);

        hp -= amount;
        Debug.Log("Crate hit for: " + amount);
        if (hp <= 0)
        {
            // Destroy takes effect only after the current frame, so this object's transform can
            // still be read below.
            Destroy(gameObject);
            GameObject p = Instantiate(party, transform.position, transform.rotation) as GameObject;
            p.transform.parent = gameObject.transform.parent;
            GameObject g = null;
            if (BOUY)
            {
                GameObject[] lits = GameObject.FindGameObjectsWithTag("light");
                foreach (GameObject l in lits)
                {
                    if (Vector3.Distance(l.transform.position,transform.position) < 300)
                    {
                        l.SendMessage("boop");
                    }
                }
            }

            if (Item == null)
            {
                // Integer Range excludes its maximum, so r runs from 1 to 199: 196 to 199 drops
                // beer, 141 to 195 apples, 91 to 140 coins, and 1 to 90 asks Kami for a spawn
                // unless NoStuff is set.
                int r = Random.Range(1, 200);         
                if (r > 195)
                {
                    g = beer;
                }
                else if (r > 140)
                {
                    g = apples;
                }
                else if (r > 90)
                {
                    g = coins;
                }
                else
                if (!NoStuff)
                {
                    g = Kami.Inst.GetSpawn();
                }
            }
            else {
                g = Item;
            }


             if (g != null)
            {
                GameObject s = Instantiate(g, transform.position, transform.rotation) as GameObject;
                s.name = "Tiny " + s.name;
                s.transform.parent = gameObject.transform.parent;
                Vector3 ss = s.transform.localScale;
                // Each axis loses 20 percent, so a scale of 1 becomes 0.8.
                ss.x -= ss.x * 0.2f;
                ss.y -= ss.y * 0.2f;
                ss.z -= ss.z * 0.2f;
                s.transform.localScale = ss;
                CapsuleCollider cc = s.GetComponent<CapsuleCollider>();
                if (cc != null)
                {
                    Vector3 p1 = s.transform.position;
                    // Lowers the drop by the collider's center height at its reduced scale.
                    p1.y -= cc.center.y * s.transform.localScale.y;
                    s.transform.position = p1;
                }
            }
        }

    }
}
