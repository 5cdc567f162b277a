using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One class, so the tests run one at a time: the engine stand-in is static.
public class JobTests
{
	/// <summary>
	/// Properties rather than fields, because each Relaunch creates new managers and these must
	/// always read the current instances.
	/// </summary>
	static UIManager ui => UIManager.Instance;
	static AudioManager sounds => AudioManager.Instance;

	/// <summary>
	/// xUnit builds a new instance for every test, so this runs before each one.
	/// </summary>
	public JobTests ()
	{
		// Clears only the in-memory values; nothing is written to disk unless Save is called.
		PlayerPrefs.DeleteAll ();
		Relaunch ();
	}

	/// <summary>
	/// Relaunch simulates quitting and reopening the game while keeping PlayerPrefs.
	/// </summary>
	static void Relaunch ()
	{
		// FindObjectsOfTypeAll also returns inactive objects, so hidden screens are destroyed too.
		// The old managers then compare equal to null, which lets the new ones register themselves
		// in Awake.
		foreach (GameObject old in Resources.FindObjectsOfTypeAll<GameObject> ())
			UnityEngine.Object.DestroyImmediate (old);
		Program.BuildScene ();
		// These frames let every behaviour's Start run, as on a real launch.
		Application.RunFrames (0.25f);
	}

	static void Run (params string[] actions)
	{
		foreach (string action in actions)
			Program.Act (action);
	}

	/// <summary>
	/// GameObject.Find sees only objects active in the hierarchy, so this is false for a child of a
	/// hidden parent. A screen scaled to zero still counts as shown here.
	/// </summary>
	static bool Shown (string name) => GameObject.Find (name) != null;

	static string Label (string name) => GameObject.Find (name).GetComponent<UnityEngine.UI.Text> ().text;

	/// <summary>
	/// FindChild also finds inactive children, so this reads the icon's own flag even when the icon
	/// is hidden.
	/// </summary>
	static bool Icon (string slot, string icon) => GameObject.Find (slot).transform.FindChild (icon).gameObject.activeSelf;

	static void StartRound (int level)
	{
		// Setting LevelsUnlocked picks which level OnGunPlayClick loads.
		PlayerPrefs.SetInt ("LevelsUnlocked", level);
		// The wait is needed because the briefing appears a second after the round starts;
		// HideLevelInfo then begins play.
		Run ("OnPlayClick", "onGunDetails Gun01", "OnGunPlayClick", "wait 1", "HideLevelInfo");
	}

	[Fact]
	public void LaunchOwnsTheFirstGunGivesStartingCashOnceAndShowsControlsOnFirstLaunchOnly ()
	{
		Assert.Equal (1, PlayerPrefs.GetInt ("Gun01"));
		Assert.Equal (100, PlayerPrefs.GetInt ("_Cash"));
		Assert.True (Shown ("ControllsMenu"));
		Assert.Equal ("$100", ui.cashlabelgo.text);
		// The second launch must keep 40 rather than restore 100, which shows the starting cash is
		// given only once.
		PlayerPrefs.SetInt ("_Cash", 40);
		Relaunch ();
		Assert.Equal ("$40", ui.cashCoinsLabel.text);
		Assert.False (Shown ("ControllsMenu"));
		Assert.True (Shown ("MainMenuScreen"));
	}

	[Fact]
	public void BackButtonsSwitchPanelsAndPlayMenuMusicOnlyWhereAsked ()
	{
		Run ("ControlsBack.onClick");
		Assert.False (Shown ("ControllsMenu"));
		Run ("OnPlayClick", "onGunDetails Gun01", "DetailsBack.onClick");
		Assert.True (Shown ("GunSelectScreen"));
		Assert.False (Shown ("gunsDetailMenu"));
		Assert.Same (sounds.gunMusic, sounds.musicSource.clip);
		Run ("GunsBack.onClick");
		Assert.True (Shown ("MainMenuScreen"));
		Assert.False (Shown ("GunSelectScreen"));
		Assert.Same (sounds.menuMusic, sounds.musicSource.clip);
	}

