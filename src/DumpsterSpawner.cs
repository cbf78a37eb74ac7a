/*
 * Spawns one of four dumpster prefabs at this marker with 90% odds, then always removes the
 * marker.
 */
using UnityEngine;

public class DumpsterSpawner : MonoBehaviour
{
    public GameObject[] GOs;
    public void  Start (){
        if (Random.value > 0.1f)
        {
            float Temp = Random.value;
            // Equal quarters of the roll pick GOs[0]–GOs[3]; a roll of exactly 0 falls through to
            // GOs[3].
            if (Temp > 0f && Temp <= 0.25f)
                Instantiate(GOs[0], transform.position, transform.rotation);
            else if (Temp > 0.25f && Temp <= 0.5f)
                Instantiate(GOs[1], transform.position, transform.rotation);
            else if (Temp > 0.5f && Temp <= 0.75f)
                Instantiate(GOs[2], transform.position, transform.rotation);
            else
                Instantiate(GOs[3], transform.position, transform.rotation);
        }
        Destroy(gameObject);
    }
}
