/*
 * Waits until "Main Scene" can be loaded, then shows a prompt. Space loads it at once; otherwise
 * it loads after ten seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable] public class Loading : MonoBehaviour
{
	public bool Ready = false;
	public GUIText Text;
	
	public virtual IEnumerator Start (){
		while(!Application.CanStreamedLevelBeLoaded("Main Scene")) yield return null;
		Text.text = "Press \"Space\" to continue...";
		Ready = true;
		yield return new WaitForSeconds(10F);
		Application.LoadLevel("Main Scene");
	}

	public virtual void Update (){
		if(Ready) if(Input.GetKeyDown("space")) Application.LoadLevel("Main Scene");
	}
}
