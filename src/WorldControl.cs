/*
 * Runs a day/night clock and a night-time reaper threat around this object. Update advances
 * Second, turns the sun and sets light and fog each frame. Updates, repeated every 0.1 s, derives
 * Day, Hour, RDate and air temperature from Second, passes the temperature to PlayerTemp and
 * requests achievements through GJAPM. At night away from fire, or on a rare low-temperature roll,
 * the reaper is placed near the player. Once it lies inside DeathCamera's frustum, Cooldown
 * punishes the player and sets Coolingdown, which blocks further deaths for about two minutes. The
 * same class also handles help text, the quality menu, cursor, fullscreen and the Escape key.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class WorldControl : MonoBehaviour
{
	public Light Sun;

	public bool Night;

	public Color FogDay;

	public Color FogNight;

	public float DayDurration;

	public Transform SunTR;

	public float Second;

	public float StartTime;

	public float TimeSpeed;

	public int Day;

	public int Hour;

	public int RDate;

	public PlayerTemperature PlayerTemp;

	public float[] AirTemperatures;

	public float[] NonRandomAirTemperatures;

	public float AirTemperature;

	public float RandomTemperatureRaport;

	public Material[] OutlineAdjustMats;

	public Transform GrimRipper;

	public MeshRenderer GrimRipperRend;

	public float DeathTimer;

	public bool DeathOn;

	public AudioSource DeathSound;

	public AudioSource Heartbeats;

	public Camera DeathCamera;

	public AudioSource MusicSource;

	public AudioClip[] Musics;

	public float[] MusicVolume;

	public bool FrostDeath;

	public bool GR;

	public GameJoltAPIManager GJAPM;

	public NewCharacterController NCC;

	public int RequestNumber;

	public bool Coolingdown;

	public Animation UpperLidAnim;

	public Animation LowerLidAnim;

	public bool Help;

	public string HelpText;

	public GUIStyle HelpGUI;

	public bool ChangeQuality;

	/// <summary>
	/// One game day lasts 600 units of Second, and at TimeSpeed 1 these are real seconds.
	/// </summary>
	public WorldControl()
	{
		DayDurration = 600f;
		TimeSpeed = 1f;
		RandomTemperatureRaport = 1f;
	}

	public virtual void Start()
	{
		// Derives the start time from the sun's angle plus a quarter day, so an angle of 0 gives
		// 150 of 600, which is hour 6.
		Second = SunTR.localEulerAngles.x / 360f * DayDurration + 0.25f * DayDurration;
		AirTemperatures = new float[24];
		NonRandomAirTemperatures = new float[24];
		for (int a = 0; a < 24; a++)
		{
			// Each entry is a half-day slot, indexed as Day*2+Hour/12. The base falls from 40 at
			// a=0 to 0 at a=20. Even slots subtract 10 to 30 and odd slots add -10 to 4, then the
			// result is clamped to 0..40. For example, a=10 has a base of 20 and ends between 0
			// and 10.
			AirTemperatures[a] = Mathf.Clamp(40f - a / 20f * 40f - ((a + 1) % 2) * UnityEngine.Random.Range(10f, 30f) + (a % 2) * UnityEngine.Random.Range(-10f, 4f), 0f, 40f);
			// Holds the same curve without noise and serves as the divisor for
			// RandomTemperatureRaport.
			NonRandomAirTemperatures[a] = Mathf.Clamp(40f - a / 20f * 40f, 0f, 40f);
		}
		InvokeRepeating("Updates", 0f, 0.1f);
		InvokeRepeating("Blink", 10f, 10f);
		InvokeRepeating("PlayMusic", 30f, 30f);
		HelpText = "Left mouse - Grab \n Right mouse or \"F\" (Hold) - Eat (While holding the food in your hands) \n Left Ctrl - Crouch (You'll need to crouch in order to be able to grab small objects) \n Left Shift - Run \n Q,E - Move the hands to and away from your body \n C - Lay down \n T - Enable/Disable/Enlarge Thermometer \n 1,2 - Matchbox \n E - Examine (What you're holding in your hands) \n\n F2 - Change Quality Menu \n P - Toggle Full Screen \n\n Esc - Quit to Main Menu \n\n\n Survive at least 1 night and keep your temperature above 35 degrees Celsius!";
		Screen.showCursor = false;
		Screen.lockCursor = true;
		GR = true;
		// When the key is missing, GR stays true and the reaper is enabled.
		if (PlayerPrefs.HasKey("Grim Reaper"))
		{
			if (PlayerPrefs.GetInt("Grim Reaper") == 0)
			{
				GR = false;
			}
			else
			{
				GR = true;
			}
		}
		GJAPM = (GameJoltAPIManager)GameObject.Find("_GameJoltAPIManager").GetComponent(typeof(GameJoltAPIManager));
	}

	public virtual void Update()
	{
		Second += Time.deltaTime * TimeSpeed;
		// A reaper at the -100000 sentinel counts as hidden. Any other position seen by
		// DeathCamera starts Cooldown.
		if (GR && GrimRipper.position != new Vector3(-100000f, -100000f, -100000f) && !Coolingdown && IsRenderedFrom(GrimRipperRend, DeathCamera))
		{
			StartCoroutine_Auto(Cooldown());
		}
		if (GR && FrostDeath)
		{
			GrimRipper.LookAt(transform);
			if (IsRenderedFrom(GrimRipperRend, DeathCamera))
			{
				StartCoroutine_Auto(Cooldown());
			}
		}
		// Turns the sun 360/DayDurration degrees per second, so it makes one full turn per game
		// day.
		SunTR.Rotate(Vector3.right * Time.deltaTime * (360f / DayDurration) * TimeSpeed);
		// Angles above 180 give 0. Otherwise PingPong peaks at 90 degrees, so both 45 and 135 give
		// 0.5.
		float daylight = ((SunTR.localEulerAngles.x > 180f) ? 0f : (Mathf.PingPong(SunTR.localEulerAngles.x, 90f) / 90f));
		Sun.intensity = Mathf.Clamp(daylight * RandomTemperatureRaport, 0f, 0.4f);
		// The fog reaches the full day colour once daylight*2*ratio is at least 1.
		RenderSettings.fogColor = Color.Lerp(FogNight, FogDay, Mathf.Clamp(daylight * 2f * RandomTemperatureRaport, 0f, 1f));
		// Because RDate is Day+22, this loads the Win scene at hour 8 of Day 3.
		if (RDate == 25 && Hour == 8)
		{
			UnityScript.Lang.UnityRuntimeServices.Invoke(GJAPM, "GetDayWinAchievement", new object[0], typeof(MonoBehaviour));
			Application.LoadLevel("Win");
		}
		if (GR && !Coolingdown)
		{
			// Night means hours before 5 or from 18 on. The threat starts when no fire lies within
			// 20 units.
			if ((PlayerTemp.Fires.Count == 0 || !(PlayerTemp.ClosestFireDist <= 20f)) && !DeathOn && (Hour < 5 || Hour >= 18))
			{
				DeathOn = true;
				DeathTimer = 0f;
			}
			else if (DeathOn && ((PlayerTemp.Fires.Count > 0 && PlayerTemp.ClosestFireDist <= 20f) || (Hour >= 5 && Hour < 18)))
			{
				// Either a nearby fire or daylight cancels the threat and parks the reaper at the
				// sentinel.
				DeathOn = false;
				GrimRipper.position = new Vector3(-100000f, -100000f, -100000f);
			}
			if (DeathOn)
			{
				DeathTimer += Time.deltaTime;
				GrimRipper.LookAt(transform);
				// Every 4 seconds the reaper moves 2.5 units behind the player. If the backward
				// ray hits something within 2.5 units, it stands at that hit distance instead.
				if (!(DeathTimer <= 4f))
				{
					RaycastHit raycastHit;
					bool hitBehind = Physics.Raycast(transform.position, -transform.forward, out raycastHit, 8f);
					if (!hitBehind || (hitBehind && !(raycastHit.distance <= 2.5f)))
					{
						GrimRipper.position = transform.position - transform.forward * 2.5f;
					}
					else if (!(raycastHit.distance > 2.5f))
					{
						GrimRipper.position = transform.position - transform.forward * raycastHit.distance;
					}
					DeathTimer = 0f;
				}
			}
		}
		if (!PlayerTemp.Dead)
		{
			// A body temperature below 35.5 gives a 0.0001 chance per frame of a frost death.
			// Coolingdown is set here before DeathBlink runs.
			if (!(PlayerTemp.BodyTemperature >= 35.5f) && !Coolingdown && GR && !FrostDeath && !(UnityEngine.Random.value >= 0.0001f))
			{
				FrostDeath = true;
				Coolingdown = true;
				UpperLidAnim.Play();
				LowerLidAnim.Play();
				print("Temperature Death Blink");
				StartCoroutine_Auto(DeathBlink());
			}
		}
		// Help shows only while F1 is held. The ShowF1 flag hides the "Press F1" prompt for good.
		Help = false;
		if (Input.GetKey("f1"))
		{
			Help = true;
			PlayerPrefs.SetInt("ShowF1", 1);
		}
		if (Input.GetKeyDown("f2"))
		{
			ChangeQuality = !ChangeQuality;
			Screen.lockCursor = false;
			Screen.showCursor = true;
		}
		if (!ChangeQuality)
		{
			// A non-zero HandsState frees the cursor but keeps it hidden.
			if (NCC.HandsState != 0)
			{
				Screen.showCursor = false;
				Screen.lockCursor = false;
			}
			else
			{
				Screen.showCursor = false;
				Screen.lockCursor = true;
			}
		}
		else
		{
			Screen.showCursor = true;
		}
		if (Input.GetKeyDown("p"))
		{
			Screen.fullScreen = !Screen.fullScreen;
			if (Screen.fullScreen)
			{
				// Uses the last entry of Screen.resolutions.
				Screen.SetResolution(Screen.resolutions[Screen.resolutions.Length - 1].width, Screen.resolutions[Screen.resolutions.Length - 1].height, true);
			}
		}
		if (Input.GetKeyDown("escape"))
		{
			Screen.lockCursor = false;
			Screen.showCursor = true;
			Application.LoadLevel("Main Menu");
		}
	}

	public virtual void Updates()
	{
		// For example, Second 900 gives Day 1 and Hour 900/25 % 24 = 12.
		Day = (int)(Second / DayDurration);
		Hour = (int)(Second / (DayDurration / 24f) % 24f);
		// Lerps between the current half-day slot and the next, using the fraction of that
		// half-day that has passed. Second 750 gives slot 2 and factor 1500%600/600 = 0.5.
		AirTemperature = Mathf.Lerp(AirTemperatures[Day * 2 + Hour / 12], AirTemperatures[Day * 2 + Hour / 12 + 1], Second * 2f % DayDurration / DayDurration);
		PlayerTemp.AirTemperature = AirTemperature;
		// The ratio of noisy to baseline temperature, clamped to 0.5..1.2, scales sun intensity
		// and fog.
		RandomTemperatureRaport = Mathf.Clamp(AirTemperature / Mathf.Lerp(NonRandomAirTemperatures[Day * 2 + Hour / 12], NonRandomAirTemperatures[Day * 2 + Hour / 12 + 1], Second * 2f % DayDurration / DayDurration), 0.5f, 1.2f);
		RDate = Day + 22;
		// Keeps each outline colour matched to the current fog.
		foreach (Material material in OutlineAdjustMats)
		{
			material.SetColor("_OutlineColor", RenderSettings.fogColor);
		}
		// RequestNumber ensures each achievement request is started once, in order.
		if (Day == 1 && Hour == 8 && RequestNumber < 1)
		{
			StartCoroutine_Auto(GJAPM.GetDayOneAchievement());
			RequestNumber = 1;
		}
		if (Day == 2 && Hour == 8 && RequestNumber < 2)
		{
			StartCoroutine_Auto(GJAPM.GetDayTwoAchievement());
			RequestNumber = 2;
		}
		// This fires one hour before Update loads the Win scene.
		if (RDate == 25 && Hour == 7 && RequestNumber < 3)
		{
			StartCoroutine_Auto(GJAPM.GetWinAchievement());
			RequestNumber = 3;
		}
	}

	public static bool IsRenderedFrom(Renderer renderer, Camera camera)
	{
		// Tests only the bounding box against the frustum planes, so an object behind walls still
		// counts as rendered.
		Plane[] planes = GeometryUtility.CalculateFrustumPlanes(camera);
		return GeometryUtility.TestPlanesAABB(planes, renderer.bounds);
	}

	/// <summary>
	/// Stops the music, then after 0.2 s resets body temperature to 35.5 and takes 4 energy,
	/// clamped to 0..20. It pushes this body backward with zero drag for 0.25 s, hides the reaper,
	/// requests the trophy after 2 s and finally clears Coolingdown after 120 s more. Blink is
	/// cancelled here and nothing shown restarts it.
	/// </summary>
	public virtual IEnumerator Cooldown()
	{
		CancelInvoke("Blink");
		DeathOn = false;
		Coolingdown = true;
		FrostDeath = false;
		MusicSource.Stop();
		yield return new WaitForSeconds(0.2f);
		PlayerTemp.BodyTemperature = 35.5f;
		PlayerTemp.Energy -= 4f;
		PlayerTemp.Energy = Mathf.Clamp(PlayerTemp.Energy, 0f, 20f);
		Blink();
		float OriginalDrag = rigidbody.drag;
		rigidbody.AddForce(-transform.forward * 200f, ForceMode.Acceleration);
		rigidbody.drag = 0f;
		DeathSound.Play();
		Heartbeats.Play();
		yield return new WaitForSeconds(0.25f);
		rigidbody.drag = OriginalDrag;
		GrimRipper.position = new Vector3(-10000f, -10000f, -10000f);
		yield return new WaitForSeconds(2f);
		StartCoroutine_Auto(GJAPM.GetReaperTrophy());
		yield return new WaitForSeconds(120f);
		Coolingdown = false;
	}

	public virtual void Blink()
	{
		UpperLidAnim.Play();
		LowerLidAnim.Play();
		// During an active threat, each blink has a 25% chance of a death blink.
		if (GR && !PlayerTemp.Dead && !Coolingdown && DeathOn && !(UnityEngine.Random.value >= 0.25f))
		{
			StartCoroutine_Auto(DeathBlink());
		}
	}

	public virtual IEnumerator DeathBlink()
	{
		// Waits until the upper eyelid clip has played 0.3 seconds before moving the reaper.
		while (PlayerTemp.UpperLid.animation["Upper Eyelid"].time < 0.3f)
		{
			yield return null;
		}
		RaycastHit DeathCastHit;
		bool DeathCast = Physics.Raycast(transform.position, transform.forward, out DeathCastHit, 8f);
		// Places the reaper 5 units ahead, or at the hit distance when something lies closer.
		if (!DeathCast || (DeathCast && !(DeathCastHit.distance <= 5f)))
		{
			GrimRipper.position = transform.position + transform.forward * 5f;
		}
		else if (!(DeathCastHit.distance > 5f))
		{
			GrimRipper.position = transform.position + transform.forward * DeathCastHit.distance;
		}
		GrimRipper.LookAt(transform);
		if (IsRenderedFrom(GrimRipperRend, DeathCamera))
		{
			StartCoroutine_Auto(Cooldown());
		}
		DeathTimer = 0f;
	}

	public virtual void PlayMusic()
	{
		// Every 30 s, when nothing is playing, there is a 25% chance to start a random track.
		// MusicVolume is indexed in parallel with Musics.
		if (!MusicSource.isPlaying && !(UnityEngine.Random.value <= 0.75f))
		{
			int index = UnityEngine.Random.Range(0, Musics.Length);
			MusicSource.clip = Musics[index];
			MusicSource.volume = MusicVolume[index];
			MusicSource.Play();
		}
	}

	public virtual void OnGUI()
	{
		if (Help)
		{
			Rect rect = new Rect(10f, 10 + Screen.height / 10, Screen.width, Screen.height);
			GUI.Label(rect, HelpText, HelpGUI);
		}
		if (ChangeQuality)
		{
			string[] names = QualitySettings.names;
			GUILayout.BeginArea(new Rect(Screen.width / 2.1f, Screen.height / 4, Screen.width / 10, Screen.height / 2));
			for (int i = 0; i < names.Length; i++)
			{
				if (GUILayout.Button(names[i]))
				{
					// Passing true also applies the costly quality changes.
					QualitySettings.SetQualityLevel(i, true);
				}
			}
			GUILayout.EndArea();
		}
		if (!PlayerPrefs.HasKey("ShowF1"))
		{
			GUI.Label(new Rect(Screen.width / 2.1f, Screen.height / 2, Screen.width / 10, Screen.height / 10), "Press F1", HelpGUI);
		}
	}

	public virtual void Main()
	{
	}
}
