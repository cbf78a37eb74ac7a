/*
 * Tests survival in the main scene: body temperature and energy with the HUD that shows them,
 * wind, fire, three ways of dying with restart, the clock and keys, the night reaper, and
 * trophies. The clock is set through WorldControl.Second. By these assertions 25 seconds make an
 * hour and the player starts at hour 8.
 */
using UnityEngine;
using Xunit;

public class WorldTests
{
	static WorldControl World { get { return Play.Of<WorldControl>(); } }

	[Fact]
	public void BodyTemperatureAndEnergyShowOnTheHud()
	{
		Play.Start("Main Scene");
		PlayerTemperature pt = Play.Of<PlayerTemperature>();
		Play.Teleport(-100, 0.75f, 100, 0);
		World.Second = 500;
		Play.Wait(2);
		Assert.True(pt.BodyTemperature < 37);
		// The thermometer cutoff runs from 0.84 at 35 degrees to 0.01 at 37. At 35.5, t = 0.25
		// gives 0.6325, shown as "0.63".
		Assert.Contains("texture Thermometer Bar cutoff " + Mathf.Lerp(0.84f, 0.01f, (pt.BodyTemperature - 35) / 2).ToString("F2"), Engine.Screen());
		Assert.Contains("texture Hunger Bar cutoff 0.50 at (20, 60, 160, 10)", Engine.Screen());

		pt.BodyTemperature = 35.1f;
		float energy = pt.Energy;
		Play.Wait(1);
		// Just above 35 degrees, energy drops by about 0.5 per second.
		Assert.InRange(pt.Energy, energy - 0.55f, energy - 0.45f);

		// The first t switches to the wider HUD layout; the second hides every texture.
		Play.Tap("t");
		Assert.Contains("texture Thermometer Bar cutoff", Engine.Screen());
		Assert.Contains("at (10, 0, 800, 238)", Engine.Screen());
		Play.Tap("t");
		Assert.DoesNotContain("texture", Engine.Screen());
	}

	[Fact]
	public void ShelterBreaksTheWindAndFireWarms()
	{
		Play.Start("Main Scene");
		PlayerTemperature pt = Play.Of<PlayerTemperature>();
		pt.Wind = new Vector2(0, 1);
		Play.Wait(0.15f);
		// A northward wind gives an x impact of 9.75 / 50, so 0.195.
		Assert.Equal(1 - (1 - 9.75f / 50), pt.FinalWindImpact.x, 2);
		pt.Wind = new Vector2(-0.5f, -1);
		Play.Wait(0.15f);
		Assert.Equal(1, pt.FinalWindImpact.y, 2);
		Assert.Equal(0, pt.FinalWindImpact.x);
		Assert.Equal(0.5f, pt.FinalWindImpact.w, 2);

		pt.BodyTemperature = 36.5f;
		Play.Teleport(5, 0.75f, 3, 0);
		Play.Wait(1);
		// At (5, 3) the nearest fire is about 2 away. The same second at z 40 must leave the body
		// at least 0.05 colder.
		Assert.Equal(2, pt.ClosestFireDist, 1);
		float near = pt.BodyTemperature;
		pt.BodyTemperature = 36.5f;
		Play.Teleport(5, 0.75f, 40, 0);
		Play.Wait(1);
		Assert.True(near > pt.BodyTemperature + 0.05f);
	}

	static void ExpectSurvivalTextAndRestart(PlayerTemperature pt)
	{
		Assert.True(pt.Dead);
		Play.Wait(30);
		// The clock was set to 1000 (day 1, hour 16) with a start at hour 8, so 32 hours read as
		// "1 Nights, 8 Hours".
		Assert.Contains("label \"Survived 1 Nights, 8 Hours, ", Engine.Screen());
		Assert.Contains(" Minutes \n23 December\n\n\n Press \"R\" to restart\"", Engine.Screen());
		Play.Tap("r");
		Assert.False(Play.Of<PlayerTemperature>().Dead);
	}

	[Fact]
	public void DiesOfColdFallOrCarAndRestarts()
	{
		Play.Start("Main Scene");
		World.Second = 1000;
		PlayerTemperature pt = Play.Of<PlayerTemperature>();
		// 34.9 is below 35, so the player dies within 0.2 s.
		pt.BodyTemperature = 34.9f;
		Play.Wait(0.2f);
		ExpectSurvivalTextAndRestart(pt);

		World.Second = 1000;
		pt = Play.Of<PlayerTemperature>();
		Play.Tap("c");
		Play.Wait(1);
		Play.Tap("c");
		Play.Wait(1);
		// Dropping from a height of 60 kills within three seconds.
		Play.Teleport(-50, 60, 0, 0);
		Play.Wait(3);
		ExpectSurvivalTextAndRestart(pt);

		pt = Play.Of<PlayerTemperature>();
		Play.Teleport(0, 0.75f, -40, 0);
		Play.Wait(0.1f);
		Assert.True(pt.Dead);
		Play.Wait(30);
		// The clock isn't moved, so no time has passed since the start.
		Assert.Contains("label \"Survived 0 Nights, 0 Hours, ", Engine.Screen());
		Play.Wait(20);
		// The game restarts without R once 50 s have passed since death.
		Assert.False(Play.Of<PlayerTemperature>().Dead);
	}

