// Tests: one for each thing the game does, played through the level that example/ builds, then the rules those rest on.
using System;
using System.IO;
using System.Linq;
using Parse;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	StringWriter m_Log = new StringWriter();

	public GameTests()
	{
		// Console output is process-wide, which is one reason the assembly turns off parallel
		// tests; each test's constructor points it at that test's own writer, so log checks see
		// only this test's lines.
		Console.SetOut(m_Log);
		Load();
	}

	static void Load()
	{
		// Earlier tests leave the time scale at other values, such as 0 after a pause or above 1
		// after the speed-up, so it is reset before every load.
		Time.timeScale = 1;
		Scene.Load();
		Run(0.1f);
	}

	static void Run(float seconds)
	{
		// Each frame advances a fixed 1/60 s, so Run(1) plays about 60 frames and Run(0.01f)
		// exactly one, since the second step already passes 0.01.
		for(float time = 0; time < seconds; time += 1 / 60f)
			PlayerLoop.Frame(1 / 60f);
	}

	static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

	/// <summary>
	/// Calls the named method on the object's components the way Unity's SendMessage does, which
	/// lets tests reach handlers such as OnTap or CheckName without input.
	/// </summary>
	static void Send(string name, string message, object value) => GameObject.Find(name).SendMessage(message, value);

	/// <summary>
	/// Looked up on every use rather than cached, because Load and PlayAgain rebuild the scene and
	/// a kept reference would point at the old object.
	/// </summary>
	static BirdContol Bird => Find<BirdContol>("Player");
	static GameController Game => Find<GameController>("GameController");
	static Leaderboard Board => Leaderboard.MyInstance;

	//starts the run with no cliffs, so the bird lives as long as a test needs
	static void Begin()
	{
		// Set before the tap so cliff growth never starts; the other tests show it starts as soon
		// as the run does.
		Game.TerrainCliffSpeed = 0;
		Tap("OnTap");
		Run(1);
	}

	static void Tap(string message) => Send("GameController", message, new TapGesture());

	static void Submit(string name)
	{
		// Fills the input as a player would, then sends CheckName directly; the 0.1 s run lets the
		// check and its save or rejection finish.
		Board.NameInput.value = name;
		Send("Leaderboard", "CheckName", null);
		Run(0.1f);
	}

	[Fact]
	public void TapBeginsDoubleTapPausesEscapeQuits()
	{
		Assert.NotNull(GameObject.Find("TapToBegin"));
		// Before the first tap the game is held at time scale 0.
		Assert.Equal(0, Time.timeScale);
		Tap("OnTap");
		Run(1);
		Assert.Null(GameObject.Find("TapToBegin"));
		// After one second the speed-up and the terrain's height and cliff growth have all begun.
		Assert.True(Time.timeScale > 1 && Game.TerrainScript.heightVariance > 0 && Game.TerrainScript.cliffChance > 0);
		Tap("OnDoubleTap");
		Run(0.1f);
		Assert.Equal(0, Time.timeScale);
		Tap("OnTap");
		Run(0.1f);
		Assert.True(Time.timeScale >= 1);
		// Cleared first so the check proves that this Escape press, held for one frame, caused the
		// quit.
		Application.hasQuit = false;
		Input.pressed = KeyCode.Escape;
		Run(0.01f);
		Assert.True(Application.hasQuit);
	}

	[Fact]
	public void SpeedUpAndTerrainGrowthStopAtTheirCaps()
	{
		// Rates this large pass every cap within 0.1 s, so the equality checks prove clamping and
		// not growth.
		Game.SpeedRate = Game.TerrainHeightSpeed = Game.TerrainCliffSpeed = 1000;
		Tap("OnTap");
		Run(0.1f);
		Assert.Equal(Game.MaxTimeScale, Time.timeScale);
		Assert.Equal(Game.MaxTerrainHeight, Game.TerrainScript.heightVariance);
		Assert.Equal(Game.MaxCliffHeight, Game.TerrainScript.cliffChance);
	}

	[Fact]
	public void BirdRunsJumpsWhileTheFingerIsDownAndKeepsToItsSpeed()
	{
		Begin();
		Animation animation = Bird.m_BirdObj.animation;
		Assert.True(Bird.transform.position.x > 10 && Bird.m_IsGrounded && animation["Run"].enabled && Bird.Dust.enableEmission);
		float height = Bird.transform.position.y;
		Send("Player", "OnFingerDown", new FingerDownEvent());
		Run(0.3f);
		// In 0.3 s with the finger down the bird rises more than 3 units and spends all its power.
		Assert.True(Bird.transform.position.y > height + 3 && Bird.fartEffects[0].enableEmission && animation["Fart"].enabled);
		Assert.Equal(0, Bird.m_CurrentPower);
	}

	[Fact]
	public void AirFartWaitsForItsCooldownAndFingerUpCutsItShort()
	{
		Begin();
		Bird.transform.position = new Vector3(Bird.transform.position.x, 35, 0);
		Send("Player", "OnFingerDown", new FingerDownEvent());
		Run(0.05f);
		Assert.Equal(Bird.fartDrag, Bird.rigidbody2D.drag);
		Send("Player", "OnFingerUp", new FingerUpEvent());
		Run(0.05f);
		Assert.Equal(Bird.fallDrag, Bird.rigidbody2D.drag);
		// A press 0.05 s after release still leaves fall drag because the cooldown has not passed;
		// after a further 0.3 s it has, and fartDrag returns.
		Send("Player", "OnFingerDown", new FingerDownEvent());
		Run(0.05f);
		Assert.Equal(Bird.fallDrag, Bird.rigidbody2D.drag);
		Run(0.3f);
		Send("Player", "OnFingerDown", new FingerDownEvent());
		Run(0.05f);
		Assert.Equal(Bird.fartDrag, Bird.rigidbody2D.drag);
	}

	[Fact]
	public void BirdSpeedAndHeightAreClamped()
	{
		// FixedUpdate is sent by hand to run the clamp once: velocity 500, 500 becomes maxSpeed,
		// height 90 becomes 60 and -5 becomes 0.
		Bird.rigidbody2D.velocity = new Vector2(500, 500);
		Bird.transform.position = new Vector3(0, 90, 0);
		Send("Player", "FixedUpdate", null);
		Assert.Equal(new Vector2(Bird.maxSpeed.x, Bird.maxSpeed.y), Bird.rigidbody2D.velocity);
		Assert.Equal(60, Bird.transform.position.y);
		Bird.transform.position = new Vector3(0, -5, 0);
		Send("Player", "FixedUpdate", null);
		Assert.Equal(0, Bird.transform.position.y);
	}

	[Fact]
	public void StormCeilingShocksTheBird()
	{
		Begin();
		// Height 49 is high enough to reach the storm ceiling; one shock emits 5 shock and 2 flash
		// particles.
		Bird.transform.position = new Vector3(Bird.transform.position.x, 49, 0);
		Run(0.1f);
		Assert.Equal(5, Bird.m_ShockEffect.particleCount);
		Assert.Equal(2, Bird.m_ShockFlash.particleCount);
		Assert.True(Bird.m_BirdObj.animation["Shock"].enabled);
	}

	[Fact]
	public void ShockHappensAtMostOnceASecond()
	{
		// The first second lets any cooldown from the scene start pass; two calls in a row then
		// give 5 particles, not 10, and a call 1.1 s later brings the count to 10.
		Run(1);
		Bird.PlayShocked();
		Bird.PlayShocked();
		Assert.Equal(5, Bird.m_ShockEffect.particleCount);
		Run(1.1f);
		Bird.PlayShocked();
		Assert.Equal(10, Bird.m_ShockEffect.particleCount);
	}

	[Fact]
	public void CameraAndCeilingKeepTheBirdsXCloudsComeAndGo()
	{
		Begin();
		Run(1.5f);
		float x = Bird.transform.position.x;
		Assert.Equal(x, Camera.main.transform.position.x);
		Assert.Equal(x, GameObject.Find("Ceiling").transform.position.x);
		// Trees are CloudControllers too and are told apart by the Obstacle tag, so excluding it
		// picks a cloud.
		GameObject cloud = Object.FindObjectsOfType<CloudController>().First(c => c.tag != "Obstacle").gameObject;
		Assert.True(cloud.transform.position.x > x);
		Run(6);
		Assert.False(cloud.activeInHierarchy);
	}

	[Fact]
	public void TreesStandOnTheGroundAheadAndGoOnceFarBehind()
	{
		// A chance of 1 makes trees certain, so one is there to check.
		Find<GroundController>("Ground").m_TreeSpawnChance = 1;
		Begin();
		Run(1.5f);
		Transform tree = Object.FindObjectsOfType<CloudController>().Last(c => c.tag == "Obstacle").transform;
		Assert.True(tree.position.x > Bird.transform.position.x);
		// Height 10 within 0.5 matches the terrain's base height of 10 checked in the terrain
		// test, and the scale is random between 0.8 and 1.2.
		Assert.Equal(10, tree.position.y, 0.5f);
		Assert.InRange(tree.localScale.x, 0.8f, 1.2f);
		Run(6);
		Assert.False(tree.gameObject.activeInHierarchy);
	}

	[Fact]
	public void TerrainLiesAheadWithinItsVarianceAndACliffEndsTheRunOnce()
	{
		Begin();
		InfiniteTerrain terrain = Game.TerrainScript;
		// Ground boxes are found by the Ground tag that InfiniteTerrain sets; they must reach over
		// 70 units ahead, each 10 plus or minus the variance tall.
		BoxCollider2D[] ground = Object.FindObjectsOfType<BoxCollider2D>().Where(b => b.tag == "Ground").ToArray();
		Assert.True(ground.Max(b => b.transform.position.x) > Bird.transform.position.x + 70);
		Assert.All(ground, b => Assert.InRange(b.size.y, 10 - terrain.heightVariance, 10 + terrain.heightVariance));
		// A huge speed with a cap of 1 drives the cliff chance to 1, so nearly every later segment
		// is left out and the bird falls; the single RunComplete line shows the death is reported
		// once, though the bird stays low for many frames.
		Game.TerrainCliffSpeed = 1000;
		Game.MaxCliffHeight = 1;
		Run(8);
		Assert.True(GameObject.Find("GameOver") != null);
		Assert.Single(m_Log.ToString().Split('\n'), l => l.Contains("RunComplete"));
	}

	[Fact]
	public void FoodSpinsAndFeedsEggsScoreAndSpawnsFarBehindGo()
	{
		Begin();
		// SpawnFood is random, so it is sent up to 50 times until both a food and an egg exist.
		for(int i = 0; i < 50 && (Object.FindObjectsOfType<FoodController>().Length == 0 || Object.FindObjectsOfType<EggController>().Length == 0); i ++)
			Send("LevelController", "SpawnFood", null);
		Run(0.1f);
		Transform food = Object.FindObjectsOfType<FoodController>()[0].transform, egg = Object.FindObjectsOfType<EggController>()[0].transform;
		Assert.True(food.position.x > Bird.transform.position.x && food.position.y > 12);
		Assert.NotEqual(Vector3.zero, food.eulerAngles);
		Bird.transform.position = new Vector3(Bird.transform.position.x, 30, 0);
		// Moving food onto the bird makes it eaten, raising power to m_MaxPower + 25.
		food.position = Bird.transform.position;
		Run(0.05f);
		Assert.Equal(Bird.m_MaxPower + 25, Bird.m_CurrentPower);
		LevelController level = LevelController.MyInstance;
		// bonus is how far the score runs ahead of the flown distance; the egg adds 50 to it.
		float bonus = level.m_TotalDistance - Bird.transform.position.x;
		egg.position = Bird.transform.position;
		Run(0.05f);
		Assert.Equal(bonus + 50, level.m_TotalDistance - Bird.transform.position.x, 0.01f);
		Send("LevelController", "SpawnFood", null);
		GameObject last = level.SpawnedObjs.Last();
		Run(5);
		Assert.DoesNotContain(last, level.SpawnedObjs);
	}

	[Fact]
	public void DistanceFlownIsTheScore()
	{
		Begin();
		float total = LevelController.MyInstance.m_TotalDistance;
		// N0 formats with thousands separators and no decimals.
		Assert.Equal(Bird.transform.position.x, total, 0.01f);
		Assert.Equal("Score: " + total.ToString("N0"), Find<UILabel>("Score").text);
	}

	[Fact]
	public void GameOverShowsPointsAndTheLeaderboard()
	{
		// Saved scores stay in memory for the whole test run, so this 8,000,000 outranks the run
		// here and is still there for later tests.
		new ParseObject("GameScore") { ["score"] = 8000000, ["playerName"] = "Ace" }.SaveAsync();
		Begin();
		LevelController.MyInstance.Died();
		// Read right after Died; the same text after 0.1 s more shows the total no longer grows.
		string points = LevelController.MyInstance.m_TotalDistance.ToString("N0") + " Points";
		Run(0.1f);
		Assert.Null(GameObject.Find("Score"));
		Assert.Equal(points, Find<UILabel>("Points").text);
		Assert.Contains("Analytics event RunComplete", m_Log.ToString());
		Assert.StartsWith("[d50000]1#", Board.Rows[0].text);
		Assert.Matches(@"^\d+#  [\d,]+ Points$", Board.Current.text);
	}

	[Fact]
	public void GoodNameIsSavedSubmittedAndPrefilled()
	{
		PlayerPrefs.SetString("SBDR_UserName", "");
		Begin();
		// The cast truncates, as the leaderboard test shows with 9000004.5 becoming 9000004.
		int score = (int)LevelController.MyInstance.m_TotalDistance;
		Submit("Robin");
		Assert.Equal("Robin", PlayerPrefs.GetString("SBDR_UserName", ""));
		Assert.EndsWith("#  Robin - " + score + " Points", Board.Current.text);
		Assert.DoesNotContain("OfferComplete", m_Log.ToString());
		// With the query failing, the board must still offer Play Again and hide the loading
		// panel.
		ParseQuery<ParseObject>.offline = true;
		Submit("Robin");
		ParseQuery<ParseObject>.offline = false;
		Assert.True(Board.PlayAgainButton.activeSelf && !Board.LoadingScoresPanel.activeSelf);
		// After the reload the name saved in PlayerPrefs comes back prefilled.
		Load();
		Assert.Equal("Robin", Board.NameInput.value);
	}

	[Theory]
	[InlineData("Mr poop")]
	[InlineData("")]
	[InlineData("Enter Name...")]
	public void BadNameShowsInvalidForOneAndAHalfSeconds(string name)
	{
		Begin();
		Submit(name);
		// The rejection shows the invalid label and hides the dialog; at 1.6 s it has switched
		// back, and nothing was submitted.
		Assert.True(Board.InvalidNameLabel.activeSelf);
		Assert.False(Board.SubmitNameDialog.activeSelf);
		Assert.False(Board.didSubmit);
		Run(1.6f);
		Assert.False(Board.InvalidNameLabel.activeSelf);
		Assert.True(Board.SubmitNameDialog.activeSelf);
	}

	[Fact]
	public void LeaderboardShowsTheTopSevenInOrderAndTheRank()
	{
		// Tester's 9000004 is saved as well, so the seven rows run from 9000008 down to 9000003
		// with two entries at 9000004, and Tester ranks fifth.
		for(int score = 9000001; score <= 9000008; score ++)
			new ParseObject("GameScore") { ["score"] = score, ["playerName"] = "P" + score }.SaveAsync();
		Begin();
		LevelController.MyInstance.m_TotalDistance = 9000004.5f;
		Submit("Tester");
		Run(0.1f);
		Assert.Equal("[d50000]1#  [ffffff]P9000008 - [ffaa22]9000008 Points", Board.Rows[0].text);
		Assert.EndsWith("9000003 Points", Board.Rows[6].text);
		Assert.Equal("5#  Tester - 9000004 Points", Board.Current.text);
		Assert.Contains("OfferComplete", m_Log.ToString());
	}

	//plays again after a run that had been viewed lastView times; returns the bird of that run
	static GameObject PlayAgain(int lastView)
	{
		// LastView 0 gives a plain reload that raises it to 1, while 10 shows the offerwall and
		// resets it to 0.
		PlayerPrefs.SetInt("LastView", lastView);
		Load();
		Begin();
		LevelController.MyInstance.Died();
		// Captured before the click so the test can tell whether this bird was replaced.
		GameObject player = GameObject.Find("Player");
		Send("PlayAgain", "OnClick", null);
		return player;
	}

	[Fact]
	public void PlayAgainLoadsTheLevelAfterASecond()
	{
		GameObject player = PlayAgain(0);
		Assert.Equal("LOADING...", Find<UILabel>("Loading").text);
		Assert.Equal(1, PlayerPrefs.GetInt("LastView", 0));
		// The reload waits about a second; after 1.1 s the old bird is inactive and the begin
		// screen is back.
		Run(1.1f);
		Assert.False(player.activeInHierarchy);
		Assert.NotNull(GameObject.Find("TapToBegin"));
	}

	[Fact]
	public void TenthPlayShowsTheOfferwallInstead()
	{
		GameObject player = PlayAgain(10);
		Run(1.1f);
		Assert.Contains("Showing Offerwall", m_Log.ToString());
		Assert.Equal(0, PlayerPrefs.GetInt("LastView", -1));
		// No reload happens: the old bird stays active and the PlayAgain collider is enabled so it
		// can be pressed again.
		Assert.True(player.activeInHierarchy && Find<Collider>("PlayAgain").enabled);
	}

	[Fact]
	public void AdLinkOpensTheUrl()
	{
		LevelController.MyInstance.Died();
		Send("Ad", "OnClick", null);
		Run(0.1f);
		Assert.Contains("Analytics event CustomAdHit: Super Bird Dash", m_Log.ToString());
		Assert.Contains("Opening URL https://example.com/superbird", m_Log.ToString());
	}

	[Fact]
	public void ButtonPressIsLoggedAndSent()
	{
		LevelController.MyInstance.Died();
		Send("PlayAgain", "OnClick", null);
		Assert.Contains("Pressed PlayAgain", m_Log.ToString());
		Assert.Contains("Analytics event Button_Press: PlayAgain", m_Log.ToString());
	}

	/// <summary>
	/// Checked from the log alone, because tracking happens while the constructor loads the scene.
	/// </summary>
	[Fact]
	public void AppOpeningIsTracked() => Assert.Contains("Parse analytics: app opened", m_Log.ToString());

	[Fact]
	public void UIViewportFollowsItsAnchorsOnTheMainCamera()
	{
		Begin();
		Camera ui = Find<Camera>("UI Camera");
		Rect rect = ui.rect;
		// Formatting to two decimals lets one string compare all five values without float
		// rounding noise.
		Assert.Equal("0.69 0.67 0.19 0.17 0.17", $"{rect.x:F2} {rect.y:F2} {rect.width:F2} {rect.height:F2} {ui.orthographicSize:F2}");
	}
}