	[Fact]
	public void PlayShowsEachGunLockedOrEquippedAsOwnedAndRefreshesWhenReopened ()
	{
		PlayerPrefs.SetInt ("Gun03", 1);
		Run ("OnPlayClick");
		Assert.True (Shown ("GunSelectScreen"));
		// Gun01 is owned from launch and Gun03 was just set, so slots 1 and 3 show EQUIP.
		Assert.Equal (new[] { true, false, true, false, false }, Enumerable.Range (1, 5).Select (n => Icon ("Gun0" + n, "EQUIP")));
		Assert.Equal (new[] { false, true, false, true, true }, Enumerable.Range (1, 5).Select (n => Icon ("Gun0" + n, "LockImage")));
		// OnRetryButtonClick shows the screen without a refresh of its own: UpdateUI does it.
		PlayerPrefs.SetInt ("Gun04", 1);
		Run ("GunsBack.onClick", "OnRetryButtonClick");
		Assert.True (Icon ("Gun04", "EQUIP"));
		Assert.False (Icon ("Gun04", "LockImage"));
	}

	[Fact]
	public void BrowsingShowsOneGunImageAndWrapsAtBothEnds ()
	{
		// Stepping back from gun 0 wraps to 4; the two Next clicks then go 4 → 0 → 1.
		Run ("OnPlayClick", "OnOnPrevClick");
		Assert.Equal (4, ui.currentGun);
		Assert.Equal (new[] { false, false, false, false, true }, ui.gunsImages.Select (g => g.activeSelf));
		Run ("OnOnNextClick", "OnOnNextClick");
		Assert.Equal (1, ui.currentGun);
		Assert.Equal (new[] { false, true, false, false, false }, ui.gunsImages.Select (g => g.activeSelf));
	}

	[Fact]
	public void ChoosingAGunBuysItOnlyWithTheCashAndOpensAnOwnedOne ()
	{
		Run ("OnPlayClick", "OnGunSelect Gun02");
		Assert.Equal (0, PlayerPrefs.GetInt ("Gun02"));
		Assert.Equal (100, PlayerPrefs.GetInt ("_Cash"));
		PlayerPrefs.SetInt ("_Cash", 200);
		// Gun02 costs gunBuyPrices[1] = 150, so 200 leaves $50. The earlier 100 was too little,
		// and nothing changed.
		Run ("OnGunSelect Gun02");
		Assert.Equal (1, PlayerPrefs.GetInt ("Gun02"));
		Assert.Equal ("$50", ui.cashCoinsLabel.text);
		Assert.True (Shown ("GunSelectScreen"));
		// A second choice of a gun that is now owned opens its details instead of buying it again.
		Run ("OnGunSelect Gun02");
		Assert.True (Shown ("gunsDetailMenu"));
		Assert.False (Shown ("GunSelectScreen"));
	}

	[Fact]
	public void DetailsShowTheChosenGunAndAnUpgradeNeedsItsPrice ()
	{
		Run ("OnPlayClick", "onGunDetails Gun02");
		Assert.Equal (new[] { false, true, false, false, false }, ui.newGuns.Select (g => g.activeSelf));
		Assert.True (Icon ("Gun02", "LockImage"));
		Assert.False (Icon ("Gun02", "UPGRADE"));
		Assert.Equal ("$150", ui.newGuns [1].transform.FindChild ("LockImage").FindChild ("Text").GetComponent<UnityEngine.UI.Text> ().text);
		Run ("DetailsBack.onClick", "onGunDetails Gun01");
		Assert.True (Icon ("Gun01", "UPGRADE") && Icon ("Gun01", "EQUIP") && !Icon ("Gun01", "LockImage"));
		PlayerPrefs.SetInt ("_Cash", 40);
		// gunUpgradePrices[0] is 50, so 40 buys nothing and 60 leaves 10. The upgrade then stores
		// 10 rounds under gun_ammo0.
		Run ("OnUpgrade");
		Assert.Equal (40, PlayerPrefs.GetInt ("_Cash"));
		Assert.True (Icon ("Gun01", "UPGRADE"));
		PlayerPrefs.SetInt ("_Cash", 60);
		Run ("OnUpgrade");
		Assert.Equal (10, PlayerPrefs.GetInt ("_Cash"));
		Assert.Equal (10, PlayerPrefs.GetInt ("gun_ammo0"));
		Assert.False (Icon ("Gun01", "UPGRADE"));
	}

