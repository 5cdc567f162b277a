// Plays the host's part: builds the objects and inspector values that the game's scene would hold,
// runs the frames, passes the player's clicks in from standard input and prints the screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main ()
	{
		BuildScene ();
		Application.RunFrames (0.25f);
		Console.WriteLine (Screen ());
		string line;
		while ((line = Console.ReadLine ()) != null) {
			if (line.Trim () == "")
				continue;
			Console.WriteLine ("> " + line);
			try {
				Act (line);
			} catch (Exception e) {
				// As Unity's console, an exception is logged and the game goes on.
				Console.WriteLine ("Exception: " + e.Message);
			}
			Console.WriteLine (Screen ());
		}
	}

	/// <summary>
	/// `wait SECONDS`, or a click: `[OBJECT.]METHOD [ARGUMENT]`, the handler METHOD of a component on
	/// the active object OBJECT (UIManager's when none is named). ARGUMENT names the Button passed or
	/// is the value of the handler's parameter. A click is followed by a quarter second of game time.
	/// </summary>
	public static void Act (string line)
	{
		string[] words = line.Trim ().Split (' ', 2);
		if (words [0] == "wait") {
			Application.RunFrames (float.Parse (words [1]));
			return;
		}
		int dot = words [0].LastIndexOf ('.');
		GameObject target = dot < 0 ? UIManager.Instance.gameObject : GameObject.Find (words [0].Substring (0, dot));
		string name = words [0].Substring (dot + 1);
		MonoBehaviour component = Resources.FindObjectsOfTypeAll<MonoBehaviour> ()
			.FirstOrDefault (c => c.gameObject == target && c.GetType ().GetMethod (name) != null);
		if (component == null) {
			Console.WriteLine ("No such handler: " + line);
			return;
		}
		MethodInfo method = component.GetType ().GetMethod (name);
		object[] arguments = method.GetParameters ().Select (p => words.Length == 1 ? p.DefaultValue
			: p.ParameterType == typeof (Button) ? GameObject.Find (words [1]).GetComponent<Button> ()
			: p.ParameterType.IsEnum ? Enum.Parse (p.ParameterType, words [1])
			: Convert.ChangeType (words [1], p.ParameterType)).ToArray ();
		method.Invoke (component, BindingFlags.DoNotWrapExceptions, null, arguments, null);
		Application.RunFrames (0.25f);
	}

	/// <summary>
	/// The visible screens (active and not scaled to zero), each with the text of its visible labels.
	/// </summary>
	public static string Screen ()
	{
		Transform canvas = GameObject.Find ("Canvas").transform;
		return string.Join ("\n", Enumerable.Range (0, canvas.childCount).Select (canvas.GetChild)
			.Where (s => s.gameObject.activeSelf && s.localScale.x != 0)
			.Select (s => ("[" + s.gameObject.name + "] " + string.Join (" | ", Labels (s))).TrimEnd ()));
	}

	static IEnumerable<string> Labels (Transform parent)
	{
		Text label = parent.GetComponent<Text> ();
		return Enumerable.Range (0, parent.childCount).Select (parent.GetChild).Where (c => c.gameObject.activeSelf)
			.SelectMany (Labels).Prepend (label == null ? "" : label.text).Where (t => t != "");
	}

	static GameObject Make (string name, GameObject parent = null, bool active = true)
	{
		GameObject made = new GameObject (name);
		if (parent != null)
			made.transform.parent = parent.transform;
		made.SetActive (active);
		return made;
	}

	static Text Label (string name, GameObject screen)
	{
		return Make (name, screen).AddComponent<Text> ();
	}

	static void Back (string name, GameObject on, GameObject showPanel, GameObject hidePanel, bool music = false)
	{
		BackButton button = Make (name, on).AddComponent<BackButton> ();
		button.showPanel = showPanel;
		button.hidePanel = hidePanel;
		button.shouldPlayMainMenu = music;
	}

	// Gun slots Gun01 to Gun05, as SetPrices and SetPricesDetails look them up.
	static GameObject[] Slots (GameObject screen)
	{
		return Enumerable.Range (1, 5).Select (n => {
			GameObject slot = Make ("Gun0" + n, screen);
			slot.AddComponent<Button> ();
			Label ("Text", Make ("LockImage", slot));
			Make ("EQUIP", slot);
			Make ("UPGRADE", slot);
			return slot;
		}).ToArray ();
	}

	/// <summary>
	/// The objects and inspector values of the game's scene. Art is left out. The screens that hold
	/// the labels UIManager finds by name start shown, as in the editor; UIManager hides them.
	/// </summary>
	public static void BuildScene ()
	{
		GameObject canvas = Make ("Canvas");
		GameObject mainMenu = Make ("MainMenuScreen", canvas), controls = Make ("ControllsMenu", canvas, false);
		GameObject gunSelect = Make ("GunSelectScreen", canvas, false), gunDetails = Make ("gunsDetailMenu", canvas, false);
		GameObject hud = Make ("GameSceneScreen", canvas), levelInfo = Make ("LevelInfoScreen", canvas);
		GameObject gameOver = Make ("GameOverScreen", canvas, false), levelComplete = Make ("LevelCompleteScreen", canvas, false);
		GameObject levels = Make ("LevelsScreen", canvas, false);
		gunSelect.AddComponent<UpdateUI> ();
		for (int n = 1; n <= 30; n++)
			Make (n.ToString (), levels).AddComponent<Level> ();
		Back ("ControlsBack", controls, mainMenu, controls);
		Back ("GunsBack", gunSelect, mainMenu, gunSelect, true);
		Back ("DetailsBack", gunDetails, gunSelect, gunDetails);
		Back ("LevelsButton", mainMenu, levels, mainMenu);
		Back ("LevelsBack", levels, mainMenu, levels);

		GameObject audio = Make ("AudioManager");
		AudioManager sounds = audio.AddComponent<AudioManager> ();
		sounds.musicSource = audio.AddComponent<AudioSource> ();
		sounds.effectsSource = audio.AddComponent<AudioSource> ();
		sounds.windSource = audio.AddComponent<AudioSource> ();
		sounds.windSource.clip = new AudioClip { name = "wind" };
		sounds.menuMusic = new AudioClip { name = "menu music" };
		sounds.gunMusic = new AudioClip { name = "gun music" };
		sounds.buttonClick = new AudioClip { name = "click" };
		sounds.gunReload = new AudioClip { name = "reload" };
		sounds.levelStart = new AudioClip { name = "level start" };
		sounds.gameOver = new AudioClip { name = "game over" };

		GameObject gameScene = Make ("GameScene", null, false);
		Make ("AS_ActionCamera", gameScene).AddComponent<Camera> ();
		GameObject spawner = Make ("Spawner", gameScene);
		spawner.tag = "spawner";
		spawner.AddComponent<EnemySpawner> ();
		GameObject player = Make ("Player", null, false);
		player.tag = "Player";
		GunHanddle gun = player.AddComponent<GunHanddle> ();
		gun.guns = Enumerable.Range (1, 5).Select (n => Make ("GunModel" + n, player)).ToArray ();
		GameObject fps = Make ("FPSmain", player);
		player.AddComponent<FPSInputControllerMobile> ().fpsCamera = Make ("FPSCamera", fps).AddComponent<Camera> ();
		Make ("GunView", fps).AddComponent<Camera> ();
		GameObject followCamera = Make ("MainCamera");
		followCamera.AddComponent<SmoothFollow> ();

		UIManager ui = Make ("UIManager").AddComponent<UIManager> ();
		ui.ControllsMenu = controls;
		ui.MainMenuScreen = mainMenu;
		ui.PauseScreen = Make ("PauseScreen", canvas, false);
		ui.gunsDetailMenu = gunDetails;
		ui.DinoHuntMenu = Make ("DinoHuntMenu", canvas, false);
		ui.GameSceneScreen = hud;
		ui.LevelInfoScreen = levelInfo;
		ui.GameOverScreen = gameOver;
		ui.LevelCompleteScreen = levelComplete;
		ui.GunSelectScreen = gunSelect;
		ui.BloodEffect = Make ("BloodEffect", hud, false);
		ui.level = levels;
		ui.lockedScreen = Make ("lockedScreen", canvas, false);
		ui.Environments = Enumerable.Range (1, 3).Select (n => Make ("Environment" + n, gameScene)).ToArray ();
		ui.Controllers = Make ("Controllers", null, false);
		ui.GameScene = gameScene;
		Label ("timeText", hud);
		Label ("scoreText", hud);
		Label ("labelOne", levelInfo);
		Label ("TimeDetails", levelInfo);
		ui.cashLabel = Label ("cashLabel", levelInfo);
		ui.cashCoinsLabel = Label ("cashCoinsLabel", gunSelect);
		ui.cashLabelGunDetails = Label ("cashLabelGunDetails", gunDetails);
		ui.cashlabelgc = Label ("cashlabelgc", levelComplete);
		ui.cashlabelgo = Label ("cashlabelgo", gameOver);
		ui.killednumberLabel = Label ("killednumberLabel", levelComplete);
		ui.gorewardLabel = Label ("gorewardLabel", gameOver);
		ui.gcReward = Label ("gcReward", levelComplete);
		ui.gunBuyPrices = new[] { 0, 150, 300, 600, 1000 };
		ui.gunUpgradePrices = new[] { 50, 100, 200, 400, 800 };
		ui.AnimalNames = new[] { "Stag", "Deer1", "Deer2", "Bear", "Boar", "Wolf" };
		ui.AnimalCounts = new int [6];
		ui.gunsImages = Enumerable.Range (1, 5).Select (n => Make ("GunImage" + n, gunSelect, n == 1)).ToArray ();
		ui.newGuns = Slots (gunDetails);
		Slots (gunSelect);
		ui.PlayerObj = player;
		ui.CameraObj = followCamera;
	}
}
