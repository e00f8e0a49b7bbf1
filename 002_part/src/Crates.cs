using U = UnityEngine;
using System.Collections;

public class Crates : U.MonoBehaviour
{
    public bool BOUY;
    public U.GameObject Item;
    public U.GameObject party;
    public U.GameObject apples;
    public U.GameObject beer;
    public U.GameObject coins;
    public U.GameObject dmgparty;
    public bool NoStuff;
    public int hp = 3;

    void Start()
    {
    }

    void Hurt(int amt)
    {
        StartCoroutine(Hit(amt));
    }

    /// <summary>
    /// The effect appears at once, but health drops 0.1 seconds later, and each hit runs in its own
    /// coroutine.
    /// </summary>
    IEnumerator Hit(int amount)
    {
        if (dmgparty != null)
        {
            U.GameObject p = U.Object.Instantiate(dmgparty, transform.position, transform.rotation) as U.GameObject;
            p.transform.parent = gameObject.transform.parent;
        }

        yield return new U.WaitForSeconds(0.1f);

        hp -= amount;
        U.Debug.Log("Crate hit for: " + amount);
        if (hp <= 0)
        {
            // Destroy takes effect at the end of the frame, so transform and parent are still
            // usable below.
            U.Object.Destroy(gameObject);
            U.GameObject p = U.Object.Instantiate(party, transform.position, transform.rotation) as U.GameObject;
            p.transform.parent = gameObject.transform.parent;
            U.GameObject g = null;
            if (BOUY)
            {
                U.GameObject[] lits = U.GameObject.FindGameObjectsWithTag("light");
                foreach (U.GameObject l in lits)
                {
                    if (U.Vector3.Distance(l.transform.position,transform.position) < 300)
                    {
                        l.SendMessage("boop");
                    }
                }
            }

            if (Item == null)
            {
                // Integer Range excludes the max, so r is 1 to 199: beer for 196 to 199, apples
                // for 141 to 195, coins for 91 to 140. The other 90 values give a general spawn,
                // or nothing when NoStuff is set.
                int r = U.Random.Range(1, 200);         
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
                U.GameObject s = U.Object.Instantiate(g, transform.position, transform.rotation) as U.GameObject;
                s.name = "Tiny " + s.name;
                s.transform.parent = gameObject.transform.parent;
                U.Vector3 ss = s.transform.localScale;
                // Each axis shrinks to 80 percent, so a scale of 1 becomes 0.8.
                ss.x -= ss.x * 0.2f;
                ss.y -= ss.y * 0.2f;
                ss.z -= ss.z * 0.2f;
                s.transform.localScale = ss;
                U.CapsuleCollider cc = s.GetComponent<U.CapsuleCollider>();
                if (cc != null)
                {
                    // This lowers the item by its capsule center at the new scale. A center y of
                    // 0.5 at scale 0.8 moves it down 0.4.
                    U.Vector3 p1 = s.transform.position;
                    float y = p1.y;
                    float center_y = cc.center.y;
                    U.Vector3 localScale = s.transform.localScale;
                    p1.y = y - center_y * localScale.y;
                    s.transform.position = p1;
                }
            }
        }

    }
}
