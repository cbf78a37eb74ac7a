/*
 * Drives the menus through simulated clicks and checks hover colours, panel switching, saved
 * options and the loading screen. Each test starts from Play.Start, which gives it an empty prefs
 * file, so saved options carry over only when a test reloads level 0 itself.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// The frame before the tap lets the menu register the hover before the button is pressed and
	/// released.
	/// </summary>
	static void Click(float x, float y) { Play.Mouse(x, y); Engine.Frame(); Play.Tap("mouse0"); }

	[Fact]
	public void HoverHighlightsAndButtonsLeadOn()
	{
		Play.Start("Main Menu");
		MainMenu menu = Play.Get<MainMenu>("Main Camera");
		Play.Mouse(400, 300);
		Engine.Frame();
		// At (400, 300) only the Options row is under the cursor, so only it takes its hover
		// colour.
		Assert.Equal(menu.OptionsTextHover, menu.OptionsText.color);
		Assert.Equal(menu.StartTextDefault, menu.StartText.color);
		Assert.Contains("text \"Options\" RGBA(1.00, 0.80, 0.20, 1.00) at (400, 300)", Engine.Screen());

		Click(400, 300);
		Assert.True(menu.BackText.gameObject.activeSelf);
		Assert.False(menu.StartText.gameObject.activeSelf);
		// Inside the options panel, y 144 is Back, which brings back the main rows and hides the
		// option labels.
		Click(400, 144);
		Assert.True(menu.StartText.gameObject.activeSelf);
		Assert.False(menu.PopText.gameObject.activeSelf);

		Click(400, 248);
		Assert.True(Engine.Quitting);
	}

	[Fact]
	public void StartLoadsTheLoadingScene()
	{
		Play.Start("Main Menu");
		Click(400, 352);
		Assert.Equal("Loading", Engine.LoadedLevel);
	}

	[Fact]
	public void OptionsAreSavedAndShownOnTheNextStart()
	{
		Play.Start("Main Menu");
		MainMenu menu = Play.Get<MainMenu>("Main Camera");
		Click(400, 300);
		// Five option rows are clicked once each and the row at y 300 three times, which steps
		// Population round to Off. The prefs check shows all six options were saved as 0.
		foreach (float y in new float[] { 456, 404, 352, 248, 196 }) Click(400, y);
		Click(400, 300);
		Click(400, 300);
		Click(400, 300);
		Assert.Equal("Population : Off", menu.PopText.text);
		Assert.False(menu.BloomEffect.enabled);
		Assert.False(menu.StreetLightGO.enabled);
		foreach (string key in new[] { "Bloom", "DOF", "CMB", "Population", "StreetLights", "Grim Reaper" })
			Assert.Equal(0, PlayerPrefs.GetInt(key));

		// Reloading level 0 builds a new menu that reads the saved prefs, so the component is
		// fetched again.
		Engine.LoadLevel(0);
		Engine.Frame();
		menu = Play.Get<MainMenu>("Main Camera");
		Assert.Equal("Grim Reaper : Off", menu.GRText.text);
		Assert.Equal(menu.DOFTextHover, menu.DOFText.color);
		Assert.False(menu.CMBEffect.enabled);
		Click(400, 300);
		// After the first click reopens the options, one click at y 300 moves Population from Off
		// to 4.
		Click(400, 300);
		Assert.Equal("Population : 4", menu.PopText.text);
		Assert.Equal(menu.PopTextDefault, menu.PopText.color);
	}

	[Fact]
	public void AToggleWithoutASavedKeyKeepsTheScene()
	{
		Play.Start("Main Menu", "Bloom", "1");
		MainMenu menu = Play.Get<MainMenu>("Main Camera");
		// With only Bloom saved, the menu stores DOF as 1. CMB stays unsaved and keeps its effect
		// enabled.
		Assert.Equal(1, PlayerPrefs.GetInt("DOF"));
		Assert.False(PlayerPrefs.HasKey("CMB"));
		Assert.True(menu.CMBEffect.enabled);
		Assert.Equal("Population : 8", menu.PopText.text);
	}

	[Fact]
	public void OptionsActInTheGame()
	{
		Play.Start("Main Scene", "Bloom", "0", "DOF", "0", "CMB", "0", "StreetLights", "0", "Population", "0", "Grim Reaper", "0");
		GameObject cam = GameObject.Find("Main Camera");
		Assert.Null(cam.GetComponent<Bloom>());
		Assert.Null(cam.GetComponent<DepthOfField34>());
		Assert.Null(cam.GetComponent<DOF>());
		Assert.Null(cam.GetComponent<CameraMotionBlur>());
		Assert.Null(GameObject.Find("Point light"));
		Assert.Null(GameObject.Find("Car"));
		Assert.Null(GameObject.Find("Population"));
		Assert.Null(GameObject.Find("Snowman(Clone)"));
		Assert.False(Play.Get<WorldControl>("First Person Controller").GR);
	}

	[Fact]
	public void TheGameKeepsEverythingWithoutSavedOptions()
	{
		Play.Start("Main Scene");
		Assert.NotNull(GameObject.Find("Main Camera").GetComponent<DOF>());
		Assert.NotNull(GameObject.Find("Point light"));
		Assert.NotNull(GameObject.Find("Car"));
		Assert.True(Play.Get<WorldControl>("First Person Controller").GR);
	}

	[Fact]
	public void LoadingWaitsForSpaceOrTenSeconds()
	{
		Play.Start("Loading");
		Assert.Equal("Press \"Space\" to continue...", Play.Get<GUIText>("Loading").text);
		Play.Tap("space");
		Assert.Equal("Main Scene", Engine.LoadedLevel);

		Play.Start("Loading");
		// The ten-second limit traced: still Loading at 9.5 s, Main Scene by 10.1 s.
		Play.Wait(9.5f);
		Assert.Equal("Loading", Engine.LoadedLevel);
		Play.Wait(0.6f);
		Assert.Equal("Main Scene", Engine.LoadedLevel);
	}
}
