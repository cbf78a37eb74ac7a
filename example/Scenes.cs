/*
 * Builds every scene in code. Register hands the four builders to Engine in a fixed order, and
 * Engine.LoadLevel later runs one of them by index, holding back Awake until the builder returns.
 * Each builder makes GameObjects through small helpers that attach colliders, renderers, sounds,
 * bodies and animations. It then fills the fields that the game's behaviours read, as a scene file
 * would. Objects passed to Engine.Prefab leave the scene and only serve as templates for copies.
 * The layer constants feed both the objects' layers and the bit masks given to raycasting scripts.
 */
using System.Collections.Generic;
using UnityEngine;

// The game's four scenes built in code, each object wired as the inspector would; art is blank.
public static class Scenes
{
	/// <summary>
	/// Layer numbers; a mask bit is 1 shifted left by the layer, so Player 10 gives 1024 and Hands
	/// 12 gives 4096. Layer 2 is Unity's built-in Ignore Raycast layer.
	/// </summary>
	public const int Player = 10, SmallProps = 11, Hands = 12, HeavyProps = 13, IgnoreRaycast = 2;

	/// <summary>
	/// The order of these calls fixes the level indices: Main Menu 0, Loading 1, Main Scene 2, Win
	/// 3. Program's LoadLevel(0) therefore opens the menu, and reordering these calls changes every
	/// load by index.
	/// </summary>
	public static void Register()
	{
		Engine.AddScene("Main Menu", MainMenuScene);
		Engine.AddScene("Loading", LoadingScene);
		Engine.AddScene("Main Scene", MainScene);
		Engine.AddScene("Win", WinScene);
	}

	/// <summary>
	/// The parent is set before localPosition, so x, y and z are offsets from the parent when there
	/// is one and world coordinates otherwise; the layer defaults to 0, the Default layer.
	/// </summary>
	static GameObject Make(string name, float x, float y, float z, GameObject parent = null, int layer = 0)
	{
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.SetParent(parent.transform);
		g.transform.localPosition = new Vector3(x, y, z);
		g.layer = layer;
		return g;
	}

