/*
 * Turns off collisions between layers 9/13, 13/13, 13/12 and 13/10, then each physics step follows
 * FPS and counts trigger overlaps.
 */
using UnityEngine;

[System.Serializable] public class LayCheck : MonoBehaviour
{
	public Transform FPS;

	public int Collisions;

	public virtual void Start () {
		Physics.IgnoreLayerCollision(9, 13);
		Physics.IgnoreLayerCollision(13,13);
		Physics.IgnoreLayerCollision(13,12);
		Physics.IgnoreLayerCollision(13,10);
	}

	public virtual void FixedUpdate () {
		transform.position = FPS.position;
		Quaternion rotation = transform.rotation;
		rotation.y = FPS.rotation.y;
		transform.rotation = rotation;
		// Unity runs FixedUpdate before that step's OnTriggerStay calls, so between steps
		// Collisions holds that step's overlap count.
		Collisions = 0;
	}
	
	public virtual void OnTriggerStay (  Collider c  ){
		Collisions++;
		print(c.gameObject.name);
	}
}
