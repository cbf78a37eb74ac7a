/*
 * Its Update is empty, so the component itself does no work.
 */
using UnityEngine;

[System.Serializable] public class StartButton : MonoBehaviour
{
	public virtual void Update (){
	}
}