	static BoxCollider Box(GameObject g, float x, float y, float z, bool trigger = false)
	{
		BoxCollider box = g.AddComponent<BoxCollider>();
		box.size = new Vector3(x, y, z);
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// With no materials, the renderer gets one fresh material named after its object, so no two
	/// renderers share one; materials that are passed in fill the renderer's slots in the order
	/// given.
	/// </summary>
	static MeshRenderer Look(GameObject g, params Material[] materials)
	{
		MeshRenderer r = g.AddComponent<MeshRenderer>();
		if (materials.Length > 0) r.materials = materials;
		else r.material = new Material(g.name);
		return r;
	}

	static Material Paint(string name, Color color)
	{
		Material m = new Material(name);
		m.color = color;
		return m;
	}

	/// <summary>
	/// The clip gets the given name and a length in seconds, and every other AudioSource setting
	/// keeps its default, so callers set playOnAwake themselves, as WinScene does.
	/// </summary>
	static AudioSource Sound(GameObject g, string clip, float length)
	{
		AudioSource a = g.AddComponent<AudioSource>();
		a.clip = new AudioClip(clip, length);
		return a;
	}

	static Animation Clip(GameObject g, string clip, float length)
	{
		Animation a = g.AddComponent<Animation>();
		a.AddClip(new AnimationClip(clip, length), clip);
		return a;
	}

	static Rigidbody Body(GameObject g, float drag = 0)
	{
		Rigidbody rb = g.AddComponent<Rigidbody>();
		rb.drag = drag;
		return rb;
	}

	/// <summary>
	/// A loose physics object at the scene root: a cube collider with edges of the given size, a
	/// rigidbody with zero drag and its own default material.
	/// </summary>
	static GameObject Prop(string name, float x, float y, float z, int layer, float size)
	{
		GameObject g = Make(name, x, y, z, null, layer);
		Box(g, size, size, size);
		Body(g);
		Look(g);
		return g;
	}

	/// <summary>
	/// One shared opaque orange-yellow, assigned to every hover field of the main menu.
	/// </summary>
	static Color Hover = new Color(1, 0.8f, 0.2f, 1);

	/// <summary>
	/// A menu label: a TextMesh with a 4 by 0.8 by 0.2 box collider around it. An inactive label
	/// still exists and is wired into the menu, but stays hidden until it is switched on.
	/// </summary>
	static TextMesh Text(string name, string text, float y, bool active)
	{
		GameObject g = Make(name, 0, y, 0);
		TextMesh t = g.AddComponent<TextMesh>();
		t.text = text;
		Box(g, 4, 0.8f, 0.2f);
		g.SetActive(active);
		return t;
	}

	/// <summary>
	/// Start, Options and Quit are active at y 1, 0 and -1. The option labels start inactive at y 3
	/// down to -3, overlapping those same heights.
	/// </summary>
	static void MainMenuScene()
	{
		// The camera stands 10 units behind the labels at z 0 and, with no rotation, faces +z.
		// Engine.Screen prints a TextMesh only when its screen z is positive, so these labels
		// appear in the dump.
		GameObject cam = Make("Main Camera", 0, 0, -10);
		// The MainCamera tag is what Camera.main looks for, and Engine.Screen reads the view
		// through Camera.main.
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		MainMenu menu = cam.AddComponent<MainMenu>();
		menu.BloomEffect = cam.AddComponent<Bloom>();
		menu.DOFEffect = cam.AddComponent<DepthOfField34>();
		menu.CMBEffect = cam.AddComponent<CameraMotionBlur>();
		GameObject sun = Make("Sun", 0, 50, 0);
		menu.SunTR = sun.transform;
		menu.Sun = sun.AddComponent<Light>();
		menu.StreetLightGO = Make("Street Light", 5, 3, 5).AddComponent<Light>();
		menu.FogDay = new Color(0.7f, 0.75f, 0.8f, 1);
		menu.FogNight = new Color(0.05f, 0.05f, 0.1f, 1);
		menu.StartText = Text("Start", "Start", 1, true);
		menu.OptionsText = Text("Options", "Options", 0, true);
		menu.QuitText = Text("Quit", "Quit", -1, true);
		menu.BloomText = Text("Bloom", "Bloom", 3, false);
		menu.DOFText = Text("Depth of Field", "Depth of Field", 2, false);
		menu.CMBText = Text("Camera Motion Blur", "Camera Motion Blur", 1, false);
		menu.PopText = Text("PopCount", "Population : 8", 0, false);
		menu.SLText = Text("Street Lights", "Street Lights : On", -1, false);
		menu.GRText = Text("Grim Reaper", "Grim Reaper : On", -2, false);
		menu.BackText = Text("Back", "Back", -3, false);
		menu.StartTextHover = menu.OptionsTextHover = menu.QuitTextHover = menu.BackTextHover = Hover;
		menu.BloomTextHover = menu.DOFTextHover = menu.CMBTextHover = menu.PopTextHover = menu.SLTextHover = menu.GRTextHover = Hover;
	}

	static void LoadingScene()
	{
		// The object sits at viewport (0.5, 0.5), and Engine.Screen scales GUIText positions by
		// the screen size. On the 800 by 600 screen that Engine.Reset sets, the text therefore
		// prints at (400, 300).
		GameObject g = Make("Loading", 0.5f, 0.5f, 0);
		Loading loading = g.AddComponent<Loading>();
		loading.Text = g.AddComponent<GUIText>();
		loading.Text.text = "Loading...";
	}

	static void WinScene()
	{
		GameObject g = Make("Music", 0, 0, 0);
		// The 180-second clip starts playing as soon as the object wakes.
		Sound(g, "Win Music", 180).playOnAwake = true;
		g.AddComponent<Quit>();
	}

	static void MainScene()
	{
		// A unit cube scaled to 600 by 1 by 600 and centred at y -0.5, so the ground's top face
		// lies at y 0, the height from which the tables and props below are placed.
		GameObject ground = Make("Ground", 0, -0.5f, 0);
		ground.tag = "Terrain";
		ground.transform.localScale = new Vector3(600, 1, 600);
		Box(ground, 1, 1, 1);
		Look(ground);
		// The wall is 3 tall and centred at y 1.5, so it rests on the ground.
		GameObject shelter = Make("Shelter", 0, 1.5f, -10);
		shelter.tag = "Protection1";
		Box(shelter, 6, 3, 0.5f);
		Look(shelter);
		GameObject rope = Make("Rope", -10, 5, 0);
		rope.tag = "Rope";
		Box(rope, 0.2f, 10, 0.2f);
		GameObject pop = Make("Pop", 10, 0.5f, 0);
		pop.tag = "Pop";
		Box(pop, 1, 1, 1);

		GameObject sun = Make("Sun", 0, 100, 0);
		sun.transform.localRotation = Quaternion.Euler(30, 0, 0);
		Light sunLight = sun.AddComponent<Light>();
		// The reaper starts far outside the map, at -100000 on each axis; WorldControl receives
		// its transform and renderer further down.
		GameObject reaper = Make("Grim Reaper", -100000, -100000, -100000);
		MeshRenderer reaperLook = Look(reaper);
		Make("_GameJoltAPIManager", 0, 0, 0).AddComponent<GameJoltAPIManager>();

		// The player, its camera, hands and HUD.
		GameObject fps = Make("First Person Controller", 0, 1, 0, null, Player);
		fps.tag = "Player";
		// Drag 20 and frozen rotation keep collisions from spinning or tipping the body. The
		// capsule is 1.5 tall, so it reaches 0.75 above and below the player's centre.
		Rigidbody fpsBody = Body(fps, 20);
		fpsBody.freezeRotation = true;
		CapsuleCollider capsule = fps.AddComponent<CapsuleCollider>();
		capsule.radius = 0.2f;
		capsule.height = 1.5f;
		NewCharacterController ncc = fps.AddComponent<NewCharacterController>();
		PlayerTemperature pt = fps.AddComponent<PlayerTemperature>();
		WorldControl wc = fps.AddComponent<WorldControl>();
		MouseLook yaw = fps.AddComponent<MouseLook>();
		ncc.PlayerTemp = pt;
		ncc.Footsteps = Sound(Make("Footsteps", 0, 0, 0, fps), "Footsteps", 0.5f);
		ncc.FootstepsRun = Sound(Make("Footsteps Run", 0, 0, 0, fps), "Footsteps Run", 0.4f);
		// Layers 0, 11 and 13 (Default, SmallProps and HeavyProps) give 1 + 2048 + 8192 = 10241.
		ncc.LayLayerMask = (1 << 0) | (1 << SmallProps) | (1 << HeavyProps);
		// The feet trigger sits at local y -0.75, the bottom of the 1.5-tall capsule, and reports
		// to the controller through FeetCollider.
		GameObject feet = Make("Feet", 0, -0.75f, 0, fps, Player);
		Box(feet, 0.3f, 0.1f, 0.3f, true);
		feet.AddComponent<FeetCollider>().CharController = ncc;

		// Yaw and pitch are split. The MouseLook on the body keeps its default MouseX axis and
		// turns the whole player left and right. This Dummy child, set to MouseY, tilts only
		// itself, and the camera and hands under it tilt with it.
		GameObject dummy = Make("Dummy", 0, 0.6f, 0, fps, Player);
		MouseLook pitch = dummy.AddComponent<MouseLook>();
		pitch.axes = MouseLook.RotationAxes.MouseY;
		ncc.MouseY = pitch;
		GameObject cam = Make("Main Camera", 0, 0, 0, dummy, Player);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		ncc.MainCamera = cam.transform;
		DOF dof = cam.AddComponent<DOF>();
		dof.Target = Make("DOF Target", 0, 0, 5, cam).transform;
		cam.AddComponent<CameraEffectsLoader>();
		cam.AddComponent<Bloom>();
		cam.AddComponent<DepthOfField34>();
		cam.AddComponent<CameraMotionBlur>();
		MainCameraFollowFPS follow = cam.AddComponent<MainCameraFollowFPS>();
		follow.Dummy = dummy.transform;
		// The follow script starts disabled; both Grab hands receive a reference to it below.
		follow.enabled = false;

		// The hands frame is a child of the camera on the Hands layer, so it moves with the view.
		GameObject frame = Make("Hands Frame", 0, -0.3f, 0, cam, Hands);
		HandsFrameAdjust hfa = frame.AddComponent<HandsFrameAdjust>();
		ncc.HFA = hfa;
		ncc.HandsFrame = frame;
		// The default raycast mask with bits 10 and 12 cleared (1024 | 4096 = 5120). Rays cast
		// with it pass through the player's own colliders and the hands.
		hfa.myLayerMask = Physics.DefaultRaycastLayers & ~((1 << Player) | (1 << Hands));
		hfa.MouseXComp = yaw;
		hfa.MouseYComp = pitch;
		hfa.HandsTarget = Make("Hands Target", 0, 0, 3, frame).transform;
		hfa.CharController = ncc;
		hfa.PlayerTemp = pt;
		// The two ray origins sit 0.3 ahead of the frame and 0.3 to each side, the same x as Arm 1
		// and Arm 2.
		hfa.RaycastPos1 = Make("Raycast Pos 1", -0.3f, 0, 0.3f, frame).transform;
		hfa.RaycastPos2 = Make("Raycast Pos 2", 0.3f, 0, 0.3f, frame).transform;
		hfa.Arm1 = Make("Arm 1", -0.3f, 0.3785207f, 0.3f, frame, Hands).transform;
		hfa.Arm2 = Make("Arm 2", 0.3f, 0.2528546f, 0.3f, frame, Hands).transform;
		hfa.ForeArm1 = ForeArm("Fore Arm 1", hfa.Arm1.gameObject);
		hfa.ForeArm2 = ForeArm("Fore Arm 2", hfa.Arm2.gameObject);

		// The syncer lives on the frame; both Grab hands receive it later, and it in turn receives
		// the left and right hand.
		GrabSyncer syncer = frame.AddComponent<GrabSyncer>();
		syncer.PlayerTemp = pt;
		syncer.EatingSound = Sound(Make("Eating Sound", 0, 0, 0, frame), "Eating", 2);
		GameObject crumbs = Make("Eat Particles", 0, -0.2f, 0.3f, frame);
		syncer.EatParticles = crumbs.AddComponent<ParticleSystem>();
		crumbs.AddComponent<Renderer>();
		syncer.ExamineGUI = new GUIStyle();

		// The matchstick hands are fully wired first and switched off only at the end of this
		// block.
		GameObject matchHands = Make("Matchstick Hands", 0, -0.3f, 0, cam, Hands);
		LightMatchstick lm = matchHands.AddComponent<LightMatchstick>();
		ncc.LM = lm;
		ncc.MatchstickHands = matchHands.transform;
		lm.NCC = ncc;
		lm.objectAnimation = new AnimationClip("Strike", 1.8f);
		// The same clip object goes to LightMatchstick and, under the name Strike, into the
		// Animation on this object.
		matchHands.AddComponent<Animation>().AddClip(lm.objectAnimation, "Strike");
		Sound(matchHands, "Match", 1);
		lm.LightMatchSound = new AudioClip("Light Match", 1);
		lm.SlideSound = new AudioClip("Slide", 0.3f);
		lm.MatchstickCounterStyle = new GUIStyle();
		GameObject match = Make("Matchstick", 0, 0, 0.6f, matchHands, Hands);
		Box(match, 0.05f, 0.05f, 0.3f);
		Look(match);
		lm.Matchstick = match;
		lm.MatchstickLighter = match.AddComponent<Lighter>();
		// The flame is a child of the matchstick and starts switched off.
		GameObject flame = Make("Flame", 0, 0, 0.15f, match, Hands);
		flame.AddComponent<Flame>();
		flame.AddComponent<FlameFlicker>();
		flame.AddComponent<Light>();
		Look(flame);
		flame.SetActive(false);
		lm.Flame = flame;
		lm.SlideSparks = Make("Slide Sparks", 0, 0, 0.6f, matchHands).AddComponent<ParticleEmitter>();
		lm.LightSparks = Make("Light Sparks", 0, 0, 0.6f, matchHands).AddComponent<ParticleEmitter>();
		// Despawn is added before Engine.Prefab takes the spent match out of the scene, so every
		// copy made from this template carries Despawn too.
		GameObject spent = Prop("Spent Match", 0, 0, 0, SmallProps, 0.05f);
		spent.AddComponent<Despawn>();
		lm.MatchstickRB = Engine.Prefab(spent);
		matchHands.SetActive(false);

		// Index 0 is the left hand and 1 the right. Each hand is a trigger on the Ignore Raycast
		// layer, offset 0.3 to its own side of the frame.
		Grab left = Hand("Left Hand", -0.3f, frame, 0);
		Grab right = Hand("Right Hand", 0.3f, frame, 1);
		syncer.LGrab = left;
		syncer.RGrab = right;
		// Both hands share every scene reference; they differ only in index, side and finger
		// objects.
		foreach (Grab g in new Grab[] { left, right })
		{
			g.FPSController = fps.transform;
			g.MainCamera = cam.transform;
			g.MainCameraFollow = follow;
			g.Dummy = dummy.transform;
			g.DummyLook = pitch;
			g.Syncer = syncer;
			g.LightMatch = lm;
		}

		GameObject upper = Make("Upper Eyelid", 0, 0.2f, 0.4f, cam);
		GameObject lower = Make("Lower Eyelid", 0, -0.2f, 0.4f, cam);
		Look(upper);
		Look(lower);
		wc.UpperLidAnim = Clip(upper, "Upper Eyelid", 1);
		wc.LowerLidAnim = Clip(lower, "Lower Eyelid", 1);
		pt.UpperLid = upper.transform;
		pt.LowerLid = lower.transform;
		pt.UpperLidWhite = new Material("Upper Lid White");
		pt.LowerLidWhite = new Material("Lower Lid White");
		GameObject deathCam = Make("Death Camera", 0, 0, 0, cam);
		wc.DeathCamera = deathCam.AddComponent<Camera>();
		wc.DeathCamera.enabled = false;
		// Both overlays start fully transparent, so Engine.Screen lists them at alpha 0.00 until
		// their colour changes.
		pt.DamageScreen = Overlay("Damage Screen", cam);
		pt.FreezeScreen = Overlay("Freeze Screen", cam);
		pt.Compass = Make("Compass", 0.3f, -0.3f, 0.5f, cam).transform;
		pt.Compass2 = Make("Compass Needle", 0, 0, 0, pt.Compass.gameObject).transform;
		pt.SnowParticles = Make("Snow", 0, 5, 0, fps).AddComponent<ParticleEmitter>();
		pt.WindSource = Sound(Make("Wind", 0, 0, 0, fps), "Wind", 60);
		pt.JingleBells = new AudioClip("Jingle Bells", 30);
		// This is the same mask as the hands frame's: the Player and Hands layers are excluded.
		pt.RayMask = Physics.DefaultRaycastLayers & ~((1 << Player) | (1 << Hands));
		pt.SurvivedForGUI = new GUIStyle();
		pt.ThermometerTexture = new Texture2D("Thermometer");
		pt.ThermometerRedTexture = new Texture2D("Thermometer Red");
		pt.ThermometerBlueTexture = new Texture2D("Thermometer Blue");
		pt.ThermometerBarTexture = new Texture2D("Thermometer Bar");
		pt.ThermometerMat = new Material("Thermometer");
		pt.ThermometerBarMat = new Material("Thermometer Bar");
		pt.HungerBarTexture = new Texture2D("Hunger Bar");
		pt.HungerBarRedTexture = new Texture2D("Hunger Bar Red");
		pt.HungerBarYellowTexture = new Texture2D("Hunger Bar Yellow");
		pt.HungerBarMat = new Material("Hunger Bar");

		wc.Sun = sunLight;
		wc.SunTR = sun.transform;
		wc.FogDay = new Color(0.7f, 0.75f, 0.8f, 1);
		wc.FogNight = new Color(0.05f, 0.05f, 0.1f, 1);
		wc.PlayerTemp = pt;
		wc.OutlineAdjustMats = new Material[] { new Material("Outline") };
		wc.GrimRipper = reaper.transform;
		wc.GrimRipperRend = reaperLook;
		wc.DeathSound = Sound(Make("Death Sound", 0, 0, 0, fps), "Death", 2);
		wc.Heartbeats = Sound(Make("Heartbeats", 0, 0, 0, fps), "Heartbeats", 5);
		wc.MusicSource = Sound(Make("Music", 0, 0, 0, fps), "Music", 120);
		// Musics and MusicVolume are built in step, two entries each: Winter with 0.5 and Night
		// with 0.4.
		wc.Musics = new AudioClip[] { new AudioClip("Winter", 120), new AudioClip("Night", 90) };
		wc.MusicVolume = new float[] { 0.5f, 0.4f };
		wc.NCC = ncc;
		wc.HelpGUI = new GUIStyle();

		GameObject lockAxis = Make("Lay Axis Lock", 0, 0, 0);
		ncc.LayAxisLock = lockAxis.transform;
		// The HeavyProps layer puts the lay check inside LayLayerMask, and its kinematic body
		// keeps gravity and collisions from moving it.
		GameObject layCheck = Make("Lay Check", 0, 1, 0, null, HeavyProps);
		layCheck.AddComponent<LayCheck>().FPS = fps.transform;
		Box(layCheck, 0.6f, 0.4f, 1.8f, true);
		Body(layCheck).isKinematic = true;

		// Within reach of the hands: a matchbox on the right, food on the left.
		Table(1, 0);
		// The tables at x 1 and -1 stand 0.7 tall on the ground. The matchbox and food are made at
		// y 0.8, just above the top face, and their rigidbodies let them drop onto it.
		Table(-1, 0);
		Prop("Matchbox", 1, 0.8f, 0.2f, SmallProps, 0.15f);
		Food("Bread", -1, -0.2f, Paint("Bread", new Color(0.9f, 0.8f, 0.6f, 1)));
		Food("PizzaCrust", -1, 0.2f, Paint("Crust", new Color(0.9f, 0.7f, 0.4f, 1)), Paint("Cheese", new Color(1, 0.9f, 0.5f, 1)), Paint("Tomato", new Color(0.8f, 0.2f, 0.1f, 1)));
		// For the crate, size 0.6 makes its unit cube 0.6 across. Centred at y 0.3, it rests on
		// the ground; being unlit, it gets a rigidbody and 120 fuel.
		Burnable("Crate", 4, 0.3f, -4, 0.6f, false);
		Burnable("burning", 5, 0.5f, 5, 1, true);

		// The town: chunks, snowmen, a car, markers and lamps.
		GameObject optimizer = Make("MainOptimizer", 0, 0, 0);
		optimizer.AddComponent<MainChunk>().FPS = fps.transform;
		List<Chunk> chunks = new List<Chunk>();
		// The three chunks sit at x 0, 100 and 200, each a 100 by 100 by 600 trigger on HeavyProps
		// under the optimizer. Each has one house, 20 units along x and z from its centre, listed
		// for disabling.
		for (int i = 0; i < 3; i++)
		{
			GameObject c = Make("Chunk " + i, 100 * i, 0, 0, optimizer, HeavyProps);
			Box(c, 100, 100, 600, true);
			Chunk chunk = c.AddComponent<Chunk>();
			GameObject house = Make("House " + i, 100 * i + 20, 2, 20);
			Box(house, 4, 4, 4);
			chunk.DisableSpecific = new Transform[] { house.transform };
			chunk.DisableRend = new MeshRenderer[] { Look(house) };
			chunks.Add(chunk);
		}
		// The neighbours form a line: chunk 0 links to 1, chunk 1 to both 0 and 2, and chunk 2 to
		// 1.
		chunks[0].Neighbours = new Chunk[] { chunks[1] };
		chunks[1].Neighbours = new Chunk[] { chunks[0], chunks[2] };
		chunks[2].Neighbours = new Chunk[] { chunks[1] };

		// The snowman gets two material slots, Coat and then Snow, plus RandomCoat's coat list.
		// Engine.Prefab then removes it from the scene, so Population receives only the template's
		// transform.
		GameObject snowman = Make("Snowman", 0, 0, 0);
		snowman.AddComponent<RandomCoat>().Coats = new Material[] { Paint("Red Coat", new Color(0.8f, 0.1f, 0.1f, 1)), Paint("Blue Coat", new Color(0.1f, 0.2f, 0.8f, 1)) };
		Look(snowman, new Material("Coat"), new Material("Snow"));
		Population population = Make("Population", 0, 0, 0).AddComponent<Population>();
		population.FPS = fps.transform;
		population.WC = wc;
		population.SnowManPrefab = Engine.Prefab(snowman).transform;
		Path path = new Path();
		path.TR = Make("Path", 20, 0, 30).transform;
		string[] points = { "0Start", "Point", "Point", "End" };
		path.WayPoints = new WayPoint[points.Length];
		// The waypoints are children of the path at local x 0, 20, 40 and 60, so in the world they
		// run from x 20 to 80 at z 30.
		for (int i = 0; i < points.Length; i++)
		{
			path.WayPoints[i] = new WayPoint();
			path.WayPoints[i].TR = Make(points[i], 20 * i, 0, 0, path.TR.gameObject).transform;
		}
		population.Paths = new Path[] { path };

		// The car is a kinematic trigger with a 600-second Drive clip and two headlights 2 ahead
		// and 0.8 to each side.
		GameObject car = Make("Car", 0, 1, -40);
		Box(car, 2, 1.5f, 4, true);
		Body(car).isKinematic = true;
		Look(car);
		Clip(car, "Drive", 600);
		Car carScript = car.AddComponent<Car>();
		carScript.L1 = Make("Head Light L", -0.8f, 0, 2, car);
		carScript.L2 = Make("Head Light R", 0.8f, 0, 2, car);
		carScript.L1.AddComponent<Light>();
		carScript.L2.AddComponent<Light>();
		car.AddComponent<CarHit>();

		// Four crate templates with edge 1 and four dumpster templates with edge 1.5 are each made
		// into a prefab. They go to the two spawners as arrays.
		GameObject[] crates = new GameObject[4];
		string[] crateNames = { "big box", "small box", "tall box", "cardboard cover" };
		for (int i = 0; i < 4; i++) crates[i] = Engine.Prefab(Prop(crateNames[i], 0, 0, 0, HeavyProps, 1));
		Make("Boxes Spawner", 20, 0.5f, -20).AddComponent<BoxesSpawnerStart>().GOs = crates;
		GameObject[] bins = new GameObject[4];
		for (int i = 0; i < 4; i++) bins[i] = Engine.Prefab(Prop("Dumpster " + i, 0, 0, 0, HeavyProps, 1.5f));
		Make("Dumpster Spawner", -20, 0.75f, -20).AddComponent<DumpsterSpawner>().GOs = bins;
		GameObject sleigh = Make("Sleigh", 0, 0, 0);
		Box(sleigh, 2, 1, 3);
		Look(sleigh);
		// The handle is built at the root and then parented. Because the sleigh sits at the
		// origin, the handle's position (0, 0.8, 1.6) is the same in world and local terms. Its
		// kinematic body keeps it fixed, and Engine.Prefab on the sleigh takes the handle along,
		// because Prefab recurses through children.
		GameObject handle = Prop("sleigh handle", 0, 0.8f, 1.6f, HeavyProps, 0.3f);
		handle.rigidbody.isKinematic = true;
		handle.transform.SetParent(sleigh.transform);
		SleighSpawner sleighs = Make("Sleigh Spawner", 0, 0, 0).AddComponent<SleighSpawner>();
		sleighs.Sleigh = Engine.Prefab(sleigh).transform;
		sleighs.Spawns = new Transform[] { Make("Sleigh Spawn", -30, 0.5f, 10).transform, Make("Sleigh Spawn", -30, 0.5f, -10).transform };
		// Two more matchboxes lie on the ground at x 60 and 120, each with
		// MatchstickDespawnerChance.
		Prop("Matchbox", 60, 0.1f, 5, SmallProps, 0.15f).AddComponent<MatchstickDespawnerChance>();
		Prop("Matchbox", 120, 0.1f, 5, SmallProps, 0.15f).AddComponent<MatchstickDespawnerChance>();
		RandomSpawn spawn = fps.AddComponent<RandomSpawn>();
		spawn.Spawns = new Transform[] { Make("Spawn", 0, 1, 0).transform, Make("Spawn", 30, 1, 0).transform, Make("Spawn", -30, 1, 0).transform };

		// KillLamps sits on the lamp root, and its two point lights are children 4 units above it.
		GameObject lamp = Make("Street Lamp", 5, 0, 10);
		lamp.AddComponent<KillLamps>();
		Make("Point light", 0, 4, 0, lamp).AddComponent<Light>();
		Make("Point light", 0, 4, 1, lamp).AddComponent<Light>();
		Make("Litter", 3, 0.1f, 3).AddComponent<Despawn>();
		// The fence root carries the Protection2 tag and PassTags, while its two 2 by 2 by 0.2
		// panels, at x -1 and 1, hold the colliders.
		GameObject fence = Make("Fence", -5, 1, 10);
		fence.tag = "Protection2";
		fence.AddComponent<PassTags>();
		Box(Make("Fence Part", -1, 0, 0, fence), 2, 2, 0.2f);
		Box(Make("Fence Part", 1, 0, 0, fence), 2, 2, 0.2f);
		// The flag's mesh is a single triangle of three vertices, and OptimizeMesh recalculates
		// its bounds every Update.
		GameObject flag = Make("Flag", -5, 3, 10);
		Mesh mesh = new Mesh();
		mesh.vertices = new Vector3[] { new Vector3(0, 0, 0), new Vector3(1, 0.5f, 0), new Vector3(0, 1, 0.2f) };
		flag.AddComponent<OptimizeMesh>().mesh = mesh;
		Make("Snow Cloud", 0, 20, 0).AddComponent<FollowTransform>().targetTransform = fps.transform;
		GameObject mirror = Make("Reflection Camera", 0, 2, -5);
		mirror.AddComponent<Camera>();
		mirror.AddComponent<ObliqueNear>().plane = Make("Ice", 0, 0, 0).transform;
	}

	/// <summary>
	/// A forearm 0.3 ahead of its arm on the Hands layer. It carries both a thin capsule along z
	/// (direction 2) and a 0.1 cube collider.
	/// </summary>
	static Transform ForeArm(string name, GameObject arm)
	{
		GameObject g = Make(name, 0, 0, 0.3f, arm, Hands);
		CapsuleCollider c = g.AddComponent<CapsuleCollider>();
		c.radius = 0.05f;
		c.height = 0.3f;
		c.direction = 2;
		Box(g, 0.1f, 0.1f, 0.1f);
		return g.transform;
	}

	/// <summary>
	/// Each hand is a 0.4 by 0.8 by 0.8 trigger, 0.9 ahead of the frame, with three finger bones
	/// 0.05 apart. GrabBonesRotations holds six values for those three bones.
	/// </summary>
	static Grab Hand(string name, float x, GameObject frame, int index)
	{
		GameObject g = Make(name, x, -0.2f, 0.9f, frame, IgnoreRaycast);
		Box(g, 0.4f, 0.8f, 0.8f, true);
		Grab grab = g.AddComponent<Grab>();
		grab.HandIndex = index;
		grab.GrabBones = new Transform[] { Make("Finger 1", 0, 0, 0.1f, g).transform, Make("Finger 2", 0.05f, 0, 0.1f, g).transform, Make("Finger 3", 0.1f, 0, 0.1f, g).transform };
		grab.GrabBonesRotations = new float[] { 0, 40, 0, 45, 0, 50 };
		return grab;
	}

	/// <summary>
	/// A GUITexture on a child of parent, white with alpha 0, so it stays invisible until its
	/// colour changes.
	/// </summary>
	static GUITexture Overlay(string name, GameObject parent)
	{
		GUITexture t = Make(name, 0, 0, 0, parent).AddComponent<GUITexture>();
		t.color = new Color(1, 1, 1, 0);
		return t;
	}

	/// <summary>
	/// Centred at y 0.35 with a height of 0.7, so the table stands on the ground and its top lies
	/// at 0.7.
	/// </summary>
	static void Table(float x, float z)
	{
		GameObject t = Make("Table", x, 0.35f, z);
		Box(t, 0.6f, 0.7f, 0.8f);
		Look(t);
	}

	/// <summary>
	/// Food is a SmallProps body tagged Food with a 0.15 by 0.1 by 0.15 box, and all three cooked
	/// colours are the same brown. The given materials become its renderer slots, so the pizza
	/// crust has three.
	/// </summary>
	static void Food(string name, float x, float z, params Material[] materials)
	{
		GameObject g = Make(name, x, 0.8f, z, null, SmallProps);
		g.tag = "Food";
		Box(g, 0.15f, 0.1f, 0.15f);
		Body(g);
		Look(g, materials);
		Food food = g.AddComponent<Food>();
		food.CookedColor = food.CookedColor1 = food.CookedColor2 = new Color(0.6f, 0.35f, 0.1f, 1);
	}

	/// <summary>
	/// Every burnable gets a unit box, a light, a 10-second fire sound and Burn. A lit one adds a 4
	/// by 2 by 4 trigger instead of a rigidbody and starts with Burn enabled and 600 fuel. An unlit
	/// one gets a rigidbody, 120 fuel and Burn disabled. Scale is set before Burn records it, so
	/// InitialScale is the size on every axis.
	/// </summary>
	static void Burnable(string name, float x, float y, float z, float size, bool lit)
	{
		GameObject g = Make(name, x, y, z);
		Box(g, 1, 1, 1);
		if (lit) Box(g, 4, 2, 4, true);
		else Body(g);
		g.transform.localScale = Vector3.one * size;
		Color color = new Color(0.5f, 0.35f, 0.2f, 1);
		Look(g, Paint(name, color));
		g.AddComponent<Light>();
		Sound(g, "Fire", 10);
		Burn burn = g.AddComponent<Burn>();
		burn.Particles = Make("Fire Particles", 0, 0.5f, 0, g).AddComponent<ParticleEmitter>();
		burn.Fuel = burn.InitialFuel = lit ? 600 : 120;
		burn.InitialScale = g.transform.localScale;
		burn.InitialColor = color;
		burn.enabled = lit;
	}
}
