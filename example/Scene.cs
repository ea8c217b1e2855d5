// The level "Game" as its scene would hold it, built in code, with values that make the game play.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Build makes every object of the level afresh, and registering it under "Game" lets a later load
/// of that name, such as one queued by Application.LoadLevel, drop the old objects and run Build
/// again.
/// </summary>
public static class Scene
{
	/// <summary>
	/// Layer 8 becomes the mask 1 &lt;&lt; 8 = 256, which Physics2D.Raycast tests against each
	/// box's layer.
	/// </summary>
	const int GroundLayer = 8;

	public static void Load()
	{
		// Registration must come first, since Load looks the builder up by name in a dictionary.
		PlayerLoop.Register("Game", Build);
		PlayerLoop.Load("Game");
	}

	/// <summary>
	/// The parent is set before the position, so the offset is stored relative to the parent and
	/// the child follows it: under Main Camera at (0, 20), x 10 and y 10 give (10, 30).
	/// </summary>
	static GameObject New(string name, Transform parent = null, float x = 0, float y = 0)
	{
		GameObject obj = new GameObject(name);
		obj.transform.parent = parent;
		obj.transform.position = (parent == null ? Vector3.zero : parent.position) + new Vector3(x, y, 0);
		return obj;
	}

	/// <summary>
	/// Inactive objects are skipped by Find, FindObjectsOfType and the player loop, and a clone
	/// copies activeSelf, so each copy also starts inactive until SetActive(true).
	/// </summary>
	static GameObject Prefab(string name, string tag)
	{
		GameObject obj = New(name);
		obj.tag = tag;
		obj.SetActive(false);
		return obj;
	}

	static void Box(GameObject obj, float width, float height, bool isTrigger)
	{
		BoxCollider2D box = obj.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = isTrigger;
	}

	static ParticleSystem Particles(string name, Transform parent) => New(name, parent).AddComponent<ParticleSystem>();

