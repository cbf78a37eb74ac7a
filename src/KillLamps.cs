/*
 * When the saved StreetLights setting exists and is 0, destroys every object named "Point light"
 * in this hierarchy, including itself.
 */
using UnityEngine;

[System.Serializable] public class KillLamps : MonoBehaviour
{
	public virtual void Start (){
		if(PlayerPrefs.HasKey("StreetLights") && (PlayerPrefs.GetInt("StreetLights") == 0)) {
			Component[] transforms = transform.GetComponentsInChildren(typeof(Transform));
			GameObject g = null;
			foreach(Component ATransform in transforms) {
				g = ATransform.gameObject;
				if(g.name == "Point light") Destroy(g);
			}
		}
		// Runs in both cases, so the component only ever acts once.
		Destroy(this);
	}
}