	[Fact]
	public void TheClockRunsAndTheKeysWork()
	{
		Play.Start("Main Scene");
		Play.Wait(0.2f);
		Assert.Equal(8, World.Hour);
		float second = World.Second;
		Play.Wait(1);
		// The clock gains one second per real second.
		Assert.Equal(second + 1, World.Second, 1);
		World.Second = 1000;
		Play.Wait(0.2f);
		Assert.Equal(1, World.Day);
		Assert.Equal(16, World.Hour);
		// Second * 2 % 600 / 600 is the fraction used between AirTemperatures[3] and [4]. At
		// 1000.2 that is about 0.33.
		float t = World.Second * 2 % 600 / 600;
		Assert.Equal(Mathf.Lerp(World.AirTemperatures[3], World.AirTemperatures[4], t), World.AirTemperature, 3);
		Assert.Equal(World.AirTemperature, Play.Of<PlayerTemperature>().AirTemperature);
		Assert.True(World.Sun.intensity <= 0.4f);

		Assert.Contains("Press F1", Engine.Screen());
		Play.Hold("f1");
		Engine.Frame();
		Assert.Contains("Survive at least 1 night", Engine.Screen());
		Play.Release("f1");
		Engine.Frame();
		Assert.DoesNotContain("F1", Engine.Screen());

		Play.Tap("f2");
		Assert.Contains("button \"Fantastic\" at (381, 260, 80, 20)", Engine.Screen());
		// GUI rects have their origin at the top and the mouse at the bottom of the 600-pixel
		// screen. So y 330 is the button's middle row, 270, inside its 260 to 280 band.
		Play.Mouse(390, 600 - 270);
		Play.Tap("mouse0");
		Assert.Equal(5, QualitySettings.GetQualityLevel());
		Play.Tap("p");
		Assert.True(Screen.fullScreen);
		Assert.Equal(1024, Screen.width);
		Play.Tap("escape");
		Assert.Equal("Main Menu", Engine.LoadedLevel);
	}

	static void NightAwayFromFire()
	{
		Play.Start("Main Scene");
		// x -40 keeps away from the fire at the origin, and 500 is hour 20.
		Play.Teleport(-40, 0.75f, 0, 0);
		World.Second = 500;
		Play.Wait(0.3f);
	}

	[Fact]
	public void TheReaperFollowsAtNightAndScares()
	{
		NightAwayFromFire();
		PlayerTemperature pt = Play.Of<PlayerTemperature>();
		Assert.True(World.DeathOn);
		Play.Wait(4);
		Transform fps = Play.Player.transform;
		// After four seconds the reaper stands 2.5 behind the player.
		Assert.Equal(fps.position - fps.forward * 2.5f, World.GrimRipper.position);
		// Turning the view toward the reaper starts the scare, which takes body temperature to
		// about 35.5 and energy to about 6. It then moves the reaper out to x -10000.
		Play.Mouse(520, 300);
		Play.Wait(0.05f);
		Assert.True(World.Coolingdown);
		Play.Wait(0.3f);
		Assert.InRange(pt.BodyTemperature, 35.5f, 35.6f);
		Assert.InRange(pt.Energy, 5.8f, 6f);
		Play.Wait(0.3f);
		Assert.Equal(-10000, World.GrimRipper.position.x);
		Play.Wait(1.5f);
		Assert.True(World.Coolingdown);
		Assert.False(World.DeathOn);
	}

	[Fact]
	public void FireOrDaylightKeepsTheReaperAway()
	{
		NightAwayFromFire();
		Play.Teleport(0, 0.75f, 0, 0);
		Play.Wait(0.2f);
		Assert.False(World.DeathOn);
		// Near the fire the reaper is parked at -100000, unlike the -10000 after a scare.
		Assert.Equal(-100000, World.GrimRipper.position.x);

		NightAwayFromFire();
		// 200 is hour 8, daylight.
		World.Second = 200;
		Play.Wait(0.2f);
		Assert.False(World.DeathOn);

		Play.Start("Main Scene", "Grim Reaper", "0");
		Play.Teleport(-40, 0.75f, 0, 0);
		World.Second = 500;
		Play.Wait(0.3f);
		Assert.False(World.DeathOn);
	}

	[Fact]
	public void TrophiesAreAchievedOnceAndTheWinSceneComes()
	{
		string output = Play.Output(false, () =>
		{
			Play.Start("Main Scene");
			Transform handle = GameObject.Find("sleigh handle").transform;
			Play.Teleport(handle.position.x - 0.3f, 0.75f, handle.position.z + 1, 180);
			Play.Wait(0.5f);
			// Each step forward sets a new day while the player stays by the sleigh handle.
			foreach (float second in new float[] { 800, 1400, 1975 })
			{
				World.Second = second;
				Play.Wait(0.2f);
			}
			Play.Teleport(-40, 0.75f, 0, 0);
			World.Second = 2250;
			Play.Wait(4.5f);
			Play.Mouse(520, 300);
			Play.Wait(3);
			// The clock goes back to 2000 after the win trophy, so Single can show that a passed
			// time awards nothing twice.
			World.Second = 2000;
			Play.Wait(0.2f);
		});
		foreach (string trophy in new[] { "Sleigh", "Day One", "Day Two", "Win", "Reaper", "Day Win" })
			Assert.Single(output.Split('\n'), "Trophy achieved: " + trophy);
		Assert.Equal("Win", Engine.LoadedLevel);
	}
}
