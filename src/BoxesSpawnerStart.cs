/*
 * Spawns a short random stack of box prefabs at this marker when the scene starts, then removes
 * the marker. One prefab is placed with 80% odds, and rarer rolls stack a second and third one
 * unit higher each. Every spawned transform is appended to the Search list of each Chunk held by
 * the MainChunk on the object named "MainOptimizer", so that object must exist before Start runs.
 */
using UnityEngine;

public class BoxesSpawnerStart : MonoBehaviour
{
    public GameObject[] GOs;
    public Transform GO;

    public void  Start (){
        // Random.value above 0.2 gives an 80% chance of any spawn; otherwise only the marker is
        // destroyed.
        if (Random.value > 0.2f)
        {
            GameObject go = null;
            MainChunk MC = (MainChunk)GameObject.Find("MainOptimizer").GetComponent(typeof(MainChunk));
            // One roll picks both the prefab and the tilt: (0,0.4] gives GOs[0] (40%), (0.4,0.7]
            // GOs[1] (30%), (0.7,0.9] GOs[2] (20%), and the rest, including exactly 0, GOs[3].
            float Temp = Random.value;
            Quaternion rot = new Quaternion(Temp, Temp, Temp, 1);
            if (Temp > 0f && Temp <= 0.4f)
                go = (GameObject)Instantiate(GOs[0], transform.position, transform.rotation);
            else if (Temp > 0.4f && Temp <= 0.7f)
                go = (GameObject)Instantiate(GOs[1], transform.position, rot);
            else if (Temp > 0.7f && Temp <= 0.9f)
                go = (GameObject)Instantiate(GOs[2], transform.position, rot);
            else
                go = (GameObject)Instantiate(GOs[3], transform.position, rot);
            foreach (Chunk curChunk in MC.Optimizers) {
                curChunk.Search.Add(go.transform);
            }

            // A second box is only possible when the first roll was below 0.2, which always means
            // GOs[0] was picked. Example: roll 0.15 gives GOs[0] at the marker, then a fresh roll,
            // say 0.03, stacks a box at +1.
            if (Temp < 0.2f)
            {
                Temp = Random.value;
                if (Temp > 0f && Temp <= 0.4f)
                    go = (GameObject)Instantiate(GOs[0], transform.position + new Vector3(0, 1, 0), rot);
                else if (Temp > 0.4f && Temp <= 0.7f)
                    go = (GameObject)Instantiate(GOs[1], transform.position + new Vector3(0, 1, 0), rot);
                else if (Temp > 0.7f && Temp <= 0.9f)
                    go = (GameObject)Instantiate(GOs[2], transform.position + new Vector3(0, 1, 0), transform.rotation);
                else
                    go = (GameObject)Instantiate(GOs[3], transform.position + new Vector3(0, 1, 0), transform.rotation);
                foreach (Chunk curChunk in MC.Optimizers) {
                    curChunk.Search.Add(go.transform);
                }
            }
            // Temp now holds the second roll, so a third box at +2 needs the first roll below 0.2
            // and the second below 0.05, about 0.8% overall. rot still comes from the first roll.
            if (Temp < 0.05f)
            {
                Temp = Random.value;
                if (Temp > 0f && Temp <= 0.4f)
                    go = (GameObject)Instantiate(GOs[0], transform.position + new Vector3(0, 2, 0), rot);
                else if (Temp > 0.4f && Temp <= 0.7f)
                    go = (GameObject)Instantiate(GOs[1], transform.position + new Vector3(0, 2, 0), rot);
                else if (Temp > 0.7f && Temp <= 0.9f)
                    go = (GameObject)Instantiate(GOs[2], transform.position + new Vector3(0, 2, 0), rot);
                else
                    go = (GameObject)Instantiate(GOs[3], transform.position + new Vector3(0, 2, 0), rot);
                foreach (Chunk curChunk in MC.Optimizers) {
                    curChunk.Search.Add(go.transform);
                }
            }
        }
        // Runs whether or not anything spawned, so the marker never outlives Start.
        Destroy(gameObject);
    }
}
