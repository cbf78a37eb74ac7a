/*
 * Simulates the player's body temperature and energy on a timer, draws a thermometer and an energy
 * bar, and plays a death sequence. Start schedules Check every DeltaTime seconds and WindModifier
 * every 30 seconds. Each Check casts rays to measure shelter from the wind and nearby insulation,
 * then adds fire warmth, air cooling and energy-funded warming, and applies the sum to
 * BodyTemperature. The Die coroutine starts when the temperature drops below 35 or when the body
 * falls faster than 9 units per second. OnGUI colours the bars from the DeltaTemperature and
 * DeltaEnergy values left by the last Check.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class PlayerTemperature : MonoBehaviour {
	/// <summary>
	/// Indices 0 to 2 weight Protection1 to Protection3 hits by closeness on the short rays. Index
	/// 3 applies to any Terrain hit, scaled by LieCoefficient instead of distance, so each ground
	/// hit adds -0.01 * 0.2 = -0.002.
	/// </summary>
	public float[] TemperatureCoefficients 		= new float[]{0.007f, 0.01f, 0.005f, -0.01f};
	/// <summary>
	/// Shelter strength of Protection1 to Protection3 along the 50-unit wind rays.
	/// </summary>
	public float[] WindCoefficients 	= new float[]{1f, 0.5f, 0.2f};
	public LayerMask        RayMask;
	
	public float Energy                       = 10;
	public Vector2 Wind;
	public Vector4 FinalWindImpact;
	
	public float BodyTemperature    		  = 37.0f;
	public float DeltaBodyTemperature     		  = 0;
	/// <summary>
	/// InvokeRepeating reads this only once in Start, so a later change rescales the per-tick
	/// amounts but not the schedule.
	/// </summary>
	public float DeltaTime         		  = 0.1f;
	/// <summary>
	/// Used in (1 - AirTemperature/40) * DeltaTime / 10. At 40 there is no cooling; at 0 the loss
	/// is 0.01 per tick.
	/// </summary>
	public float AirTemperature     		  = 40.0f;
	public float LieCoefficient     		  = 0.2f;
	
	public List<Transform> Fires               = new List<Transform>();
	
	public bool Dead = false;
	
	public float ClosestFireDist = 0f;
	
	public WorldControl WC;
	public Transform Compass;
	public Transform Compass2;
	
	public ParticleEmitter SnowParticles;
	public Vector2 W;
	
	public AudioClip JingleBells;
	
	public Transform UpperLid;
	public Transform LowerLid;
	
	public AudioSource WindSource;
	
	public Material UpperLidWhite;
	public Material LowerLidWhite;
	
	public string SurvivedFor;
	public GUIStyle SurvivedForGUI;
	
	public Texture2D ThermometerTexture;
	public Texture2D ThermometerRedTexture;
	public Texture2D ThermometerBlueTexture;
	public Texture2D ThermometerBarTexture;
	public Material ThermometerMat;
	public Material ThermometerBarMat;
	
	public Texture2D HungerBarTexture;
	public Texture2D HungerBarRedTexture;
	public Texture2D HungerBarYellowTexture;
	public Material HungerBarMat;
	
	/// <summary>
	/// Values at the end of the previous Check, so the bar deltas hold the change over one tick.
	/// </summary>
	float LastTemperature;
	float LastEnergy;
	
	float DeltaTemperature;
	float DeltaEnergy;
	
	/// <summary>
	/// 0 hides the HUD, 1 draws it small, 2 draws the thermometer large. The T key cycles through
	/// these.
	/// </summary>
	int ThermometerLarge = 1;
	
	public void Start () {
		InvokeRepeating("Check", 0f, DeltaTime);	
		InvokeRepeating("WindModifier", 0f, 30f);
		
		WC = (WorldControl)GetComponent(typeof(WorldControl));
	}
	
	public void Check () {
		if(!Dead){
		
			// Both deltas are rebuilt every tick from the warming adjustment and the change since
			// the last tick.
			DeltaTemperature = 0;
			DeltaEnergy = 0;
		
			var OverlayColor = DamageScreen.color;
			OverlayColor.a = 0;
			DamageScreen.color = OverlayColor;
			
			DeltaBodyTemperature = 0;
			
			OverlayColor = FreezeScreen.color;
			OverlayColor.a = 0;
			FreezeScreen.color = OverlayColor;
			
			// The freeze overlay shows at alpha 0.1 only below 35.9, because the lines above clear
			// it every tick.
			if(BodyTemperature < 35.9f){
				
				FreezeScreen.pixelInset = new Rect(-Screen.width/2, -Screen.height/2, Screen.width, Screen.height);
				OverlayColor = FreezeScreen.color;
				OverlayColor.a = 0.1f;
				FreezeScreen.color = OverlayColor;
			}
			
			// The damage overlay lasts one tick, since the next Check resets its alpha to 0.
			if(ShowDamage){
				Fade(0.25f);
				
				ShowDamage = false;
			}
			
			float TempWindImpact = 0;
			float NWindImpact = 0;
			float WWindImpact = 0;
			float SWindImpact = 0;
			RaycastHit[] hits;
			
			float WindImpact = 0;
			
			bool OneProtection = false;
			
			// Each 50-unit ray scores shelter by closeness, 1 - distance/50. For example, a
			// Protection2 hit at 10 units adds 0.5 * 0.8 = 0.4. Only one Protection1 hit counts
			// per direction. The forward ray feeds TempWindImpact, which shields when Wind.y is
			// not positive.
			hits = Physics.RaycastAll(transform.position, Vector3.forward, 50f, RayMask);
			
			foreach (RaycastHit hit in hits) {
				WindImpact = 1 - hit.distance/50;
				if(hit.collider.gameObject.tag == "Protection1" && OneProtection == false){
					TempWindImpact += WindCoefficients[0] * WindImpact;
					OneProtection = true;
				}
				else if(hit.collider.gameObject.tag == "Protection2")
					TempWindImpact += WindCoefficients[1] * WindImpact;
				else if(hit.collider.gameObject.tag == "Protection3")
					TempWindImpact += WindCoefficients[2] * WindImpact;	
			}
			
			// Reset so each direction can count its own Protection1.
			OneProtection = false;
			
			hits = Physics.RaycastAll(transform.position, -Vector3.forward, 50f, RayMask);
			
			foreach (RaycastHit hit in hits) {
				WindImpact = 1 - hit.distance/50;
				if(hit.collider.gameObject.tag == "Protection1" && OneProtection == false){
					NWindImpact += WindCoefficients[0] * WindImpact;
					OneProtection = true;
				}
				else if(hit.collider.gameObject.tag == "Protection2")
					NWindImpact += WindCoefficients[1] * WindImpact;
				else if(hit.collider.gameObject.tag == "Protection3")
					NWindImpact += WindCoefficients[2] * WindImpact;	
			}
			
			OneProtection = false;
			
			hits = Physics.RaycastAll(transform.position, -Vector3.right, 50f, RayMask);

			foreach (RaycastHit hit in hits) {
				WindImpact = 1 - hit.distance/50;
				if(hit.collider.gameObject.tag == "Protection1" && OneProtection == false){
					WWindImpact += WindCoefficients[0] * WindImpact;
					OneProtection = true;
				}
				else if(hit.collider.gameObject.tag == "Protection2")
					WWindImpact += WindCoefficients[1] * WindImpact;
				else if(hit.collider.gameObject.tag == "Protection3")
					WWindImpact += WindCoefficients[2] * WindImpact;	
			}
			
			OneProtection = false;
			
			hits = Physics.RaycastAll(transform.position, Vector3.right, 50f, RayMask);

			foreach (RaycastHit hit in hits) {
				WindImpact = 1 - hit.distance/50;
				if(hit.collider.gameObject.tag == "Protection1" && OneProtection == false){
					SWindImpact += WindCoefficients[0] * WindImpact;
					OneProtection = true;
				}
				else if(hit.collider.gameObject.tag == "Protection2")
					SWindImpact += WindCoefficients[1] * WindImpact;
				else if(hit.collider.gameObject.tag == "Protection3")
					SWindImpact += WindCoefficients[2] * WindImpact;	
			}
			
				// Clamped so shelter can at most cancel a full wind component of 1.
				TempWindImpact = Mathf.Clamp(TempWindImpact, 0, 1);
				NWindImpact = Mathf.Clamp(NWindImpact, 0, 1);
				WWindImpact = Mathf.Clamp(WWindImpact, 0, 1);
				SWindImpact = Mathf.Clamp(SWindImpact, 0, 1);
			
			float TempC = 0;
			
			// Short 1-unit rays in six directions score insulation as 1 - distance. The downward
			// ray records only its nearest hit.
			List<RaycastHit> hits2 = new List<RaycastHit>();
			hits2.AddRange(Physics.RaycastAll(transform.position, Vector3.forward, 1f, RayMask));
			hits2.AddRange(Physics.RaycastAll(transform.position, -Vector3.forward, 1f, RayMask));
			hits2.AddRange(Physics.RaycastAll(transform.position, Vector3.right, 1f, RayMask));
			hits2.AddRange(Physics.RaycastAll(transform.position, -Vector3.right, 1f, RayMask));
			hits2.AddRange(Physics.RaycastAll(transform.position, Vector3.up, 1f, RayMask));
			
			RaycastHit TempDown;
			if(Physics.Raycast(transform.position, -Vector3.up, out TempDown, 1f, RayMask))
				hits2.Add(TempDown);
			
			
			foreach (RaycastHit hit in hits2) {
				WindImpact = 1 - hit.distance;
				if(hit.collider.gameObject.tag == "Protection1")
					TempC += TemperatureCoefficients[0] * WindImpact;
				else if(hit.collider.gameObject.tag == "Protection2")
					TempC += TemperatureCoefficients[1] * WindImpact;
				else if(hit.collider.gameObject.tag == "Protection3")
					TempC += TemperatureCoefficients[2] * WindImpact;
				else if(hit.collider.gameObject.tag == "Terrain")
					TempC += TemperatureCoefficients[3] * LieCoefficient;
			}
			
			// Limits insulation to between -0.01 and +0.02 per tick once scaled by DeltaTime 0.1.
			TempC = Mathf.Clamp(TempC, -0.1f, 0.2f);
			
			
			DeltaBodyTemperature += TempC * DeltaTime;
			

			FinalWindImpact = Vector4.zero;
			
			
			// Each wind axis fills only one of two Vector4 slots, reduced by the shelter on the
			// facing side. For example, Wind (0.6, -0.8) with no shelter gives a magnitude of 1,
			// which cools by 1 * 0.1 / 30, about 0.0033 per tick.
			if(Wind.y > 0)
				FinalWindImpact.x = Mathf.Clamp((Wind.y - NWindImpact), 0, 1);
			else
				FinalWindImpact.y = Mathf.Clamp((-Wind.y - TempWindImpact), 0, 1);
			
			if(Wind.x > 0)
				FinalWindImpact.z = Mathf.Clamp((Wind.x - WWindImpact), 0, 1);
			else
				FinalWindImpact.w = Mathf.Clamp((-Wind.x - SWindImpact), 0, 1);
			
			DeltaBodyTemperature -= FinalWindImpact.magnitude * DeltaTime / 30f;
			
			// worldVelocity is a struct property, so each axis is read, modified and written back.
			Vector3 SnowVelocity = SnowParticles.worldVelocity;
			SnowVelocity.x = W.x * FinalWindImpact.magnitude * 4;
			SnowParticles.worldVelocity = SnowVelocity;
			SnowVelocity = SnowParticles.worldVelocity;
			SnowVelocity.z = W.y * FinalWindImpact.magnitude * 4;
			SnowParticles.worldVelocity = SnowVelocity;

			// Magnitude is at most about 1.41, so the volume stays between 0.3 and about 0.65.
			WindSource.volume = 0.3f + 1 * (FinalWindImpact.magnitude / 4);
			
			// Shivering: below 36 with energy to spare, the body warms 0.05 per tick (not scaled
			// by DeltaTime) at a cost of 0.05 energy. The two deltas are offset by the same 0.05,
			// so after the additions at the end of Check this exchange cancels out of the bar
			// colours.
			if(Energy >= 0.05f){
				
				if(BodyTemperature < 36f){
				
					DeltaBodyTemperature += 0.05f;
				
					Energy -= 0.05f;
				
					DeltaEnergy += 0.05f;
					
					DeltaTemperature -= 0.05f;
				}
			}
			
			DeltaBodyTemperature -= (1-(AirTemperature / 40)) * DeltaTime / 10;
			
			Transform ClosestFire = null;
			
			ClosestFireDist = 0;
			
			
			// Sentinel distance: a fire farther than this never becomes the closest.
			float Distance = 100000;
			foreach (Transform F in Fires) {
				// Destroyed or empty entries test false and are skipped.
				if(F){
					float D = Vector3.Distance(transform.position, F.position);
					// Only fires scaled below 0.98 burn, within 1.9 * scale. For example, with
					// scale 0.5 at D 0.475 the player loses 0.1 * 0.5 * 0.5 = 0.025 energy and the
					// overlay alpha is 0.25.
					if(F.localScale.x < 0.98f){
						if(D < 1.9f * F.localScale.x){
							
							print("Burn!");
							Energy -= DeltaTime * 0.5f * (1-D/(1.9f*F.localScale.x));
							Fade((1-D/(1.9f*F.localScale.x)) * 0.5f);
						}
					}
					// Warmth falls off linearly to 8 * scale. At scale 1 and D 4 the gain is 0.125
					// * 0.5 * 0.1 = 0.00625.
					if(D < 8 * F.localScale.x){
						DeltaBodyTemperature += 0.125f * (1-D/(8*F.localScale.x)) * DeltaTime;
					}
					if(D < Distance){
						ClosestFire = F;
						ClosestFireDist = D;
						Distance = D;
					}
				
				}
			}
			
			// Only the closest fire's audio stays enabled.
			if(ClosestFire){
				foreach (Transform F in Fires) {
					if(F == ClosestFire){
						if(ClosestFire.audio.enabled == false)
							ClosestFire.audio.enabled = true;
					}
					else if(F){
						F.audio.enabled = false;

					}
				}
			}
			
			BodyTemperature += DeltaBodyTemperature;
			
			// The clamp keeps the temperature between 0 and 37, so warming above 37 has no effect.
			BodyTemperature = Mathf.Clamp(BodyTemperature, 0, 37);
			
			// This may run on several paths, but Die checks Dead first, so later starts end at
			// once. Check also stops working once Dead is set.
			if(BodyTemperature < 35 )
				StartCoroutine(Die());
			
			// Adds the actual change to the shivering offset above.
			DeltaTemperature += BodyTemperature - LastTemperature;
			DeltaEnergy += Energy - LastEnergy;
			
			LastTemperature = BodyTemperature;
			LastEnergy = Energy;
		}
	}
	
	public void Update () {
		if(Input.GetKeyDown("t"))
			ThermometerLarge = (ThermometerLarge + 1)%3;
		
		// Restart is available only after death.
		if(Dead && Input.GetKeyDown("r"))
			Application.LoadLevel("Main Scene");
	}
	
	public void WindModifier () {
		// Each component is uniform in -1 to 1, so the wind has no fixed maximum length beyond
		// about 1.41.
		Wind.x = 1 - Random.value * 2;
		Wind.y = 1 - Random.value * 2;
		
		
		W = Wind.normalized;
		// The compass heading comes from acos of W.y: (0, 1) gives 180 and (0, -1) gives 360. A
		// negative x mirrors the result, so (-1, 0) gives 90 while (1, 0) gives 270.
		float angle = 180 + (Mathf.Acos(W.y) * 180 / Mathf.PI);
		
		if(W.x < 0)
			angle = 360 - angle;
		
		Vector3 CompassAngles = Compass.eulerAngles;
		CompassAngles.y = angle;
		Compass.eulerAngles = CompassAngles;
	}
	
	public IEnumerator Die () {
		if(!Dead){
			Dead = true;
			
			WindSource.volume = 0.25f;
			
			// Drops the hands to TargetMin. Rotation is then unfrozen and torque topples the body,
			// with high drag to damp it.
			Vector3 HandsPosition = GetComponent<NewCharacterController>().HFA.HandsTarget.localPosition;
			HandsPosition.z = GetComponent<NewCharacterController>().HFA.TargetMin;
			GetComponent<NewCharacterController>().HFA.HandsTarget.localPosition = HandsPosition;
			
			GetComponent<MouseLook>().sensitivityX = 0.5f;
			
			GetComponent<Rigidbody>().freezeRotation = false;
			GetComponent<Rigidbody>().AddTorque(100 * -transform.forward);
			
			GetComponent<Rigidbody>().drag = 10;
			
			GetComponent<NewCharacterController>().enabled = false;
			
			WorldControl WorldC = (WorldControl)GetComponent(typeof(WorldControl));
			
			// Cancels scheduled music on WorldControl so the one-shot clip plays alone.
			WorldC.CancelInvoke("PlayMusic");
			WorldC.MusicSource.Stop();
			
			WorldC.MusicSource.PlayOneShot(JingleBells);
			WorldC.MusicSource.volume = 1;
			
			// Two slow blinks. Each waits for the upper lid animation to finish, stops both lids
			// and pauses 1 second.
			for(int b = 0; b < 2; b++){
				
				WorldC.Blink();
				UpperLid.animation["Upper Eyelid"].speed = 0.2f;
				LowerLid.animation["Lower Eyelid"].speed = 0.2f;
				
				
				while(UpperLid.animation.isPlaying)
					yield return null;
				
				UpperLid.animation.Stop();
				LowerLid.animation.Stop();
				
				yield return new WaitForSeconds(1);
			}			

			// The final close uses white lid materials and is frozen once the animation time
			// reaches 0.3.
			UpperLid.renderer.material = UpperLidWhite;
			LowerLid.renderer.material = LowerLidWhite;
			
			WorldC.Blink();
			UpperLid.animation["Upper Eyelid"].speed = 0.05f;
			LowerLid.animation["Lower Eyelid"].speed = 0.05f;
			
			while(UpperLid.animation["Upper Eyelid"].time < 0.3f)
				yield return null;
			
			UpperLid.animation["Upper Eyelid"].speed = 0;
			LowerLid.animation["Lower Eyelid"].speed = 0;
			
			// Treats DayDurration as seconds per day after subtracting 200. For example, with
			// DayDurration 1440 and 3700 seconds, the result is 2 nights, 13 hours (61.67 % 24)
			// and 40 minutes (3700 % 60).
			float SurvivedSeconds = WC.Second - 200;
			int SurvivedMinutes = (int)((SurvivedSeconds / (WC.DayDurration / 24 / 60)) % 60);
			int SurvivedHours = (int)((SurvivedSeconds / (WC.DayDurration / 24)) % 24);
			int SurvivedDays = (int)(SurvivedSeconds / WC.DayDurration);

			
			// The text is revealed in growing stages, which OnGUI draws once Dead is set.
			yield return new WaitForSeconds(1.5f);
			SurvivedFor = "Survived " +SurvivedDays + " Nights, ";
			
			yield return new WaitForSeconds(2.5f);
			SurvivedFor = "Survived " +SurvivedDays + " Nights, " +SurvivedHours + " Hours, ";
			
			yield return new WaitForSeconds(1.5f);
			SurvivedFor = "Survived " +SurvivedDays + " Nights, " + SurvivedHours + " Hours, " + SurvivedMinutes + " Minutes ";
			
			yield return new WaitForSeconds(2.5f);
			SurvivedFor = "Survived " +SurvivedDays + " Nights, " + SurvivedHours + " Hours, " + SurvivedMinutes + " Minutes " + "\n" + WC.RDate +" December";
			
			yield return new WaitForSeconds(2.5f);
			SurvivedFor = "Survived " +SurvivedDays + " Nights, " + SurvivedHours + " Hours, " + SurvivedMinutes + " Minutes " + "\n" + WC.RDate +" December"  + "\n\n\n Press \"R\" to restart";
			
			
			// The scene reloads automatically after 20 seconds unless R has already restarted it.
			yield return new WaitForSeconds(20);	
			
			Application.LoadLevel("Main Scene");
		}
	}
	
	public void OnGUI () {
		if(!Dead){
			if(ThermometerLarge > 0){
				Rect ThermometerRect;

				if(ThermometerLarge == 2)
					ThermometerRect = new Rect(10, 0, Screen.width, Screen.height/2.52f);
				else
					ThermometerRect = new Rect(10, 0, Screen.width/5, Screen.height/15);

				// Red when the last tick did not cool, blue at -0.01 or lower, plain in between.
				if(DeltaTemperature >= 0)
					Graphics.DrawTexture(ThermometerRect, ThermometerRedTexture, ThermometerMat);
				else if(DeltaTemperature <= -0.01f)
					Graphics.DrawTexture(ThermometerRect, ThermometerBlueTexture, ThermometerMat);
				else
					Graphics.DrawTexture(ThermometerRect, ThermometerTexture, ThermometerMat);
				
				Graphics.DrawTexture(ThermometerRect, ThermometerBarTexture, ThermometerBarMat);
				
				// Lerp clamps t, so 37 gives a cutoff of 0.01, 36 gives 0.425, and 35 or below
				// gives 0.84.
				float ShaderFill = Mathf.Lerp(0.84f, 0.01f, Mathf.Abs( (BodyTemperature - 35.0f) / 2.0f));
					
				ThermometerBarMat.SetFloat("_Cutoff", ShaderFill);
				
				Rect EnergyRect = new Rect(20, 60, Screen.width/5, Screen.height/60);
				
				// Red when energy dropped more than 0.01 or the body cooled, yellow on any energy
				// gain.
				if(DeltaEnergy < -0.01f || DeltaTemperature <= -0.01f)
					Graphics.DrawTexture(EnergyRect, HungerBarRedTexture, HungerBarMat);
				else if(DeltaEnergy > 0)
					Graphics.DrawTexture(EnergyRect, HungerBarYellowTexture, HungerBarMat);
				else
					Graphics.DrawTexture(EnergyRect, HungerBarTexture, HungerBarMat);
				
				// An energy of 20 or more shows a cutoff of 0.01 and 0 shows 0.99. The default of
				// 10 sits at 0.5.
				float ShaderFill2 = Mathf.Lerp(0.99f, 0.01f, Mathf.Clamp((Energy / 20.0f), 0f, 1f));	
				
				HungerBarMat.SetFloat("_Cutoff", ShaderFill2);
			}
		}
		else{
			Rect SurvivedRect = new Rect(Screen.width * 0.1f, Screen.height * 0.2f, Screen.width, Screen.height);
			GUI.Label(SurvivedRect, SurvivedFor, SurvivedForGUI);
		}
	}
	
	public void FixedUpdate () {
		// Falling faster than 9 units per second downward kills the player.
		if(GetComponent<Rigidbody>().velocity.y < -9)
			StartCoroutine(Die());
	}
	
	public GUITexture DamageScreen;
	public GUITexture FreezeScreen;
	public bool ShowDamage;
	
	/// <summary>
	/// Sets the damage overlay alpha, which the next Check clears.
	/// </summary>
	public void Fade(float o){
		DamageScreen.pixelInset = new Rect(-Screen.width/2, -Screen.height/2, Screen.width, Screen.height);
		
		var OverlayColor = DamageScreen.color;
		OverlayColor.a = o;
		DamageScreen.color = OverlayColor;
	}
}
