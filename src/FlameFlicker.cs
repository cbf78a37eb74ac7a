/*
 * Flickers a light forever while enabled, easing its intensity between random values from 0.8 to 1
 * over Speed seconds (0.2 by default) per segment.
 */
using UnityEngine;
using System.Collections;
using Boo;

[System.Serializable]
public class FlameFlicker : MonoBehaviour {
	
	public float Speed = 0.2f;
	
	void OnEnable() { StartCoroutine(Flicker()); }

	IEnumerator Flicker() {
		
			float A = 0.8f;
			float B = 1.2f;
			
			while(true){
				
				A = Random.Range(0.8f, 1f);
				B = Random.Range(0.8f, 1f);
							
				float StartTime = Time.time;
				float Interp = 0f;
			
				while(Interp < 1f){				
				
					Interp = Mathf.Clamp( (Time.time-StartTime) / Speed, 0, 1);
					light.intensity = Mathf.Lerp (A,B,Interp);
					yield return 0;
				}
			yield return 0;
		}
	}
}
