/*
 * Places the Sleigh at one spawn point chosen uniformly, then destroys every spawn marker and this
 * spawner.
 */
using UnityEngine;

public class SleighSpawner : MonoBehaviour
{
    public Transform[] Spawns;
    public Transform Sleigh;
    public void  Start (){
        int r = Random.Range(0, Spawns.Length);
        Instantiate(Sleigh, Spawns[r].position, Spawns[r].rotation);
        foreach (Transform curSpawn in Spawns) {
            Destroy(curSpawn.gameObject);
        }
        Destroy(gameObject);
    }
}
