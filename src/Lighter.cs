/*
 * While enabled, turns on the Burn component of any object it collides with.
 */
using UnityEngine;

[System.Serializable] public class Lighter : MonoBehaviour
{
	public virtual void  OnCollisionEnter ( Collision c  ){
		if(enabled) if(c.gameObject.transform.GetComponent(typeof(Burn))) ((Burn)c.collider.transform.GetComponent(typeof(Burn))).enabled = true;
	}
}