	[Fact]
	public void StartingARoundLoadsTheHighestUnlockedLevelAndBriefsASecondLater ()
	{
		PlayerPrefs.SetInt ("LevelsUnlocked", 4);
		Run ("OnGunPlayClick");
		// Level 4 asks for one Bear, which is AnimalNames index 3, hence the 1 in the fourth
		// place.
		Assert.Equal (new[] { 0, 0, 0, 1, 0, 0 }, ui.AnimalCounts);
		Assert.Equal ((90, 200, 0), (ui.timer, ui.reward, ui.env));
		Assert.Equal (new[] { true, false, false }, ui.Environments.Select (e => e.activeSelf));
		Assert.True (sounds.windSource.isPlaying);
		Assert.True (Shown ("DinoHuntMenu"));
		Assert.False (Shown ("LevelInfoScreen"));
		Run ("wait 1");
		Assert.True (Shown ("LevelInfoScreen"));
		Assert.Equal ("Kill 1 Bear", Label ("labelOne"));
		// The 90-second timer is written as 01 minutes and 30 seconds.
		Assert.Equal ("You have 01mins and 30seconds", Label ("TimeDetails"));
		Assert.Equal ("Reward : 200 coins", ui.cashLabel.text);
		PlayerPrefs.SetInt ("LevelsUnlocked", 2);
		// Level 2 uses the second environment and neither plays wind nor shows DinoHuntMenu.
		Run ("OnGunPlayClick");
		Assert.Equal (1, ui.env);
		Assert.False (sounds.windSource.isPlaying);
		Assert.False (Shown ("DinoHuntMenu"));
	}

	[Fact]
	public void ThePlayedRoundCountsDownUnlessPausedWithTheChosenGunLoaded ()
	{
		PlayerPrefs.SetInt ("Gun02", 1);
		// Ten stored rounds stand for an upgraded Gun02, which ResetGun loads.
		PlayerPrefs.SetInt ("gun_ammo1", 10);
		Run ("OnPlayClick", "onGunDetails Gun02", "OnGunPlayClick", "wait 1", "HideLevelInfo");
		GunHanddle gun = ui.PlayerObj.GetComponent<GunHanddle> ();
		Assert.Equal (new[] { false, true, false, false, false }, gun.guns.Select (g => g.activeSelf));
		Assert.Equal (10, gun.rounds);
		Assert.True (GameObject.Find ("FPSCamera").GetComponent<Camera> ().enabled && GameObject.Find ("GunView").GetComponent<Camera> ().enabled);
		Assert.False (GameObject.Find ("AS_ActionCamera").GetComponent<Camera> ().enabled);
		Run ("wait 3");
		// Three seconds after the round starts, 90 has counted down to 87.
		Assert.Equal ("Time: 01 : 27", Label ("timeText"));
		Run ("OnPauseButtonClick", "wait 5");
		// While paused, five seconds pass without a tick; after resuming, two more seconds take 87
		// to 85.
		Assert.Equal (87, ui.timer);
		Assert.False (Shown ("Controllers"));
		Run ("OnResumeButtonClick", "wait 2");
		Assert.Equal (85, ui.timer);
	}

	[Fact]
	public void TimeOutPaysOnlyTheKillMoneyUnlocksNothingAndClearsTheAnimals ()
	{
		StartRound (7);
		Run ("Killed Stag");
		// One animal outside the Spawner and one enemy under it check that both kinds are cleared
		// at the end.
		GameObject animal = new GameObject ("Stag") { tag = "animals" };
		new GameObject ("Boar").transform.parent = GameObject.Find ("Spawner").transform;
		// 92 seconds runs past the 90-second timer.
		Run ("wait 92");
		Assert.True (Shown ("GameOverScreen"));
		// 110 is the 100 starting cash plus the $10 kill reward; LevelsUnlocked stays 7.
		Assert.Equal (110, PlayerPrefs.GetInt ("_Cash"));
		Assert.Equal ("$110", ui.cashlabelgo.text);
		Assert.Equal ("Kill Reward : $10", ui.gorewardLabel.text);
		Assert.Equal (7, PlayerPrefs.GetInt ("LevelsUnlocked"));
		// Destroyed objects compare equal to null, so this checks that the stray animal was
		// removed.
		Assert.True (animal == null);
		Assert.Equal (0, ui.GameScene.transform.FindChild ("Spawner").childCount);
	}

