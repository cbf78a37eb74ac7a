/*
 * xUnit tests that drive "Main Scene" with simulated mouse and key input and check the player's
 * hands: grabbing and releasing objects, taking matches, eating and examining food, lighting
 * matches by sliding the mouse, and fire that burns down, cooks, hurts and spreads. Each test
 * first calls Play.Start, directly or through a helper. It then alternates input with Play.Wait or
 * single Engine.Frame steps before asserting on the game scripts' fields and on the GUI text that
 * Engine.Screen returns.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HandsTests
{
	/// <summary>
	/// The camera is looked up by name on every access rather than being stored.
	/// </summary>
	static GameObject Cam { get { return GameObject.Find("Main Camera"); } }

	/// <summary>
	/// This moves the mouse sideways by the given pixels, keeping the height at 300, then lets 0.3
	/// s of play pass.
	/// </summary>
	static void Turn(float pixels)
	{
		Play.Mouse(Input.mousePosition.x + pixels, 300);
		Play.Wait(0.3f);
	}

	/// <summary>
	/// The first test expects 60 pixels to turn the player to a yaw of 90. So -60 here faces 270,
	/// the same heading its 60 + 120 pixels reach before grabbing the bread.
	/// </summary>
	static GameObject GrabFood()
	{
		Play.Start("Main Scene");
		Play.Wait(0.5f);
		Turn(-60);
		Play.Hold("mouse0");
		Play.Wait(0.1f);
		return GameObject.Find("Bread");
	}

	[Fact]
	public void GrabsTakesMatchesAndReleases()
	{
		Play.Start("Main Scene");
		LightMatchstick lm = Play.Of<NewCharacterController>().LM;
		GameObject box = GameObject.Find("Matchbox");
		Play.Wait(0.5f);
		Turn(60);
		// The last argument is the precision, so the yaw is compared to one decimal place.
		Assert.Equal(90, Play.Player.transform.eulerAngles.y, 1);
		Play.Tap("mouse0");
		Assert.InRange(lm.Matchsticks, 4, 6);
		// Assert.False on an object uses its bool conversion, which is false once the object is
		// destroyed.
		Assert.False(box);

		Turn(120);
		Play.Hold("mouse0");
		Play.Wait(0.1f);
		GameObject bread = GameObject.Find("Bread");
		GrabSyncer syncer = Play.Of<NewCharacterController>().HFA.GetComponent<GrabSyncer>();
		Assert.Equal(Cam.transform, bread.transform.parent);
		Assert.False(bread.rigidbody.useGravity);
		Assert.Equal(bread, syncer.LHand);
		Assert.Equal("PizzaCrust", syncer.RHand.name);
		// While food is held, the camera has no parent. After release it is back under Dummy.
		Assert.Null(Cam.transform.parent);
		Assert.True(Cam.GetComponent<MainCameraFollowFPS>().enabled);
		Play.Release("mouse0");
		Engine.Frame();
		Assert.Null(bread.transform.parent);
		Assert.True(bread.rigidbody.useGravity);
		Assert.Null(syncer.LHand);
		Assert.Equal("Dummy", Cam.transform.parent.name);

		// This takes the first box clone found in the scene. Find gives null for absent names, and
		// First throws if none of the four exist.
		Transform handle = new[] { "big box", "small box", "tall box", "cardboard cover" }.Select(n => GameObject.Find(n + "(Clone)")).First(g => g).transform;
		// The player stands 0.3 along x and 1.1 back along z from the handle, 0.75 high, so
		// holding the button catches the box.
		Play.Teleport(handle.position.x + 0.3f, 0.75f, handle.position.z - 1.1f, 0);
		Play.Wait(0.2f);
		Play.Hold("mouse0");
		Engine.Frame();
		HingeJoint spring = GameObject.Find("Left Hand").GetComponent<HingeJoint>();
		Assert.Equal(handle.rigidbody, spring.connectedBody);
		Assert.True(spring.useSpring);
		Assert.Equal(10, spring.spring.spring);
		Play.Release("mouse0");
		Engine.Frame();
		// Release must destroy the spring joint. Destroying the box while it is still held must
		// remove it too.
		Assert.False(spring);
		Play.Hold("mouse0");
		Engine.Frame();
		Object.Destroy(handle.gameObject);
		Play.Wait(0.1f);
		Assert.False(GameObject.Find("Left Hand").GetComponent<HingeJoint>());
	}

	[Fact]
	public void EatsHeldFoodAndExaminesIt()
	{
		GameObject bread = GrabFood();
		Food food = bread.GetComponent<Food>();
		PlayerTemperature pt = Play.Of<PlayerTemperature>();
		GrabSyncer syncer = Play.Of<NewCharacterController>().HFA.GetComponent<GrabSyncer>();
		// After one second of holding f, the food must lose 0.1 and energy must gain 0.2, each to
		// two decimals.
		float energy = pt.Energy, value = food.EnergyValue;
		Play.Hold("f");
		Play.Wait(1);
		Assert.True(syncer.EatingSound.isPlaying);
		Assert.Equal(value - 0.1f, food.EnergyValue, 2);
		Assert.Equal(energy + 0.2f, pt.Energy, 2);
		// This leaves almost no energy in the food, so the next 0.2 s finishes it and the bread is
		// destroyed.
		food.EnergyValue = 0.01f;
		Play.Wait(0.2f);
		Play.Release("f");
		Assert.False(bread);
		Assert.True(syncer.LHand == null);
		Assert.Equal(0, GameObject.Find("Left Hand").GetComponent<Grab>().GrabBones[0].localEulerAngles.y, 1);

		// Engine.Screen is checked as text, so each Contains is a substring match on the recorded
		// GUI lines.
		Assert.Contains("label \"Press \"E\"\"", Engine.Screen());
		Play.Hold("e");
		Engine.Frame();
		Assert.Contains("label \"It's pizza. Mold spiced.\"", Engine.Screen());
		Play.Release("e");
		Engine.Frame();
		Assert.DoesNotContain("Press \"E\"", Engine.Screen());
	}

	[Fact]
	public void ExamineNamesWhatIsHeld()
	{
		Play.Start("Main Scene");
		GrabSyncer syncer = Play.Of<NewCharacterController>().HFA.GetComponent<GrabSyncer>();
		GameObject bread = GameObject.Find("Bread");
		Food food = bread.GetComponent<Food>();
		Assert.Equal("sweet bread. A little smelly", syncer.Examine(bread));
		food.WellCooked = true;
		Assert.Equal("toast", syncer.Examine(bread));
		// With both WellCooked and Burned set, the text is "fried toast".
		food.Burned = true;
		Assert.Equal("fried toast", syncer.Examine(bread));
		bread.name = "Turd";
		food.Burned = false;
		Assert.Equal("something", syncer.Examine(bread));
		Assert.Equal("burning", syncer.Examine(GameObject.Find("burning")));
		Assert.Equal("a Crate", syncer.Examine(GameObject.Find("Crate")));
		// A clone of a prefab named "big box" must be examined as "a big box", without the clone
		// suffix.
		Assert.Equal("a big box", syncer.Examine((GameObject)Object.Instantiate(Engine.Prefab(new GameObject("big box")))));
	}

	/// <summary>
	/// Tapping 2 brings out a match. The half-second wait lets the hand settle before the test
	/// slides.
	/// </summary>
	static LightMatchstick TakeMatch()
	{
		Play.Start("Main Scene");
		Play.Wait(0.2f);
		Play.Tap("2");
		Play.Wait(0.5f);
		return Play.Of<NewCharacterController>().LM;
	}

	/// <summary>
	/// This presses mouse 0 at x 400 and moves from one height to the other in four equal steps
	/// over the given time, then releases. For example, Slide(280, 390, 0.3f) passes 307.5, 335,
	/// 362.5 and 390, each 0.075 s apart.
	/// </summary>
	static void Slide(float from, float to, float seconds)
	{
		Play.Mouse(400, from);
		Engine.Frame();
		Play.Hold("mouse0");
		Engine.Frame();
		for (int i = 1; i <= 4; i++)
		{
			Play.Mouse(400, from + (to - from) * i / 4);
			Play.Wait(seconds / 4);
		}
		Play.Release("mouse0");
		Engine.Frame();
	}

	[Fact]
	public void LightsAMatchThatSetsABoxAlightAndBurnsDown()
	{
		LightMatchstick lm = TakeMatch();
		Slide(280, 390, 0.3f);
		Assert.True(lm.Lit);
		Assert.Equal(2, lm.Matchsticks);
		Assert.True(lm.Flame.activeSelf);
		Assert.True(lm.MatchstickLighter.enabled);
		Assert.Contains("label \"2\"", Engine.Screen());

		Burn crate = Play.Get<Burn>("Crate");
		crate.transform.position = lm.Matchstick.transform.position;
		Engine.Frame();
		Assert.True(crate.enabled);
		Assert.Contains(crate.transform, Play.Of<PlayerTemperature>().Fires);

		// With almost no sulphur left, the match burns out within half a second. A fresh match
		// must be ready 1.5 s later.
		lm.Sulphur = 0.001f;
		Play.Wait(0.5f);
		Assert.False(lm.Lit);
		Assert.False(lm.Flame.activeSelf);
		Assert.False(lm.Matchstick.activeSelf);
		Assert.NotNull(GameObject.Find("Spent Match(Clone)"));
		Play.Wait(1.5f);
		Assert.True(lm.Matchstick.activeSelf);
		Assert.True(lm.CanLight);
	}

	[Fact]
	public void AMatchBreaksTooFastBurnsOutWhenRubbedAndWaitsWhenTooSlow()
	{
		LightMatchstick lm = TakeMatch();
		// At 0.06 s the same slide that lit the match in 0.3 s breaks it.
		Slide(280, 390, 0.06f);
		Assert.False(lm.Lit);
		Assert.Equal(1, lm.MatchstickState);
		Assert.Equal(2, lm.Matchsticks);
		Assert.Contains("I broke it... Maybe I should slide slower...", Engine.Screen());
		Play.Wait(2);
		Assert.Equal(0, lm.MatchstickState);

		// At 0.8 s the slide is too slow to light the match, and no match is used up.
		Slide(280, 390, 0.8f);
		Assert.False(lm.Lit);
		Assert.Equal(2, lm.Matchsticks);

		Play.Hold("mouse0");
		// Eight one-frame strokes between heights 280 and 390 rub the match back and forth, so it
		// burns out instead of lighting.
		for (int i = 0; i < 8; i++)
		{
			Play.Mouse(400, i % 2 == 0 ? 280 : 390);
			Engine.Frame();
		}
		Play.Release("mouse0");
		Engine.Frame();
		Assert.Equal(2, lm.MatchstickState);
		Assert.Equal(1, lm.Matchsticks);
		Assert.Contains("It's burnt... Maybe I should slide a little faster...", Engine.Screen());
	}

	[Fact]
	public void FireBurnsDownCooksHurtsAndSpreads()
	{
		Play.Start("Main Scene");
		Burn fire = Play.Get<Burn>("burning");
		PlayerTemperature pt = Play.Of<PlayerTemperature>();
		Assert.Contains(fire.transform, pt.Fires);
		GameObject bread = GameObject.Find("Bread");
		Food food = bread.GetComponent<Food>();
		Color raw = bread.renderer.material.color;
		// The bread sits 0.7 above and 0.3 along z from the fire. It must be well cooked after 22
		// s and burned after 120 more.
		bread.transform.position = fire.transform.position + new Vector3(0, 0.7f, 0.3f);
		Play.Wait(2);
		Assert.True(fire.Fuel < 598.5f);
		Assert.True(fire.transform.localScale.x < 1);
		Play.Wait(20);
		Assert.True(food.WellCooked);
		Assert.False(food.Cookable);
		Assert.NotEqual(raw, bread.renderer.material.color);
		Play.Wait(120);
		Assert.True(food.Burned);
		Assert.False(food.WellCooked);

		float energy = pt.Energy;
		// At this spot, one second must cost more than 0.04 energy and show the damage overlay.
		Play.Teleport(5, 0.75f, 4.3f, 0);
		Play.Wait(1);
		Assert.True(pt.Energy < energy - 0.04f);
		Assert.True(pt.DamageScreen.color.a > 0);

		Burn crate = Play.Get<Burn>("Crate");
		((GameObject)Object.Instantiate(crate.gameObject)).AddComponent<BoxCollider>().isTrigger = true;
		Play.Wait(0.1f);
		Assert.False(crate.enabled);
		crate.transform.position = fire.transform.position + new Vector3(1.5f, 0, 0);
		Play.Wait(0.1f);
		Assert.True(crate.enabled);
		Assert.Contains(crate.transform, pt.Fires);

		// Fuel of 0.05 runs out within 0.2 s, which destroys the fire and removes it from Fires.
		// Body temperature must still change over the next half second.
		fire.Fuel = 0.05f;
		Play.Wait(0.2f);
		Assert.False(fire);
		Assert.DoesNotContain(fire.transform, pt.Fires);
		Object.Destroy(Object.Instantiate(crate.gameObject));
		float temperature = pt.BodyTemperature;
		Play.Wait(0.5f);
		Assert.NotEqual(temperature, pt.BodyTemperature);
	}
}
