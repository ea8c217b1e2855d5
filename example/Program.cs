// The console host: loads the level "Game" and plays it from typed commands, one a line.
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

// Each simulated frame advances the clock by 1/60 s, and the wait command steps in these units.
const float FrameLength = 1 / 60f;
// Build the level, then run one frame so every behaviour gets Awake and Start before the first
// printout.
Scene.Load();
PlayerLoop.Frame(FrameLength);
Print();
string line;
while(!Application.hasQuit && (line = Console.ReadLine()) != null)
{
	// Splitting at most once keeps spaces in the argument, so "type Big Bird" puts "Big Bird" into
	// the name field.
	string[] words = line.Split(' ', 2);
	if(words[0] == "wait")
	{
		float seconds = float.Parse(words[1]);
		// Frames run while the summed time is below the request, so "wait 0.5" plays about 30
		// frames.
		for(float time = 0; time < seconds; time += FrameLength)
			PlayerLoop.Frame(FrameLength);
	}
	else if(words[0] == "type")
		Leaderboard.MyInstance.NameInput.value = words[1];
	else if(words[0] == "key")
	{
		// The key counts as pressed for one frame only, because PlayerLoop.Frame resets
		// Input.pressed to None at its end.
		Input.pressed = Enum.Parse<KeyCode>(words[1]);
		PlayerLoop.Frame(FrameLength);
	}
	else
	{
		GameObject target = GameObject.Find(words[0]);
		// Find returns only active objects; a found target gets OnClick only when it has no
		// Collider or an enabled one, while any other message is always sent.
		if(target == null)
			Console.WriteLine("No active object " + words[0]);
		else if(words[1] != "OnClick" || target.GetComponent<Collider>()?.enabled != false)
			target.SendMessage(words[1], words[1] switch { "OnFingerDown" => new FingerDownEvent(), "OnFingerUp" => new FingerUpEvent(), "OnTap" or "OnDoubleTap" => new TapGesture(), _ => null });
	}
	Print();
}

static void Print()
{
	Transform bird = GameObject.Find("Player").transform;
	BirdContol control = bird.GetComponent<BirdContol>();
	// Clouds and trees both carry CloudController and are told apart only by the Obstacle tag that
	// trees have.
	CloudController[] floating = Object.FindObjectsOfType<CloudController>();
	Console.WriteLine($"t={Time.realtimeSinceStartup:F2} bird=({bird.position.x:F1}, {bird.position.y:F1}) {(control.m_IsGrounded ? "grounded" : "in the air")} power={control.m_CurrentPower:F0} shocked at={control.m_LastShocked:F2} camera x={Camera.main.transform.position.x:F1} timeScale={Time.timeScale:F2} clouds={floating.Count(c => c.tag != "Obstacle")} trees={floating.Count(c => c.tag == "Obstacle")} food={Object.FindObjectsOfType<FoodController>().Length} eggs={Object.FindObjectsOfType<EggController>().Length}");
	Camera uiCamera = GameObject.Find("UI Camera").GetComponent<Camera>();
	Console.WriteLine("  UI Camera: " + uiCamera.rect + " size " + uiCamera.orthographicSize);
	foreach(UILabel label in Object.FindObjectsOfType<UILabel>())
		Console.WriteLine("  " + label.gameObject.name + ": " + label.text);
	foreach(UIInput input in Object.FindObjectsOfType<UIInput>())
		Console.WriteLine("  " + input.gameObject.name + ": " + input.value);
}
