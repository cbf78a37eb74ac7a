/*
 * Runs a matchstick-striking minigame: mouse height scrubs the strike animation, and a held-button
 * stroke through the screen's middle band lights, breaks or misses. Sulphur is the head's fuel,
 * worn by stroke movement and, once lit, by burning. Running out discards the stick through
 * GetAnotherMatchstick. While an unlit stick is held, NCC.MouseY is off so the mouse only strikes.
 * MatchstickLighter is on only while the flame burns.
 */
using UnityEngine;
using System.Collections;

[System.Serializable] public class LightMatchstick : MonoBehaviour
{
	public AnimationClip objectAnimation;
	public float delta;
	public bool Sliding;
	public float SlideStartTime;
	public float SlideStartValue;
	public float MinSlideTime = 0.1F;
	public float MaxSlideTime = 0.5F;
	public float Sulphur = 1.0F;
	public float AbsoluteDeltaValue;
	public float LastSlideValue;
	public int Matchsticks = 3;
	public bool Lit;
	public bool CanLight = true;
	public NewCharacterController NCC;
	public GameObject Flame;
	public ParticleEmitter SlideSparks;
	public ParticleEmitter LightSparks;
	public AudioClip LightMatchSound;
	public AudioClip SlideSound;
	public Lighter MatchstickLighter;
	public int MatchstickState;
	public GameObject MatchstickRB;
	public GameObject Matchstick;
	public bool GettingMatchstick;
	public GUIStyle MatchstickCounterStyle;
	public virtual void  OnEnable (){
		MatchstickLighter.enabled = false;
		animation.Play(objectAnimation.name);
		if(Matchsticks > 0) {
			NCC.MouseY.enabled = false;
			Matchstick.SetActive(true);
			if(Sulphur < 0) {
				Sulphur = Random.Range(0.4F, 1.0F);
				MatchstickState = 0;
			}
		}
		Sliding = false;
	}
	
	public virtual void  OnDisable (){
		MatchstickLighter.enabled = false;
		if(Lit) Sulphur = Random.Range(0.4F, 1.0F);
		Lit = false;
		Flame.SetActive(false);
		CanLight = true;
		if(Matchsticks <= 0) {
			Matchstick.SetActive(false);
			MatchstickState = 0;
		}
		Sliding = false;
	}

	public virtual void  Update (){
		// Mouse height maps to 0–1.8, which also sets the clip time; mouse at 60% height gives
		// 1.08.
		delta = Mathf.Clamp(Input.mousePosition.y/Screen.height*1.8F, 0, 1.8F);
		SlideSparks.emit = false;
		if(!(Lit)) {
			animation[objectAnimation.name].time = delta;
			// The else below pairs with the Sulphur test: sticks remain but the head is spent, and
			// clearing CanLight makes it fire once.
			if(Matchsticks > 0 && CanLight) if(!(Sulphur <= 0)) {
				// Strokes count only while held with delta strictly between 0.8 and 1.2; leaving
				// that band ends the stroke like a release.
				if(Input.GetMouseButton(0) && !(delta <= 0.8F) && !(delta >= 1.2F)) {
					if(!(Sliding)) {
						SlideStartTime = Time.time;
						SlideStartValue = delta;
						Sliding = true;
						AbsoluteDeltaValue = 0;
						LastSlideValue = delta;
					}
					// Every frame of movement wears the head, so long or wavering strokes can use
					// it up before lighting.
					float dv = Mathf.Abs(delta-LastSlideValue);
					Sulphur -= dv;
					if(!(dv <= 0.01)) {
						SlideSparks.emit = true;
						audio.PlayOneShot(SlideSound, 0.1F);
					}
					LastSlideValue = delta;
				} else if(Sliding) {
					Sliding = false;
					float l = Time.time-SlideStartTime;
					float p = Mathf.Abs(delta-SlideStartValue);
					// A stroke from 0.85 to 1.19 in 0.3 s gives p 0.34 and l 0.3, which lights.
					if(!(p <= 0.3F) && !(l <= MinSlideTime) && !(l >= MaxSlideTime)) {
						print("Lit the match!");
						Matchsticks--;
 						Lit = true;
						NCC.MouseY.enabled = true;
						CanLight = false;
						Flame.SetActive(true);
						LightSparks.Emit();
						audio.PlayOneShot(LightMatchSound, 0.25F);
						MatchstickLighter.enabled = true;
					} else if(!(l >= MinSlideTime)) {
						print("Too fast! Broken");
						MatchstickState = 1;
 						Matchsticks--;
						CanLight = false;
						StartCoroutine(GetAnotherMatchstick());
						audio.PlayOneShot(SlideSound, 1.0F);
					} else {
						print("Nope " + p + "   " + l);
						SlideStartTime = Time.time;
						SlideStartValue = Time.time;
						audio.PlayOneShot(SlideSound, 0.5F);
					}
				}
			} else {
				print("Broken!");
				MatchstickState = 2;
				Matchsticks--;
				CanLight = false;
				StartCoroutine(GetAnotherMatchstick());
				audio.PlayOneShot(SlideSound, 1.0F);
			}
		} else {
			// At 0.05 per second, 0.5 sulphur burns for ten seconds.
			Sulphur -= 0.05F*Time.deltaTime;
			if(Sulphur <= 0) {
				Lit = false;
				Flame.SetActive(false);
				animation.Play(objectAnimation.name);
				StartCoroutine(GetAnotherMatchstick());
			}
		}
	}
	
	/// <summary>
	/// Drops a physics copy at the held stick's pose and hides the held one. After 1.5 s it clears
	/// the hint and offers a fresh stick if any remain.
	/// </summary>
	public virtual IEnumerator GetAnotherMatchstick (){
		GettingMatchstick = true;
		Matchstick.SetActive(false);
		MatchstickLighter.enabled = false;
		Instantiate(MatchstickRB, Matchstick.transform.position, Matchstick.transform.rotation);
		yield return new WaitForSeconds(1.5F);
		MatchstickState = 0;
		if(Matchsticks > 0) {
			Matchstick.SetActive(true);
			Sulphur = Random.Range(0.4F, 1);
			CanLight = true;
			NCC.MouseY.enabled = false;
		}
		else NCC.MouseY.enabled = true;
		GettingMatchstick = false;
	}

	public virtual void  OnGUI (){
		GUI.Label(new Rect(Screen.width-80, Screen.height-80, 150, 150), Matchsticks.ToString(), MatchstickCounterStyle);
		if(MatchstickState == 1) GUI.Label(new Rect(Screen.width/10, Screen.height/2.2F, 150, 150), "I broke it... Maybe I should slide slower...", MatchstickCounterStyle);
		else if(MatchstickState == 2) GUI.Label(new Rect(Screen.width/10, Screen.height/2.2F, 150, 150), "It's burnt... Maybe I should slide a little faster...", MatchstickCounterStyle);
	}
}