	static UILabel Label(string name, Transform parent, string text)
	{
		UILabel label = New(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// The plain Collider is what the host checks before sending OnClick; it takes no part in the
	/// 2D physics, which only sees BoxCollider2D.
	/// </summary>
	static GameObject Button(string name, Transform parent)
	{
		GameObject button = New(name, parent);
		button.AddComponent<Collider>();
		button.AddComponent<AnalyticsButtonPress>();
		return button;
	}

	/// <summary>
	/// Fields are filled after AddComponent yet before any Awake, because the player loop calls
	/// Awake only in the next frame.
	/// </summary>
	static void Build()
	{
		LayerMask groundMask = new LayerMask { value = 1 << GroundLayer };

		GameObject player = New("Player");
		player.tag = "Player";
		player.AddComponent<Rigidbody2D>();
		// A solid 2 by 2 box lets the physics step push the player out of ground segments and
		// trees and send it collision messages.
		Box(player, 2, 2, false);
		GameObject model = New("Model", player.transform);
		model.AddComponent<Animation>();
		BirdContol bird = player.AddComponent<BirdContol>();
		bird.forwardVec = Vector3.right;
		bird.fartVec = new Vector3(10, 300, 0);
		bird.maxSpeed = new Vector3(25, 40, 0);
		bird.m_ForwardForce = 2000;
		bird.m_FallStrength = 80;
		bird.m_FartLength = 0.5f;
		bird.m_MaxPower = 100;
		bird.JumpCost = 20;
		bird.fartFalloff = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0));
		bird.regenLength = 0.3f;
		bird.fallDrag = 0.5f;
		bird.fartDrag = 1;
		bird.runDrag = 1;
		bird.fartEffects = new[] { Particles("Fart", player.transform) };
		bird.m_ShockEffect = Particles("Shock", player.transform);
		bird.m_ShockFlash = Particles("Flash", player.transform);
		bird.Dust = Particles("Dust", player.transform);
		bird.m_BirdObj = model;
		bird.FlyAnim = new AnimationClip { name = "Fly" };
		bird.FartAnim = new AnimationClip { name = "Fart" };
		bird.RunAnim = new AnimationClip { name = "Run" };
		bird.ShockAnim = new AnimationClip { name = "Shock" };
		bird.m_ShockAnimSpeed = 2;

		GameObject mainCamera = New("Main Camera", null, 0, 20);
		mainCamera.tag = "MainCamera";
		// An orthographic size of 15 shows 30 units of height, so on the 720 pixel screen one unit
		// is 24 pixels in WorldToScreenPoint.
		mainCamera.AddComponent<Camera>().orthographicSize = 15;
		mainCamera.AddComponent<CameraController>().target = player.transform;
		GameObject uiCamera = New("UI Camera");
		uiCamera.AddComponent<Camera>();
		UIViewport viewport = uiCamera.AddComponent<UIViewport>();
		viewport.topLeft = New("TopLeft", mainCamera.transform, 10, 10).transform;
		// Both corners are children of the main camera, so they move with it; at the start they
		// sit at (10, 30) and (20, 25).
		viewport.bottomRight = New("BottomRight", mainCamera.transform, 20, 5).transform;

		GameObject cloud = Prefab("Cloud", "Untagged");
		cloud.AddComponent<CloudController>();
		GameObject ceiling = New("Ceiling");
		// The ceiling is a trigger, so it reports OnTriggerEnter2D to whatever enters it but never
		// pushes the player back.
		Box(ceiling, 10, 4, true);
		CeilingController storm = ceiling.AddComponent<CeilingController>();
		storm.m_Player = player.transform;
		storm.m_Pos = new Vector3(0, 50, 0);
		storm.m_CloudPrefabs = new[] { cloud };
		storm.m_SpawnDistance = new float[] { 10, 30 };
		storm.m_SpawnLead = 60;
		storm.m_RemoveDistance = 60;
		storm.m_HeightVariance = 3;

		GameObject tree = Prefab("Tree", "Obstacle");
		Box(tree, 1, 0.8f, false);
		tree.AddComponent<CloudController>();
		GameObject ground = New("Ground");
		// InfiniteTerrain copies this layer onto each segment it lays, which puts every segment
		// inside groundMask for raycasts.
		ground.layer = GroundLayer;
		InfiniteTerrain terrain = ground.AddComponent<InfiniteTerrain>();
		terrain.m_Player = player.transform;
		terrain.m_SegmentWidth = 8;
		terrain.m_BaseHeight = 10;
		// With these values Awake lays twenty segments of width 8 from x = -80 up to 80, each with
		// its top at height 10 as long as heightVariance is still zero.
		terrain.m_ViewDistance = 80;
		GroundController trees = ground.AddComponent<GroundController>();
		trees.m_TreePrefabs = new[] { tree };
		trees.m_TreeSpawnDistance = new float[] { 20, 50 };
		trees.m_TreeRemoveDistance = 60;
		trees.m_TreeSpawnLead = 60;
		trees.m_TreeScaleVariance = new Vector2(0.8f, 1.2f);
		trees.m_TreeSpawnChance = 0.5f;
		trees.Ground = ground;
		trees.GroundLayer = groundMask;

		GameObject food = Prefab("Food", "Untagged");
		Box(food, 1.5f, 1.5f, true);
		FoodController meal = food.AddComponent<FoodController>();
		meal.m_RotAxis = Vector3.forward;
		meal.m_RotSpeed = 5;
		meal.m_PowerValue = 25;
		GameObject egg = Prefab("Egg", "Untagged");
		Box(egg, 1.5f, 1.5f, true);
		EggController eggPoints = egg.AddComponent<EggController>();
		eggPoints.MyPoints = 50;
		// With no parent, the point effect is a separate object at the origin rather than part of
		// the egg prefab.
		eggPoints.PointEffect = Particles("PointEffect", null);

		GameObject ui = New("UI");
		UILabel score = Label("Score", ui.transform, "");
		GameObject begin = Label("TapToBegin", ui.transform, "TAP TO BEGIN").gameObject;
		GameObject gameOver = New("GameOver", ui.transform);
		UILabel points = Label("Points", gameOver.transform, "");
		GameObject dialog = New("SubmitNameDialog", gameOver.transform);
		UIInput nameInput = New("NameInput", dialog.transform).AddComponent<UIInput>();
		// The field starts out showing its default text as its value.
		nameInput.value = nameInput.defaultText = "Enter Name...";
		GameObject invalidName = Label("InvalidName", gameOver.transform, "Invalid Name").gameObject;
		GameObject loadingScores = Label("LoadingScores", gameOver.transform, "Loading Scores...").gameObject;
		GameObject board = New("LeaderboardPanel", gameOver.transform);
		UILabel[] rows = new UILabel[7];
		for(int i = 0; i < rows.Length; i ++)
			rows[i] = Label("Row" + (i + 1), board.transform, "");
		UILabel current = Label("Current", board.transform, "");
		GameObject playAgain = Button("PlayAgain", gameOver.transform);
		LoadLevelOnClick loader = playAgain.AddComponent<LoadLevelOnClick>();
		loader.levelName = "Game";
		loader.LoadingLabel = Label("Loading", gameOver.transform, "");
		// Hidden from the start, the loading label is skipped by Find and by the host's printout
		// until something activates it.
		loader.LoadingLabel.gameObject.SetActive(false);
		OpenURL ad = Button("Ad", gameOver.transform).AddComponent<OpenURL>();
		ad.Title = "Super Bird Dash";
		ad.URL = "https://example.com/superbird";

		Leaderboard leaderboard = New("Leaderboard").AddComponent<Leaderboard>();
		leaderboard.NameInput = nameInput;
		leaderboard.InvalidNameLabel = invalidName;
		leaderboard.SubmitNameDialog = dialog;
		leaderboard.PlayAgainButton = playAgain;
		leaderboard.LeaderboardPanel = board;
		leaderboard.LoadingScoresPanel = loadingScores;
		leaderboard.Rows = rows;
		leaderboard.Current = current;

		LevelController level = New("LevelController").AddComponent<LevelController>();
		level.m_FoodPrefabs = new[] { food, egg };
		level.SpawnedObjs = new List<GameObject>();
		level.DespawnDistance = 40;
		level.m_Player = player.transform;
		level.Ground = ground;
		level.GroundLayer = groundMask;
		level.m_SpawnDistance_Food = new float[] { 15, 40 };
		level.m_SpawnLead_Food = 50;
		level.m_HeightVariance_Food = 8;
		level.m_DistanceLabel = score;
		level.GameOverObj = gameOver;
		level.LeaderboardObj = board;
		level.InGameUI = new[] { score.gameObject };
		level.ScoreLabel = points;

		GameController game = New("GameController").AddComponent<GameController>();
		game.BeginGameObj = begin;
		game.SpeedRate = 0.01f;
		game.MaxTimeScale = 2;
		game.TerrainScript = terrain;
		game.TerrainHeightSpeed = 0.01f;
		game.MaxTerrainHeight = 0.2f;
		game.TerrainCliffSpeed = 0.002f;
		game.MaxCliffHeight = 0.3f;

		New("PushNotif").AddComponent<PushNotif>();
	}
}
