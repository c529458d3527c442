// The host's part: the game's three scenes and its Resources assets, built in code the way Unity
// would load them (objects, tags, components, wired public fields). Art and sound are blank
// placeholders.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Soomla.Store.SausageDogDiving;

static class Scenes
{
	/// <summary>
	/// The number of character models. It sets both the characters/1 to characters/36 assets and
	/// the 36 slots of the select menu.
	/// </summary>
	const int Characters = 36;

	/// <summary>Where the game's world stands: the camera looks at x 100, so x 70, where the language menu waits closed, is out of view.</summary>
	const float WorldX = 100f;

	/// <summary>
	/// Creates an object at a local position. A root object outside the splash scene is moved
	/// WorldX to the right, while a child keeps the given position relative to its parent. For
	/// example, O("Menu", null, "Menu", 0, 28, 0) in the game scene stands at (100, 28, 0).
	/// </summary>
	static GameObject O(string name, GameObject parent = null, string tag = null, float x = 0, float y = 0, float z = 0)
	{
		// Reads splash, so each scene builder sets that flag before it creates anything.
		if (parent == null && !splash) x += WorldX;
		var g = new GameObject(name);
		if (tag != null) g.tag = tag;
		if (parent != null) g.transform.SetParent(parent.transform, false);
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}
	static GameObject UI(string name, GameObject parent, string tag = null)
	{
		// UI objects get a RectTransform and no position, and they need a parent.
		var g = new GameObject(name, typeof(RectTransform));
		if (tag != null) g.tag = tag;
		g.transform.SetParent(parent.transform, false);
		return g;
	}
	static Mesh Cube()
	{
		var m = new Mesh { name = "Cube" };
		// The eight corners of a unit cube centred on the origin, with one bit of i per axis: i =
		// 5 (binary 101) gives (0.5, -0.5, 0.5). Only vertices are set, and RecalculateBounds
		// gives the mesh a 1 by 1 by 1 box.
		m.vertices = Enumerable.Range(0, 8).Select(i => new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f)).ToArray();
		m.RecalculateBounds();
		return m;
	}
	static GameObject Mesh(GameObject g)
	{
		g.AddComponent<MeshFilter>().sharedMesh = Cube();
		// Each call makes a new material named after the object, and that is the material name
		// show prints.
		g.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = g.name };
		return g;
	}
	/// <summary>A tappable 3-D button: a box mesh with a collider.</summary>
	static GameObject Button(string name, GameObject parent, string tag, float x, float y, float z = 0, bool mesh = true)
	{
		var g = O(name, parent, tag, x, y, z);
		if (mesh) Mesh(g);
		g.AddComponent<BoxCollider>();
		// This is set after the mesh and collider, so the box measures 1.6 by 1 by 0.3 in the
		// parent's units; Panel widens it afterwards.
		g.transform.localScale = new Vector3(1.6f, 1f, 0.3f);
		return g;
	}
	static GameObject Label(string name, GameObject parent, string tag = null, float x = 0, float y = 0, float z = 0)
	{
		var g = O(name, parent, tag, x, y, z);
		// A label has both a TextMesh and a MeshRenderer, so show reports both its text and its
		// renderer state.
		g.AddComponent<TextMesh>().characterSize = 0.1f;
		g.AddComponent<MeshRenderer>();
		return g;
	}
	static void Audio(GameObject g, int n)
	{
		// Clips are named after the object plus an index, such as Menu0 and Menu1, and each is
		// half a second long.
		for (int i = 0; i < n; i++) g.AddComponent<AudioSource>().clip = Clip(g.name + i);
	}
	static AudioClip Clip(string name) { return new AudioClip { name = name, length = 0.5f }; }
	static Text UIText(string name, GameObject parent, string tag = null) { return UI(name, parent, tag).AddComponent<Text>(); }
	/// <summary>
	/// Every particle system built here gets a three-second start lifetime.
	/// </summary>
	static ParticleSystem Particles(GameObject g) { var p = g.AddComponent<ParticleSystem>(); p.startLifetime = 3f; return p; }

	/// <summary>A character model as the prefabs have it: two sounds on the root, three mesh frames.</summary>
	static GameObject Character(string name, GameObject parent)
	{
		var g = O(name, parent);
		Audio(g, 2);
		for (int i = 0; i < 3; i++) Mesh(O("frame" + i, g));
		return g;
	}

	public static void Register()
	{
		// Scene indices: 0 is the splash, 1 the game and 2 the Example store object.
		Engine.scenes[0] = Splash;
		Engine.scenes[1] = Game;
		Engine.scenes[2] = () => O("Example").AddComponent<Soomla.Store.Example.Example>();
		for (int i = 1; i <= Characters; i++)
		{
			// Copied so each asset builder keeps its own number; if the lambdas captured i, every
			// builder would see 37, the loop's final value.
			int n = i;
			// The model is built when the asset is asked for, and O shifts its root by WorldX
			// unless the splash scene was the last one built.
			Resources.assets["characters/" + n] = Engine.Asset(() => Character(n.ToString(), null));
		}
		// One font per language code, each with a material of the same name.
		foreach (var f in new[] { "EN", "ZHT", "ZHS", "KO", "AR", "TH" })
			Resources.assets[f] = new Font { name = f, material = new Material { name = f } };
	}

	/// <summary>
	/// True while the splash scene's objects are built. Game clears it, so objects made later, such
	/// as instantiated assets, get the WorldX shift.
	/// </summary>
	static bool splash;

	static void Splash()
	{
		splash = true;
		// Splash objects stay around x 0 because splash is already true here.
		var cam = O("SplashCam", null, "SplashCam", 0, 0, -10);
		cam.AddComponent<Camera>();
		O("Splash").AddComponent<SplashScreen>();
		var egg = O("EggBox");
		egg.AddComponent<EggBoxSplash>();
		egg.AddComponent<Animator>();
		// The egg box's parts are placed relative to it: the top half a unit up, the tongue with
		// its LineRenderer half a unit in front, and the words three units to the right.
		O("boxtop", egg, null, 0, 0.5f);
		O("tounge", egg, null, 0, 0, -0.5f).AddComponent<LineRenderer>();
		O("words", egg, null, 3, 0);
	}

	static void Game()
	{
		splash = false;
		// Cameras: the game camera looks along +z at the play area; the world's UI stands at z 0.
		var mainCam = O("MainCamera", null, "MainCamera", 0, 36, -65);
		// With WorldX added, the camera stands at (100, 36, -65), 85 units in front of the play
		// area at z 20.
		mainCam.AddComponent<Camera>();
		mainCam.AddComponent<CamScript>();
		// The coin marker is a child of the camera, so it moves with it: 8 right, 16 up and 40
		// ahead in camera space.
		O("Coin", mainCam, "Coin", 8, 16, 40).AddComponent<coinPosScript>();
		var hsCam = O("HighScoreCam", null, "HighScoreCam", 0, 10, -20);
		hsCam.AddComponent<Camera>();
		var rec = hsCam.AddComponent<Moments.Recorder>();
		rec.m_Width = 64; rec.m_Height = 64; rec.m_FramePerSecond = 10; rec.m_BufferSize = 2f;
		hsCam.AddComponent<HSCamScript>();
		Label("hsName1", hsCam); Label("hsName2", hsCam);
		Label("newhighscoreLabel", O("newhighscore", hsCam));

		// Menu and its buttons.
		var menu = O("Menu", null, "Menu", 0, 28, 0);
		// The menu stands at world (100, 28, 0). The buttons below are placed relative to it, and
		// most of them share the bottomButtons tag.
		var menuScript = menu.AddComponent<MenuScript>();
		Audio(menu, 2);
		O("shadow", Button("playbutton", menu, "bottomButtons", 0, 0));
		Button("storebutton", menu, "bottomButtons", -4, -2);
		Button("sharebutton", menu, "bottomButtons", 4, -2);
		// The popup button hangs under an arrow, which hangs under an anchor at (8, -2) from the
		// menu, so moving or turning either parent carries the button with it.
		var arrow = O("popuparrow", O("popupanchor", menu, null, 8, -2));
		Button("popupbutton", arrow, "bottomButtons", 0, 0);
		// The leaderboard and settings buttons both start at the popup's origin, one on top of the
		// other.
		var popup = O("menupopup", menu, null, 8, -0.5f, -0.5f);
		Button("leaderbutton", popup, "bottomButtons", 0, 0);
		Button("settingsbutton", popup, "bottomButtons", 0, 0);

		// Photo and share.
		var group = O("PhotoGroup", O("PhotoRoot", null, null, 0, 0, -5));
		// PhotoRoot stands at world (100, 0, -5). The holder and the photo sit at (-6, 30) inside
		// its group, so they end up at (94, 30, -5).
		Audio(O("photoholderthing", group, "photoholderthing", -6, 30), 1);
		var photo = O("photo", group, null, -6, 30);
		Mesh(O("PicPlane", O("picframe", photo), "PicPlane"));
		var pbuttons = O("photobuttons", photo, null, 0, -2.5f, -0.5f);
		Button("sharephotobutton", pbuttons, "sharePhotoButton", 1.2f, 0);
		Button("closephotobutton", pbuttons, null, -1.2f, 0);
		O("photoprogressbar", O("progressbarpivot", pbuttons, null, 0, 1), "photoprogressbar");
		Label("sharethisgif", null, "sharethisgif", -6, 34);

		// Tutorial, logo and 3-D labels.
		O("tutorialArrow", null, "tutorialArrow", 0, 10, 20);
		O("tutorialclock", O("tutorialclockholder", null, null, 0, 12, 20), "tutorialclock");
		O("pointer", null, "pointer", 0, 8, 20);
		// The hold label carries a shadow label and a cube as children; the high score popup
		// further down is built the same way.
		var hold = Label("holdLabel", null, "holdLabel", 0, 9, 19);
		Label("holdLabelShadow", hold);
		Mesh(O("Cube", hold));
		O("redBlob", null, "redBlob", 0, 8, 20);
		O("backgroundcolor", null, "backgroundcolor", 0, 30, 30);
		var tut = O("tutorialParent", null, "tutorialParent", 0, 20, 10);
		tut.AddComponent<tutscript>();
		Particles(O("tutorialchar", tut));
		O("tutorialcannon", tut, null, -2, 0); O("tutorialpipe", tut, null, 2, 0);
		O("logo", null, "logo", 0, 45, 0);
		Label("camText", null, "camText", 0, 12, -18);
		var chName = Label("chName", null, "chName", 0, 20, 0);
		Label("chNameShadow", chName);

		// HUD.
		var hud = UI("HUDCanvas", O("HUDRoot"), "HUDCanvas");
		// The HUD canvas is a UI object under HUDRoot, which stands at world (100, 0, 0), and it
		// carries the CanvasManager and a CanvasGroup.
		hud.AddComponent<Canvas>(); hud.AddComponent<CanvasGroup>();
		var canvasManager = hud.AddComponent<CanvasManager>();
		// Both score texts are tagged with their own names and each gets its own CanvasGroup.
		foreach (var n in new[] { "GOScore", "GOHighScore" }) { var t = UIText(n, hud, n); t.gameObject.AddComponent<CanvasGroup>(); }
		UI("moveScoresHere", hud, "moveScoresHere");
		canvasManager.coinsLabel = UIText("GOCoinsText", hud, "GOCoinsText");
		O("coinBonus", hud).AddComponent<CanvasGroup>();

		// Scoring comes before the floor (UpdateScore.Start looks up what Floor.Start hides).
		var tube = O("tube", null, null, 0, 0, 20);
		tube.AddComponent<TubeController>();
		// scoreTrigger sits at (0, 2, 0) inside Tube, which is at tube's origin, so the trigger
		// stands at world (100, 2, 20).
		var score = O("scoreTrigger", O("Tube", tube), "scoreTrigger", 0, 2, 0);
		var us = score.AddComponent<UpdateScore>();
		score.AddComponent<BoxCollider>().isTrigger = true;
		Audio(score, 2);
		us.fastthoops = new[] { Clip("fastthoop") }; us.slowthoops = new[] { Clip("slowthoop") };
		// pipeWall is tagged pipe, like pipeSegment further down.
		O("pipeWall", tube, "pipe", 1.5f, 0).AddComponent<BoxCollider>();
		var mark = O("highScoreMark", null, "highScoreMark", 0, 10, 20);
		Audio(mark, 1);
		O("trophy", mark, null, 2, 0);
		Audio(O("highScoreBalloons", mark, "highScoreBalloons"), 1);
		var popupLabel = Label("highScorePopup", null, "highScorePopup", 0, 15, 18);
		Label("popupShadow", popupLabel);
		Mesh(O("Cube", popupLabel));

		// Game world.
		var moveUp = O("MoveUpStuff");
		var center = O("center", moveUp, "center", 0, 0, 20);
		O("coinsHolder", null, "coinsHolder");
		// Five background pieces stacked 30 apart, at y 40, 70, 100, 130 and 160.
		for (int i = 0; i < 5; i++) O("bgPiece" + i, null, "backGroundPeice", 0, 40 + 30 * i, 40);
		var cannon = O("Cannon", moveUp, "Cannon", -8, 1, 20);
		var cannonManager = cannon.AddComponent<CannonManager>();
		cannon.AddComponent<BoxCollider>();
		var muzzle = O("muzzle", cannon, null, 0, 1);
		Particles(muzzle); Audio(muzzle, 1);
		var floor = O("floor", moveUp, "Floor", 0, -1, 20);
		var floorScript = floor.AddComponent<Floor>();
		floor.AddComponent<BoxCollider>();
		// The floor's Rigidbody is kinematic, so physics does not move it, and the scale below
		// makes the floor 40 by 1 by 40.
		floor.AddComponent<Rigidbody>().isKinematic = true;
		Audio(floor, 1);
		floor.transform.localScale = new Vector3(40, 1, 40);
		var mainGame = O("MainGame", null, "MainGame");
		O("Plane", mainGame);
		O("aboveGround", null, null, 0, 2, 20);
		O("DepthMask", null, "DepthMask", 0, 0, 20);
		var pipeBottom = O("pipeBottom", null, "pipeBottom", 0, -4, 20);
		pipeBottom.AddComponent<pipeExtend>();
		Mesh(O("pipeSegment", pipeBottom, "pipe"));
		var floorBottom = O("floorBottom", null, "floorBottom", 0, -1, 20);
		Audio(floorBottom, 1);
		var hinge = O("floorHinge", floorBottom);
		hinge.AddComponent<animateFloor>();
		O("pipemud2", hinge);
		// Eight floor pieces centred on the hinge: x = i - 4.5 runs from -3.5 for peice_1 to 3.5
		// for peice_8.
		for (int i = 1; i <= 8; i++) O("peice_" + i, hinge, "floorPeice", i - 4.5f, 0);
		O("pipeShadow", null, "pipeShadow", 0, -0.9f, 20);
		var tubeParticles = O("tubeParticles", null, "tubeParticles", 0, 0, 20);
		Particles(tubeParticles); tubeParticles.AddComponent<TubeParticleScript>();
		foreach (var n in new[] { "coinParticles", "coinExplosion" })
		{
			var g = O(n, null, n, 0, 5, 20);
			// Both coin particle systems are capped at five particles.
			Particles(g).maxParticles = 5; g.AddComponent<CoinParticleScript>(); Audio(g, 1);
		}
		Particles(O("speedoExplosion", null, "speedoExplosion", 0, 5, 20));
		var speedoHolder = O("speedoHolder", null, null, 6, 6, 18);
		Audio(speedoHolder, 1);
		O("speedo", O("speedoBox", speedoHolder), "speedo");
		// bird0 gets two mesh frames and bird1 gets three; both share the bird tag and start at
		// world (90, 15, 25).
		foreach (var (n, frames) in new[] { ("bird0", 2), ("bird1", 3) })
		{
			var b = O(n, null, "bird", -10, 15, 25);
			b.AddComponent<birdscript>();
			for (int i = 0; i < frames; i++) Mesh(O("frame" + i, b));
		}

		// The dog: physics off and its script disabled until the cannon fires it.
		var dog = O("Dog", null, "Dog", -8, 3, 20);
		var dogBody = dog.AddComponent<Rigidbody>();
		// With gravity off, a kinematic body and a disabled collider, the dog stays put and
		// touches nothing, and a contact command naming it reports the disabled collider.
		dogBody.useGravity = false; dogBody.isKinematic = true;
		dog.AddComponent<BoxCollider>().enabled = false;
		var fireDog = dog.AddComponent<FireDog>();
		fireDog.enabled = false;
		fireDog.swishes = new[] { Clip("swish") };
		dog.AddComponent<TrailRenderer>();
		Audio(dog, 3);
		dog.AddComponent<AudioHighPassFilter>();
		// The dog's model is character 1, built as its child.
		Character("1", dog);
		// In the shadow chain, shadowHolder is a root at (100, 226.68, 0) and shadowRoot sits at
		// (-8, 0, 20) inside it, so the projector starts at world (92, 226.68, 20).
		O("shadow", O("shadowPivot", O("shadowRoot", O("shadowHolder", null, null, 0, 226.68f), null, -8, 0, 20)), "shadow").AddComponent<projectorscript>();

		// The race; its script starts before the buy button's, which hides the track.
		var trackRoot = O("TrackRoot", null, null, 60, 0, 20);
		Audio(trackRoot, 1);
		var track = O("Track", trackRoot, "Track");
		var racing = track.AddComponent<RacingScript>();
		track.AddComponent<BoxCollider>();
		var finish = O("FinishLine", track, null, 10, 0);
		finish.AddComponent<RaceWon>();
		finish.AddComponent<BoxCollider>().isTrigger = true;
		// The racer prefab differs from the scene's dog: its Rigidbody keeps the default physics,
		// and its collider and FireDog are enabled. It is also tagged Dog.
		racing.player = Engine.Asset(() =>
		{
			var r = O("racer", null, "Dog");
			r.AddComponent<Rigidbody>(); r.AddComponent<BoxCollider>();
			var fd = r.AddComponent<FireDog>();
			fd.swishes = new[] { Clip("swish") };
			r.AddComponent<TrailRenderer>(); Audio(r, 3); r.AddComponent<AudioHighPassFilter>();
			return r;
		});
		var racingCanvas = O("RacingCanvasObj").AddComponent<RacingCanvas>();
		racingCanvas.coinsLabel = UIText("raceCoins", racingCanvas.gameObject);

		// Store, character select and gift.
		// The store screens stand 20 to the right, where the camera slides when one opens; the back
		// and share buttons wait off screen until the store places them.
		var buyGroup = O("BuyButtonGroup", null, null, 23, 22, 0);
		// BuyButtonGroup is a root at (123, 22, 0). The back button sits 30 to its right, at x
		// 153, and sharebutton2, a root at 53, also ends up at x 153.
		var buy = Button("buyButton", buyGroup, "buyButton", 0, 0);
		buy.AddComponent<buyButtonScript>();
		Audio(buy, 1);
		Button("backButton", buyGroup, null, 30, 0);
		Button("sharebutton2", null, "newShareButton", 53, 22);
		O("noConnIcon", null, "noConnIcon", 0, 23, -0.5f).AddComponent<SpriteRenderer>();
		O("buyButtonGiftLabel", buy, "buyButtonGiftLabel");
		O("buyButtonDogCoin", buy, "buyButtonDogCoin");
		O("coinsNumberLabel", buy, "coinsNumberLabel");
		O("buyButtonPlayIcon", buy, "buyButtonPlayIcon").AddComponent<SpriteRenderer>();
		Label("buyButtonPrice", buy, "buyButtonPrice");
		Mesh(O("backgroundplane", null, "backgroundplane", 0, 30, 10));
		var cube = O("charMenuCube", O("extraStuff", null, "extraStuff"), "charMenuCube", 0, 30, 0);
		cube.AddComponent<charMenuController>();
		// The character menu cube is a trigger with a kinematic Rigidbody, so physics does not
		// move it.
		cube.AddComponent<BoxCollider>().isTrigger = true;
		cube.AddComponent<Rigidbody>().isKinematic = true;
		Audio(cube, 1);
		var selectMenu = O("charSelectMenu", null, "charSelectMenu", 0, 30, 0);
		var selectCanvas = O("charSelectCanvas", selectMenu, "charSelectCanvas");
		selectCanvas.AddComponent<Canvas>();
		var snap = O("scrollSnap", selectCanvas, "scrollSnap");
		// A page width of 4 matches the spacing of the slots below: Item_1 at x 0 and Item_36 at x
		// 140 within content.
		snap.AddComponent<UnityEngine.UI.Extensions.HorizontalScrollSnap>().pageWidth = 4f;
		var content = O("content", snap);
		for (int i = 1; i <= Characters; i++)
		{
			var slot = O("Item_" + i, content, null, (i - 1) * 4f, 0);
			slot.AddComponent<BoxCollider>();
			Character(i.ToString(), slot);
		}
		Particles(O("charSelectParticles", selectMenu, "charSelectParticles"));
		var prezzie = O("prezzie", null, "prezzie", 0, 30, 0);
		Audio(prezzie, 1);
		O("present_top", prezzie, "present_top", 0, 1); O("present_bottom", prezzie, "present_bottom");
		Particles(O("giftpopparticles", prezzie, "giftpopparticles"));
		O("stripe", prezzie);
		Label("giftCoinText", null, "giftCoinText", 0, 33, 0);

		// Offers, settings and languages.
		var controller = O("notificationController", null, "notificationController", 0, 31, 0);
		var nc = controller.AddComponent<NotificationController>();
		var container = O("notificationContainer", null, "notificationContainer", 40, 0, 0);
		// Four offer panels, each made by Panel with its own button name. All of them sit at y 0
		// in the container, whose root stands at world (140, 0, 0).
		nc.notifications = new[] { ("freegift_notification", "giftnotificationbutton"), ("getdogs_notification", "dogsnotificationbutton"),
			("watchvideo_notification", "videonotificationbutton"), ("watchreplay_notification", "replaynotificationbutton") }
			.Select(p => Panel(p.Item1, container, p.Item2)).ToArray();
		// The settings menu stands at world x 150, and its rows go down from y 1.5 through 0 and
		// -1.5 to -3.
		var settings = O("settingsMenu", null, "settingsMenu", 50, 30, 0);
		Panel("lang_settings", settings, "settings_languagebtn", 1.5f);
		// The restore row gets an extra label named text.
		Label("text", Panel("restorep_settings", settings, "settings_restorepbtn", 0f));
		foreach (var (n, b, y) in new[] { ("sound_settings", "settings_sound", -1.5f), ("replay_settings", "settings_replay", -3f) })
		{
			var p = Panel(n, settings, b, y);
			// The sound and replay rows each get sound_on and sound_off sprites.
			O("sound_on", p).AddComponent<SpriteRenderer>(); O("sound_off", p).AddComponent<SpriteRenderer>();
		}
		// A black overlay with an alpha of 0.7.
		Mesh(O("gameoverbackgroundcolor", null, "gameoverbackgroundcolor", 0, 30, 30)).GetComponent<Renderer>().sharedMaterial.color = new Color(0, 0, 0, 0.7f);
		// At x -30 the language menu stands at world x 70, the closed place the WorldX note
		// describes.
		var languages = O("languageMenu", null, "languageMenu", -30, 30, 0);
		Button("en", languages, "languageButtons", 0, 1);
		Button("fr", languages, "languageButtons", 0, -1);

		// The remaining scripts.
		O("ScoreManager").AddComponent<ScoreManager>();
		// The settings canvas under SettingsRoot holds the mute button with its RawImage and
		// label, the restore label, and two language Buttons named en and fr.
		var settingsCanvas = UI("SettingsCanvas", O("SettingsRoot"));
		settingsCanvas.AddComponent<SettingsCanvasScript>();
		var mute = UI("muteAudioButton", settingsCanvas, "muteAudioButton");
		mute.AddComponent<RawImage>(); UIText("muteAudioLabel", mute);
		UIText("restorePurLabel", UI("RestorePurBtn", settingsCanvas));
		var settingsScript = settingsCanvas.GetComponent<SettingsCanvasScript>();
		// One-pixel textures with names, so show can tell which mute image the RawImage holds.
		settingsScript.mute_button_on = new Texture2D(1, 1) { name = "mute_button_on" };
		settingsScript.mute_button_off = new Texture2D(1, 1) { name = "mute_button_off" };
		foreach (var code in new[] { "en", "fr" }) UI(code, settingsCanvas).AddComponent<Button>();
		O("FPS").AddComponent<FPSDisplay>();
		var planet = O("planet", null, null, 20, 120, 80);
		Mesh(planet).GetComponent<Renderer>();
		// Two planet materials, named planetA and planetB.
		planet.AddComponent<planetscript>().planetMat = new[] { new Material { name = "planetA" }, new Material { name = "planetB" } };
		var stars = O("starsParent", null, null, 0, 60, 60);
		// Two front and two back star layers; each pair is 100 apart in y, and each layer has a
		// loopBg.
		foreach (var (n, y) in new[] { ("stars_front1", 0f), ("stars_front2", 100f), ("stars_back1", 0f), ("stars_back2", 100f) })
		{
			var s = O(n, stars, null, 0, y);
			s.AddComponent<SpriteRenderer>(); s.AddComponent<loopBg>();
		}
		var tile = Mesh(O("tileBg", null, null, 0, 30, 50));
		tile.AddComponent<moveTileBg>();
		O("reflection", null, null, 0, 0, 20).AddComponent<reflection>();
		O("rotatechar").AddComponent<rotatechar>();
		O("scrollscript").AddComponent<scrollscript>();
		O("WallScript").AddComponent<WallScript>();
		var erupt = O("erruptionCube", null, null, 30, -5, 20);
		// The eruption cube has a physics body that gravity does not pull.
		erupt.AddComponent<erruptionCube>(); erupt.AddComponent<Rigidbody>().useGravity = false; erupt.AddComponent<BoxCollider>();
		var drag = O("dragBox", null, null, 0, -20, 20);
		// dragBox keeps a reference to the scene's dog.
		drag.AddComponent<dragBox>().dog = dog;
		drag.AddComponent<BoxCollider>().isTrigger = true;
		var sea = O("sea", null, null, 0, -30, 20);
		sea.AddComponent<SeaScript>(); sea.AddComponent<BoxCollider>().isTrigger = true;
		Particles(O("splash", sea));
		var arrows = O("arrowParticles", null, null, 0, 5, 20);
		arrows.AddComponent<arrowParticleScript>(); Particles(arrows);

		// Wiring of public fields.
		menuScript.cannon = cannon;
		cannonManager.center = center; cannonManager.tube = tube; cannonManager.floor = floor;
		// CannonManager and Floor, on the next lines, both get the HUD's Canvas.
		cannonManager.canvas = hud.GetComponent<Canvas>();
		// Floor gets the controller's GameObject, not the NotificationController component on it.
		floorScript.notificationController = controller;
		floorScript.GOCanvas = hud.GetComponent<Canvas>();
		floorScript.thuds = new[] { Clip("thud") };
		floorScript.moveUpDistance = 5f;
		// The coin prefab: a root named coin whose child newcoin, tagged coinPickup, has the
		// CoinScript, a trigger collider and two sounds, built by Engine.Asset from this function.
		floorScript.coin = Engine.Asset(() =>
		{
			var root = O("coin");
			var c = Mesh(O("newcoin", root, "coinPickup"));
			c.AddComponent<CoinScript>();
			c.AddComponent<BoxCollider>().isTrigger = true;
			Audio(c, 2);
			return root;
		});
	}

	/// <summary>An offer or settings row: a NotificationScript panel with its label and button.</summary>
	static GameObject Panel(string name, GameObject parent, string button, float y = 0)
	{
		// The panel stands at the given height in its parent and carries its own TextMesh and
		// renderer for its label.
		var p = O(name, parent, null, 0, y);
		p.AddComponent<NotificationScript>();
		Audio(p, 1);
		p.AddComponent<TextMesh>(); p.AddComponent<MeshRenderer>();
		// The button sits 0.5 in front of the panel and is widened to 3 after Button has set 1.6;
		// every panel button shares the notificationButtons tag.
		Button(button, p, "notificationButtons", 0, 0, -0.5f).transform.localScale = new Vector3(3f, 1f, 0.3f);
		return p;
	}
}
