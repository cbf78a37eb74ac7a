/*
 * Places the object at a randomly picked spawn point once, then removes this component.
 */
using UnityEngine;

public class RandomSpawn : MonoBehaviour {

	public Transform[] Spawns;
 
   public void Awake(){
     if (Random.value < 0.5f) transform.position = Spawns[0].position;
     else transform.position = Spawns[Random.Range(1, Spawns.Length)].position;
     Destroy(this); 
	}
}
