/*
 * A collectible that reports the next orb count to OrbManager and destroys itself when a layer-9
 * object enters its 3D trigger.
 */
using UnityEngine;

public class Orb : MonoBehaviour
{
    public OrbManager orbManager;

    // Start is called before the first frame update
    void Start()
    {
        orbManager = orbManager.GetComponent<OrbManager>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 9)
        {
            // Passes the count plus one, and OrbManager does the increment itself.
            orbManager.ObtainedOrb(orbManager.orbsCollected + 1);
            Destroy(gameObject);
        }
    }
}
