/*
 * Each frame copies Dummy's world position and rotation onto this object.
 */
using UnityEngine;

[System.Serializable] public class MainCameraFollowFPS : MonoBehaviour
{
	public Transform Dummy;
	public virtual void Update (){
		transform.position = Dummy.position;
		transform.rotation = Dummy.rotation;
	}
}