	[Fact]
	public void TheLastKillCompletesTheLevelPaysItAndUnlocksOnlyFromTheHighestLevel ()
	{
		StartRound (7);
		Run ("Killed Stag");
		Assert.Equal ("Kill : 1", Label ("scoreText"));
		Assert.False (Shown ("LevelCompleteScreen"));
		// An extra Spawner child must also be cleared when the level completes.
		new GameObject ("Boar").transform.parent = GameObject.Find ("Spawner").transform;
		Run ("Killed Stag");
		Assert.True (Shown ("LevelCompleteScreen"));
		Assert.Equal (0, ui.GameScene.transform.FindChild ("Spawner").childCount);
		// 450 is 100 plus the $350 reward, and level 7, the highest unlocked, unlocks 8.
		Assert.Equal ((450, 8), (PlayerPrefs.GetInt ("_Cash"), PlayerPrefs.GetInt ("LevelsUnlocked")));
		Assert.Equal ("Reward : $350", ui.gcReward.text);
		Assert.Equal ("Killed 2 Stag", ui.killednumberLabel.text);
		ui.currentLevel = 1;
		// The target's kill comes just before the last tick, a second kill within the 0.2 s after it.
		Run ("StartLevel true", "wait 1", "HideLevelInfo", "wait 90.6");
		// A direct call runs no frames, so the next kill lands immediately after it.
		ui.Killed (UIManager.EnemyTypes.Stag);
		Run ("Killed Stag");
		Assert.False (Shown ("GameOverScreen"));
		// Replaying level 1 adds 50 to the cash but leaves LevelsUnlocked at 8, and the late
		// second kill brings no game over.
		Assert.Equal ((500, 8), (PlayerPrefs.GetInt ("_Cash"), PlayerPrefs.GetInt ("LevelsUnlocked")));
	}

	[Fact]
	public void TheScreensAfterARoundAndTheBloodSplat ()
	{
		// Screens are activated directly to test each button without playing a round.
		ui.LevelCompleteScreen.SetActive (true);
		Run ("OnNextButtonClick");
		Assert.True (Shown ("GunSelectScreen") && !Shown ("LevelCompleteScreen"));
		Assert.Same (sounds.gunMusic, sounds.musicSource.clip);
		ui.GameOverScreen.SetActive (true);
		Run ("OnRetryButtonClick");
		Assert.False (Shown ("GameOverScreen"));
		ui.GameOverScreen.SetActive (true);
		ui.PauseScreen.SetActive (true);
		Run ("OnPlayNow");
		Assert.True (Shown ("MainMenuScreen") && !Shown ("GameOverScreen") && !Shown ("PauseScreen"));
		Assert.Same (sounds.menuMusic, sounds.musicSource.clip);
		ui.GameOverScreen.SetActive (true);
		Run ("HideGameOver");
		Assert.False (Shown ("GameOverScreen"));
		ui.LevelCompleteScreen.SetActive (true);
		ui.GameScene.SetActive (true);
		Run ("HideLevelComplete");
		Assert.False (Shown ("LevelCompleteScreen") || Shown ("GameScene"));
		Run ("OnInfoClicked");
		Assert.True (Shown ("LevelInfoScreen"));
		// The HUD is hidden by scaling its x to zero, not by deactivating it.
		Assert.Equal (0, ui.GameSceneScreen.transform.localScale.x);
		// BloodEffect is a child of the HUD, so Find sees it only while the HUD is active.
		ui.GameSceneScreen.SetActive (true);
		Run ("ShowBloodSplat");
		Assert.True (Shown ("BloodEffect"));
		// The splat is gone again within a quarter second.
		Run ("wait 0.25");
		Assert.False (Shown ("BloodEffect"));
	}

