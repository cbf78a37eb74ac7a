/*
 * Stretches a flame along its y axis forever while enabled, easing between random heights from 0.8
 * to 1.2 over Speed seconds per segment.
 */
using UnityEngine;
using System.Collections;
using Boo;

[System.Serializable]
public class Flame : MonoBehaviour {
	
	public float Speed = 0.1f;
	
	void OnEnable() { StartCoroutine(Flicker()); }

	IEnumerator Flicker() {
		
			// Overwritten inside the loop before first use.
			float A = 0.8f;
			float B = 1.2f;
			
			while(true){
				
				A = Random.Range(0.8f, 1.2f);
				B = Random.Range(0.8f, 1.2f);
							
				float StartTime = Time.time;
				float Interp = 0f;
			
				while(Interp < 1f){				
				
					Interp = Mathf.Clamp( (Time.time-StartTime) / Speed, 0, 1);
					
					transform.localScale = new Vector3( transform.localScale.x, Mathf.Lerp (A,B,Interp), transform.localScale.z);
					yield return 0;
				}
			yield return 0;
		}
	}
}
