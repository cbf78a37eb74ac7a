/*
 * Removes the object one time in ten. Otherwise it adds its transform to each Chunk's Search list
 * on MainOptimizer, then drops this component.
 */
using UnityEngine;

[System.Serializable] public class MatchstickDespawnerChance : MonoBehaviour
{
	public virtual void Start (){
		if(Random.value < 0.1F) Destroy(gameObject);
		else {
			MainChunk MC = (MainChunk)GameObject.Find("MainOptimizer").GetComponent(typeof(MainChunk));
			foreach(Chunk Optimizer in MC.Optimizers) Optimizer.Search.Add(transform);
			Destroy(this);
		}
	}
}