	[Fact]
	public void StoreButtonsOpenTheirAddressesAndBillingGrantsNothing ()
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter ();
		Console.SetOut (output);
		Run ("OnShowMoreGames", "OnRateUsClicked", "OnNoadsClicked", "OnRestoreClicked");
		Console.SetOut (console);
		Assert.Contains ("Open URL: https://play.google.com/store/apps/developer?id=SampleGameMaker", output.ToString ());
		Assert.Contains ("Open URL: https://play.google.com/store/apps/details?id=" + Application.identifier, output.ToString ());
		Assert.Contains ("noads is not paid", output.ToString ());
		Assert.Contains ("no purchase to restore", output.ToString ());
	}

	[Fact]
	public void ALevelButtonReadsItsNumberProgressAndFile ()
	{
		PlayerPrefs.SetInt ("Level3", 2);
		PlayerPrefs.SetInt ("LevelsUnlocked", 3);
		// Opening the levels screen activates its Level buttons, which read their state.
		Run ("LevelsButton.onClick");
		Level three = GameObject.Find ("3").GetComponent<Level> (), four = GameObject.Find ("4").GetComponent<Level> ();
		Assert.Equal ((3, 2, true), (three.levelNumber, three.starGetting, three.isUnlocked));
		// Level 3's kill target, time and reward come from its level data, not from PlayerPrefs.
		Assert.Equal ((1, 90, 150), (three.numberToKillDeer2, three.time, three.reward));
		Assert.Equal ((1, false), (four.numberToKillBears, four.isUnlocked));
		PlayerPrefs.SetInt ("LevelsUnlocked", 4);
		// setLevelStatus rereads LevelsUnlocked, so raising it to 4 unlocks button 4.
		Run ("4.setLevelStatus");
		Assert.True (four.isUnlocked);
		Level unnamed = new GameObject ("Level").AddComponent<Level> ();
		// The level number comes from the object's name; the scene names buttons "1" to "30", so a
		// name that is not a number throws.
		Assert.Throws<FormatException> (unnamed.SetUpLevel);
		UnityEngine.Object.Destroy (unnamed.gameObject);
	}

	[Fact]
	public void TheFollowCameraClosesBehindTheAnimalAndFindsTheNextOne ()
	{
		SmoothFollow follow = ui.CameraObj.GetComponent<SmoothFollow> ();
		GameObject first = Animal (new Vector3 (10, 0, 0));
		Run ("wait 3");
		Assert.Same (first, follow.target);
		Assert.Equal ((4f, 2f), (follow.distance, follow.height));
		// From the camera at (15, 2, −4) to the animal at (10, 0, 0) is (−5, −2, 4), the facing
		// expected next.
		Near (new Vector3 (15, 2, -4), ui.CameraObj.transform.position);
		Vector3 facing = ui.CameraObj.transform.rotation * new Vector3 (0, 0, 1);
		Near (System.Numerics.Vector3.Normalize (new Vector3 (-5, -2, 4)), facing);
		follow.followBehind = false;
		Run ("wait 3");
		Near (new Vector3 (5, 2, 4), ui.CameraObj.transform.position);
		UnityEngine.Object.Destroy (first);
		GameObject second = Animal (new Vector3 (0, 0, 0));
		// Once the first animal is destroyed, the camera picks up the next animal within a quarter
		// second.
		Run ("wait 0.25");
		Assert.Same (second, follow.target);
	}

	/// <summary>
	/// The placer's distance 4 and height 2 are the framing the follow camera must copy.
	/// </summary>
	static GameObject Animal (Vector3 position)
	{
		GameObject animal = new GameObject ("Animal") { tag = "animals" };
		animal.transform.position = position;
		CameraPlacer placer = animal.AddComponent<CameraPlacer> ();
		placer.distance = 4;
		placer.height = 2;
		return animal;
	}

	static void Near (Vector3 expected, Vector3 actual)
	{
		// A 0.05 tolerance in distance; the message prints both vectors to two decimals.
		Assert.True (System.Numerics.Vector3.Distance (expected, actual) < 0.05f, expected + " expected, got " + actual);
	}
}
