/*
 * Runs an animated main menu. A rotating sun sets light intensity and fog colour, and mouse
 * raycasts from this camera highlight and click 3D text buttons. Start loads the next scene, and
 * Options and Back swap between button sets. Each settings entry cycles a value saved to
 * PlayerPrefs, updating its label and, where it has one, an image effect or street light. Start
 * restores those saved values so labels and effects match the last session.
 */
using UnityEngine;

[System.Serializable] public class MainMenu : MonoBehaviour
{
	public Transform SunTR;
	public Light Sun;
	public Color FogDay;
	public Color FogNight;
	public TextMesh StartText;
	public Color StartTextDefault;
	public Color StartTextHover;
	public TextMesh OptionsText;
	public Color OptionsTextDefault;
	public Color OptionsTextHover;
	public TextMesh QuitText;
	public Color QuitTextDefault;
	public Color QuitTextHover;
	public TextMesh BloomText;
	public Color BloomTextDefault;
	public Color BloomTextHover;
	public TextMesh DOFText;
	public Color DOFTextDefault;
	public Color DOFTextHover;
	public TextMesh CMBText;
	public Color CMBTextDefault;
	public Color CMBTextHover;
	public TextMesh PopText;
	public Color PopTextDefault;
	public Color PopTextHover;
	public TextMesh SLText;
	public Color SLTextDefault;
	public Color SLTextHover;
	public TextMesh GRText;
	public Color GRTextDefault;
	public Color GRTextHover;
	public TextMesh BackText;
	public Color BackTextDefault;
	public Color BackTextHover;
	/// <summary>
	/// Setting fields hold 0 for off and 1 for on, except Pop, which holds a population count.
	/// </summary>
	public int Bloom = 1;
	public int DOF = 1;
	public int CMB = 1;
	public int Pop = 8;
	public int SL = 1;
	public int GR = 1;
	public Bloom BloomEffect;
	public DepthOfField34 DOFEffect;
	public CameraMotionBlur CMBEffect;
	public Light StreetLightGO;
	public GameJoltAPIManager GJAPM;

	/// <summary>
	/// Seeding DOF makes its block below always run; the other settings keep these defaults until a
	/// saved value exists.
	/// </summary>
	public virtual void Start (){
		if(!PlayerPrefs.HasKey("DOF")) PlayerPrefs.SetInt("DOF", DOF);
		// Default colours come from the scene's text meshes; each toggle's Hover colour doubles as
		// its "off" look.
		StartTextDefault = StartText.color;
		OptionsTextDefault = OptionsText.color;
		QuitTextDefault = QuitText.color;
		BloomTextDefault = BloomText.color;
		DOFTextDefault = DOFText.color;
		CMBTextDefault = CMBText.color;
		PopTextDefault = PopText.color;
		SLTextDefault = SLText.color;
		GRTextDefault = GRText.color;
		BackTextDefault = BackText.color;
		// Each saved setting restores both its label and the matching effect or light.
		if(PlayerPrefs.HasKey("Bloom")) {
			Bloom = PlayerPrefs.GetInt("Bloom");
			if(Bloom == 0) {
				BloomText.color = BloomTextHover;
				BloomEffect.enabled = false;
			} else {
				BloomText.color = BloomTextDefault;
				BloomEffect.enabled = true;
			}
		}
		if(PlayerPrefs.HasKey("DOF")) {
			DOF = PlayerPrefs.GetInt("DOF");
			if(DOF == 0) {
				DOFText.color = DOFTextHover;
				DOFEffect.enabled = false;
			} else {
				DOFText.color = DOFTextDefault;
				DOFEffect.enabled = true;
			}
		}
		if(PlayerPrefs.HasKey("CMB")) {
			CMB = PlayerPrefs.GetInt("CMB");
			if(CMB == 0) {
				CMBText.color = CMBTextHover;
				CMBEffect.enabled = false;
			} else {
				CMBText.color = CMBTextDefault;
				CMBEffect.enabled = true;
			}
		}
		if(PlayerPrefs.HasKey("Population")) {
			Pop = PlayerPrefs.GetInt("Population");
			if(Pop == 0) {
				PopText.color = PopTextHover;
				PopText.text = "Population : Off";
			} else {
				PopText.color = PopTextDefault;
				PopText.text = "Population : " + Pop;
			}
		}
		if(PlayerPrefs.HasKey("StreetLights")) {
			SL = PlayerPrefs.GetInt("StreetLights");
			if(SL == 0) {
				SLText.color = SLTextHover;
				SLText.text = "Street Lights : Off";
				StreetLightGO.enabled = false;
			} else {
				SLText.color = SLTextDefault;
				SLText.text = "Street Lights : On";
				StreetLightGO.enabled = true;
			}
		}
		if(PlayerPrefs.HasKey("Grim Reaper")) {
			GR = PlayerPrefs.GetInt("Grim Reaper");
			if(GR == 0) {
				GRText.color = GRTextHover;
				GRText.text = "Grim Reaper : Off";
			} else {
				GRText.color = GRTextDefault;
				GRText.text = "Grim Reaper : On";
			}
		}
	}

	public virtual void  Update (){
		// At 3 degrees per second, a full day cycle takes 120 seconds.
		SunTR.Rotate(Vector3.right*Time.deltaTime*3);
		float daylight = 0;
		// Angles past 180 count as night; otherwise PingPong peaks at 90, so 45 or 135 both give
		// daylight 0.5, and intensity is capped at 0.4.
		if(SunTR.localEulerAngles.x > 180) daylight = 0;
		else daylight = Mathf.PingPong(SunTR.localEulerAngles.x, 90)/90;
		Sun.intensity = Mathf.Clamp(daylight, 0, 0.4F);
		// Fog reaches full day colour once daylight is 0.5.
		RenderSettings.fogColor = Color.Lerp(FogNight, FogDay, Mathf.Clamp(daylight*2, 0, 1));
		
		// Only the four menu buttons reset each frame, so toggle labels keep their on/off colour
		// and get no hover highlight.
		StartText.color = StartTextDefault;
		OptionsText.color = OptionsTextDefault;
		QuitText.color = QuitTextDefault;
		BackText.color = BackTextDefault;
		
		// The hit collider's name picks the action, and clicks act on the frame the button goes
		// down.
		Ray r = camera.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit = new RaycastHit();
		if(Physics.Raycast(r, out hit)) {
			if(hit.collider.gameObject.name == "Start") {
				StartText.color = StartTextHover;
				if(Input.GetMouseButtonDown(0)) {
					// Closes any Game Jolt login and trophy windows before leaving the menu.
					GJAPIHelper.Users.DismissLogin();
					GJAPIHelper.Trophies.DismissTrophies();
					LoadLoadingLevel();
				}
			}
			if(hit.collider.gameObject.name == "Options") {
				OptionsText.color = OptionsTextHover;
				if(Input.GetMouseButtonDown(0)) {
					// Options and Back swap the main buttons and the settings list by activating
					// objects.
					StartText.gameObject.SetActive(false);
					OptionsText.gameObject.SetActive(false);
					QuitText.gameObject.SetActive(false);
					BloomText.gameObject.SetActive(true);
					DOFText.gameObject.SetActive(true);
					CMBText.gameObject.SetActive(true);
					PopText.gameObject.SetActive(true);
					SLText.gameObject.SetActive(true);
					GRText.gameObject.SetActive(true);
					BackText.gameObject.SetActive(true);
				}
			}
			if(hit.collider.gameObject.name == "Quit") {
				QuitText.color = QuitTextHover;
				// Application.Quit has no effect in the editor.
				if(Input.GetMouseButtonDown(0)) Application.Quit();
			}
			if(hit.collider.gameObject.name == "Bloom")
				if(Input.GetMouseButtonDown(0)) {
					// Increment then modulo 2 flips 1 to 0 and 0 to 1; the new value is saved at
					// once.
					Bloom++;
					Bloom %= 2;
					PlayerPrefs.SetInt("Bloom", Bloom);
					if(Bloom == 0) {
						BloomText.color = BloomTextHover;
						BloomEffect.enabled = false;
					} else {
						BloomText.color = BloomTextDefault;
						BloomEffect.enabled = true;
					}
				}
			if(hit.collider.gameObject.name == "Depth of Field")
				if(Input.GetMouseButtonDown(0)) {
					DOF++;
					DOF %= 2;
					PlayerPrefs.SetInt("DOF", DOF);
					if(DOF == 0) {
						DOFText.color = DOFTextHover;
						DOFEffect.enabled = false;
					} else {
						DOFText.color = DOFTextDefault;
						DOFEffect.enabled = true;
					}
				}
			if(hit.collider.gameObject.name == "Camera Motion Blur")
				if(Input.GetMouseButtonDown(0)) {
					CMB++;
					CMB %= 2;
					PlayerPrefs.SetInt("CMB", CMB);
					if(CMB == 0) {
						CMBText.color = CMBTextHover;
						CMBEffect.enabled = false;
					} else {
						CMBText.color = CMBTextDefault;
						CMBEffect.enabled = true;
					}
				}
			if(hit.collider.gameObject.name == "PopCount")
				if(Input.GetMouseButtonDown(0)) {
					// Population cycles 8, 12, 16, 0, 4, 8, and 0 shows as Off.
					Pop += 4;
					Pop %= 20;
					PlayerPrefs.SetInt("Population", Pop);
					if(Pop == 0) {
						PopText.color = PopTextHover;
						PopText.text = "Population : Off";
					} else {
						PopText.color = PopTextDefault;
						PopText.text = "Population : " + Pop;
					}
				}
			if(hit.collider.gameObject.name == "Street Lights")
				if(Input.GetMouseButtonDown(0)) {
					SL++;
					SL %= 2;
					// KillLamps checks this key to remove point lights.
					PlayerPrefs.SetInt("StreetLights", SL);
					if(SL == 0) {
						SLText.color = SLTextHover;
						SLText.text = "Street Lights : Off";
						StreetLightGO.enabled = false;
					} else {
						SLText.color = SLTextDefault;
						SLText.text = "Street Lights : On";
						StreetLightGO.enabled = true;
					}
				}
			if(hit.collider.gameObject.name == "Grim Reaper")
				if(Input.GetMouseButtonDown(0)) {
					GR++;
					GR %= 2;
					PlayerPrefs.SetInt("Grim Reaper", GR);
					if(GR == 0) {
						GRText.color = GRTextHover;
						GRText.text = "Grim Reaper : Off";
					} else {
						GRText.color = GRTextDefault;
						GRText.text = "Grim Reaper : On";
					}
				}
			if(hit.collider.gameObject.name == "Back") {
				BackText.color = BackTextHover;
				if(Input.GetMouseButtonDown(0)) {
					StartText.gameObject.SetActive(true);
					OptionsText.gameObject.SetActive(true);
					QuitText.gameObject.SetActive(true);
					BloomText.gameObject.SetActive(false);
					DOFText.gameObject.SetActive(false);
					CMBText.gameObject.SetActive(false);
					PopText.gameObject.SetActive(false);
					SLText.gameObject.SetActive(false);
					GRText.gameObject.SetActive(false);
					BackText.gameObject.SetActive(false);
				}
			}
		}
	}
	
	/// <summary>
	/// Loads build index 1 only when its data is available; otherwise the Start click does nothing.
	/// </summary>
	public virtual void LoadLoadingLevel (){
		if(Application.CanStreamedLevelBeLoaded(1)) Application.LoadLevel(1);
	}
}
