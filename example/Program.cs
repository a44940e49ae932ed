/*
 * Drives the game from console lines: Main hooks the trace, quit and coin events, loads the
 * talking scene and hands each line to Run, printing the message of any error. Run maps the first
 * word to a scene load, a message or show/hide on a named object, faked mouse or key input, a
 * wait, or a pickup fed to the walk dragon, and most commands then run 0.1-second engine frames.
 * After every command, failed ones too, a change in the RepeatStateMachine's state is traced.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

// The host's part: loads a scene, runs the engine's frames and plays one typed command a line.
public static class Host
{
	public const float FrameSeconds = 0.1f;
	public static bool Quit;
	static RepeatStateMachine.AnimalsStates? repeatState;

	public static void Main()
	{
		Engine.Trace = Console.Out;
		Application.quitting += () => Quit = true;
		GameData.CoinChanged += () => Console.WriteLine("coins " + GameData.GetCoins());
		Run("talk");
		string line;
		while (!Quit && (line = Console.ReadLine()) != null) {
			try {
				Run(line);
			} catch (Exception e) {
				// Engine.Call invokes handlers through reflection, which wraps their exceptions,
				// so the inner message is the useful one.
				Console.WriteLine("error: " + (e.InnerException ?? e).Message);
			}
		}
	}

	static void Load(Action build)
	{
		TextWriter trace = Engine.Trace;
		// Trace is off while objects are built so their setup logs stay quiet; it is back on for
		// the first frame's Start and Update output.
		Engine.Trace = null;
		build();
		Engine.Trace = trace;
		Engine.Frame(FrameSeconds);
	}

	static GameObject Find(string name)
	{
		GameObject found = Engine.All.FirstOrDefault(o => o.name == name);
		if (found == null) throw new ArgumentException("no object " + name);
		return found;
	}

	static void Mouse(float x, float y, bool down)
	{
		Input.mousePosition = new Vector3(x, y, 0);
		Input.mouseDown = down;
		Input.mouseUp = !down;
		Engine.Frame(FrameSeconds);
	}

	public static void Run(string line)
	{
		string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		Func<int, float> number = i => float.Parse(words[i], CultureInfo.InvariantCulture);
		try {
			switch (words.Length == 0 ? "" : words[0]) {
			case "talk":
				Load(() => Scenes.Talking());
				return;
			case "walk":
				Load(() => Scenes.Walk((int)number(1)));
				return;
			case "click":
				GameObject button = Find(words[1]);
				if (!button.activeSelf) throw new ArgumentException(words[1] + " is hidden");
				button.SendMessage(words[2], words.Length > 3 ? words[3] : null);
				break;
			case "show":
			case "hide":
				Find(words[1]).SetActive(words[0] == "show");
				break;
			case "tap":
				Mouse(number(1), number(2), true);
				Mouse(number(1), number(2), false);
				return;
			case "swipe":
				Mouse(number(1), number(2), true);
				Mouse(number(3), number(4), false);
				return;
			case "key":
				Input.keyDown = (KeyCode)Enum.Parse(typeof(KeyCode), words[1]);
				break;
			case "wait":
				// Stops within half a frame of the total to absorb float error: wait 0.3 runs
				// three frames, wait 0.04 none.
				for (float left = number(1); left > FrameSeconds / 2; left -= FrameSeconds) Engine.Frame(FrameSeconds);
				return;
			case "hit":
				GameObject pickup = Scenes.Make(words[1], null);
				pickup.tag = words[1];
				pickup.transform.position = TaskController.Instance.transform.position;
				TaskController.Instance.gameObject.SendMessage("OnTriggerEnter", pickup.AddComponent<Collider>());
				break;
			case "destroy":
				TaskController.Instance.DestroyTask((DestroyObjectsType)Enum.Parse(typeof(DestroyObjectsType), words[1]));
				break;
			case "quit":
				Quit = true;
				return;
			default:
				Console.WriteLine("commands: click OBJECT METHOD [ARG], show OBJECT, hide OBJECT, tap X Y, swipe X1 Y1 X2 Y2, key Escape, wait SECONDS, walk LEVEL, talk, hit TAG, destroy TYPE, quit");
				return;
			}
			// Commands that end in break get one frame so their effects, such as deferred
			// destroys, take place.
			Engine.Frame(FrameSeconds);
		} finally {
			RepeatStateMachine repeat = UnityEngine.Object.FindObjectOfType<RepeatStateMachine>();
			if (repeat && repeat.currentState != repeatState && Engine.Trace != null) Engine.Trace.WriteLine("repeat state " + repeat.currentState);
			repeatState = repeat ? repeat.currentState : (RepeatStateMachine.AnimalsStates?)null;
		}
	}
}
