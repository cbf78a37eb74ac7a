/*
 * Checks the town systems in the main scene: snowmen and cars by time of day, chunk visibility,
 * level dressing at start, camera focus and oblique clipping, flames, tags, mesh bounds and the
 * win scene. Setting WorldControl.Second jumps the clock. The assertions fit 25 seconds per hour,
 * so 300 is noon and 500 is hour 20.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TownTests
{
	static WorldControl World { get { return Play.Of<WorldControl>(); } }

	[Fact]
	public void SnowmenWalkTheirPathsByDay()
	{
		Play.Start("Main Scene");
		Population population = Play.Get<Population>("Population");
		World.Second = 300;
		Play.Wait(10);
		// With no saved Population, noon allows 16 snowmen.
		Assert.Equal(16, population.MaxCount);
		Assert.InRange(population.SnowMen.Count, 2, 16);
		SnowMan first = population.SnowMen[0];
		Vector3 at = first.TR.position;
		Play.Wait(1);
		// A snowman walks 2.5 units per second along z 30.
		Assert.Equal(2.5f, (first.TR.position - at).magnitude, 1);
		Assert.Equal(30, first.TR.position.z, 1);
		Material coat = first.TR.renderer.materials[0];
		Assert.Contains(coat.name, new[] { "Red Coat", "Blue Coat" });
		Play.Wait(25);
		Assert.DoesNotContain(first, population.SnowMen);
		// A destroyed Unity object compares as false, so this shows the snowman was destroyed, not
		// just dropped from the list.
		Assert.False(first.TR);
		Assert.Equal(population.SnowMen.Count, population.SnowMenCount);

		// 450 is hour 18; within 0.3 s every snowman is removed.
		World.Second = 450;
		Play.Wait(0.3f);
		Assert.Empty(population.SnowMen);
		Assert.Null(GameObject.Find("Snowman(Clone)"));
	}

	[Fact]
	public void MoreSnowmenByNoonAndFewerTowardsEvening()
	{
		Play.Start("Main Scene", "Population", "12");
		Population population = Play.Get<Population>("Population");
		foreach (int[] hourAndCount in new[] { new[] { 9, 6 }, new[] { 12, 12 }, new[] { 15, 7 }, new[] { 20, 7 } })
		{
			// Adding 1 puts the clock just past the hour: hour 12 gives 301, where the saved 12
			// becomes the full MaxCount.
			World.Second = hourAndCount[0] * 25 + 1;
			Play.Wait(0.2f);
			Assert.Equal(hourAndCount[1], population.MaxCount);
		}
	}

	[Fact]
	public void CarsDriveByDayAndParkAtNight()
	{
		Play.Start("Main Scene");
		Car car = Play.Get<Car>("Car");
		Play.Wait(91);
		Assert.True(car.animation.isPlaying);
		Assert.True(car.L1.activeSelf);
		World.Second = 500;
		Play.Wait(1.1f);
		Assert.True(car.Night);
		Assert.False(car.animation.isPlaying);
		// At night the car stops and parks at y -100.
		Assert.Equal(-100, car.transform.position.y);
		// At x 200 the player is far from the car, which turns its lights off; coming back to the
		// origin turns L2 on again.
		Play.Teleport(200, 0.75f, 0, 0);
		Play.Wait(1.1f);
		Assert.True(car.LightsOff);
		Assert.False(car.L2.activeSelf);
		Play.Teleport(0, 0.75f, 0, 0);
		Play.Wait(1.1f);
		Assert.True(car.L2.activeSelf);
	}

	[Fact]
	public void TheOptimizerShowsThePlayersChunkAndItsNeighbours()
	{
		// true captures Console.Error, where the optimizer's "Changing to" lines appear.
		string log = Play.Output(true, () =>
		{
			Play.Start("Main Scene");
			MainChunk optimizer = Play.Get<MainChunk>("MainOptimizer");
			Play.Wait(0.2f);
			Assert.Equal(0, optimizer.myChunk);
			Assert.NotNull(GameObject.Find("House 1"));
			// Chunk 0 shows its neighbour House 1 but not House 2.
			Assert.Null(GameObject.Find("House 2"));
			GameObject crate = new[] { "big box", "small box", "tall box", "cardboard cover" }.Select(n => GameObject.Find(n + "(Clone)")).First(g => g);
			Play.Teleport(230, 0.75f, 0, 0);
			Play.Wait(0.2f);
			Assert.Equal(2, optimizer.myChunk);
			Assert.Null(GameObject.Find("House 0"));
			// The crate was found while chunk 0 was active, so moving to chunk 2 hides it.
			Assert.False(crate.activeSelf);
			Assert.NotNull(GameObject.Find("burning"));
			Assert.NotNull(GameObject.Find("House 2"));
			Play.Teleport(400, 0.75f, 0, 0);
			Play.Wait(0.2f);
			// x 400 still leaves chunk 2 active, past where the earlier move to x 230 put the
			// player.
			Assert.Equal(2, optimizer.myChunk);
		});
		Assert.Contains("Changing to 0\n", log);
		Assert.Contains("Changing to 2\n", log);
	}

	[Fact]
	public void TheLevelIsDressedAtStart()
	{
		Play.Start("Main Scene");
		Play.Wait(0.1f);
		foreach (string marker in new[] { "Boxes Spawner", "Dumpster Spawner", "Sleigh Spawner", "Sleigh Spawn" })
			Assert.Null(GameObject.Find(marker));
		Assert.NotNull(GameObject.Find("Sleigh(Clone)"));
		Assert.Contains(new[] { "big box", "small box", "tall box", "cardboard cover" }, n => GameObject.Find(n + "(Clone)"));
		Assert.Contains(Enumerable.Range(0, 4), i => GameObject.Find("Dumpster " + i + "(Clone)"));
		// RandomSpawn is gone from the player after placing it; with seed 7 that is x 0.
		Assert.Null(Play.Player.GetComponent<RandomSpawn>());
		Assert.Equal(0, Play.Player.transform.position.x, 2);
		UnityEngine.Random.seed = 2;
		Engine.LoadLevel(2);
		Play.Wait(0.1f);
		// With seed 2 a reload puts the player at x 30 or -30.
		Assert.Contains(new[] { 30f, -30f }, x => Play.Player.transform.position.x == x);
		Assert.NotNull(GameObject.Find("Matchbox"));
		Assert.NotNull(GameObject.Find("Litter"));
		Play.Wait(61);
		Assert.Null(GameObject.Find("Litter"));
	}

	[Fact]
	public void TheCameraFocusesFollowsAndClipsObliquely()
	{
		Play.Start("Main Scene");
		GameObject cam = GameObject.Find("Main Camera");
		Play.Teleport(0, 0.75f, -5, 180);
		Play.Wait(1);
		// Facing -z from z -5, the focus target sits 4.75 ahead and 0.1 up.
		Assert.Equal(new Vector3(0, 0.1f, 4.75f), cam.GetComponent<DOF>().Target.localPosition);

		Play.Teleport(0, 0.75f, 0, 0);
		Play.Mouse(340, 300);
		Play.Wait(0.3f);
		Play.Hold("mouse0");
		Play.Wait(0.1f);
		Play.Teleport(3, 0.75f, 3, 0);
		Engine.Frame();
		// While mouse0 is held, the camera stays on Dummy as the player moves, and the snow cloud
		// follows the player.
		Assert.Equal(GameObject.Find("Dummy").transform.position, cam.transform.position);
		Assert.Equal(Play.Player.transform.position, GameObject.Find("Snow Cloud").transform.position);

		Camera mirror = Play.Get<Camera>("Reflection Camera");
		Matrix4x4 plain = Matrix4x4.Perspective(60, 800f / 600, 0.3f, 1000), oblique = mirror.projectionMatrix;
		// Matrix4x4's indexer is column-major (index = row + 4 * column), so i % 4 == 2 picks the
		// third row. That row, which the oblique clip rewrites, is the only one allowed to differ
		// from a plain 60-degree perspective.
		for (int i = 0; i < 16; i++)
			if (i % 4 != 2) Assert.Equal(plain[i], oblique[i]);
		Assert.NotEqual(plain[10], oblique[10]);
		mirror.fieldOfView = 90;
		// One frame after fieldOfView changes, the matrix is rebuilt from the new value.
		Engine.Frame();
		Assert.Equal(Matrix4x4.Perspective(90, 800f / 600, 0.3f, 1000)[0], mirror.projectionMatrix[0]);
	}

	[Fact]
	public void TheObliqueMatrixPutsItsNearPlaneOnTheClipPlane()
	{
		Play.Start("Main Scene");
		ObliqueNear near = Play.Get<ObliqueNear>("Reflection Camera");
		Vector4 plane = new Vector4(0, 1, 0.5f, -2);
		Matrix4x4 m = near.CalculateObliqueMatrix(Matrix4x4.Perspective(60, 1, 0.3f, 100), plane);
		// A projection's near plane is row 2 plus row 3, read here column by column. It must match
		// the clip plane up to a scale, so with the plane (0, 1, 0.5, -2), z must be 0.5 * scale
		// and w -2 * scale.
		Vector4 nearPlane = new Vector4(m[2] + m[3], m[6] + m[7], m[10] + m[11], m[14] + m[15]);
		float scale = nearPlane.y / plane.y;
		Assert.Equal(plane.z * scale, nearPlane.z, 4);
		Assert.Equal(plane.w * scale, nearPlane.w, 4);
		Assert.Equal(0, nearPlane.x, 4);
	}

	[Fact]
	public void FlamesFlickerTagsPassMeshesRefreshAndLayCheckFollows()
	{
		Play.Start("Main Scene");
		Play.Tap("2");
		Play.Wait(0.5f);
		GameObject flame = Play.Of<NewCharacterController>().LM.Flame;
		flame.SetActive(true);
		Burn fire = Play.Get<Burn>("burning");
		for (int i = 0; i < 60; i++)
		{
			Engine.Frame();
			Assert.InRange(flame.transform.localScale.y, 0.8f, 1.2f);
			Assert.InRange(flame.GetComponent<Light>().intensity, 0.8f, 1f);
			// The fire's light may not exceed its remaining fuel fraction.
			Assert.InRange(fire.light.intensity, 0, fire.Fuel / fire.InitialFuel);
		}
		Assert.NotEqual(1, flame.transform.localScale.y);

		Assert.Equal("Protection2", GameObject.Find("Fence Part").tag);
		OptimizeMesh flag = Play.Get<OptimizeMesh>("Flag");
		// The flag's bounds start at (1, 1, 0.2), and the test expects them to widen to 3 one
		// frame after a vertex moves.
		Assert.Equal(new Vector3(1, 1, 0.2f), flag.mesh.bounds.size);
		flag.mesh.vertices[1] = new Vector3(3, 0.5f, 0);
		Engine.Frame();
		Assert.Equal(3, flag.mesh.bounds.size.x);

		Play.Teleport(30, 0.75f, 5, 0);
		Play.Wait(0.1f);
		Assert.Equal(Play.Player.transform.position, Play.Get<LayCheck>("Lay Check").transform.position);
	}

	[Fact]
	public void TheWinSceneMusicStartsLateAndEscapeQuits()
	{
		Play.Start("Win");
		AudioSource music = Play.Get<AudioSource>("Music");
		// The win music starts 64 seconds in.
		Assert.Equal(64, music.time);
		Assert.True(music.isPlaying);
		Play.Tap("escape");
		Assert.True(Engine.Quitting);
	}
}
