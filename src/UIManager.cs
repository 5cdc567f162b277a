/*
 * Runs a single persistent game manager that drives the menu screens, gun buying and upgrading,
 * level loading, the countdown and the end-of-level payouts, with cash, owned guns, upgrades and
 * unlocked levels kept in PlayerPrefs. A session goes OnPlayClick, then gun select or details,
 * then OnGunPlayClick into StartLevel, which parses the level file and shows the info screen after
 * a second. HideLevelInfo starts the one-second SetTimer loop. Killed or an expired timer then
 * leads to ShowLevelComplete or ShowGameOver, which both pay cash, cancel the timer and clear
 * spawned animals through Reset.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
	public enum EnemyTypes
	{
		Bear,
		Wolf,
		Boar,
		Stag,
		Deer1,
		Deer2,
	}

	/// <summary>
	/// Set by the first instance to reach Start; any later instance destroys itself.
	/// </summary>
	private static UIManager _instance;
	/// <summary>
	/// Zero-based index into gunsImages, newGuns and the price arrays; the PlayerPrefs gun keys use
	/// currentGun + 1, so index 2 maps to "Gun03".
	/// </summary>
	public int currentGun;
	/// <summary>
	/// Also the name of the Resources text asset that StartLevel loads.
	/// </summary>
	public int currentLevel;
	/// <summary>
	/// Sum of the level's AnimalCounts, set in SetLabels; Killed compares killedNow against it to
	/// detect completion.
	/// </summary>
	public int totalKill;
	public int killedNow;

	public GameObject ControllsMenu;
	public GameObject MainMenuScreen;
	public GameObject PauseScreen;
	public GameObject gunsDetailMenu;
	public GameObject DinoHuntMenu;
	public GameObject GameSceneScreen;
	public GameObject LevelInfoScreen;
	public GameObject GameOverScreen;
	public GameObject LevelCompleteScreen;
	public GameObject GunSelectScreen;
	public GameObject BloodEffect;
	public GameObject level;
	public GameObject lockedScreen;
	public GameObject[] Environments;
	public GameObject Controllers;
	public GameObject GameScene;
	public string[] gunPrices;
	
	private Text timeLabel;
	private Text scoreLabel;
	private Text labelOne;
	private Text labelTwo;
	private Text labelThree;
	private Text totalTimeLabel;
	public Text cashLabel;
	public Text cashCoinsLabel;
	public Text cashLabelGunDetails;
	public Text cashlabelgc;
	public Text cashlabelgo;
	public Text killednumberLabel;
	public Text gorewardLabel;
	public Text gcReward;

	public bool isGamePlaying = false;
	/// <summary>
	/// Seconds left in the level: overwritten from the level file and decremented once a second by
	/// SetTimer.
	/// </summary>
	public int timer = 5;
	/// <summary>
	/// reward is the completion payout from the level file, while rewardDummy grows by 10 per kill
	/// and is what ShowGameOver pays.
	/// </summary>
	public int reward;
	public int rewardDummy;
	public int[] gunBuyPrices;
	public int[] gunUpgradePrices;
	public string[] AnimalNames;
	/// <summary>
	/// Parallel to AnimalNames and filled from the level file; its Length also fixes which file
	/// lines hold the timer, reward and environment.
	/// </summary>
	public int[] AnimalCounts;
	
	public GameObject[] gunsImages;

	public GameObject[] newGuns;

	/// <summary>
	/// Captured once in Start so each StartLevel can put the player and camera back.
	/// </summary>
	private Vector3 playerPos;
	private Vector3 cameraPos;
	public GameObject PlayerObj, CameraObj;
	
	public int env;

	public static UIManager Instance {
		get { return _instance; }
	}

	void Start()
	{
		// Only the first instance survives DontDestroyOnLoad.
		if (_instance == null ) {
			_instance = this;
			setReferences ();
			// The first gun is marked as owned on every start.
			PlayerPrefs.SetInt ("Gun01", 1);

			// The starting balance of 100 is written only when no cash key exists, so a saved
			// balance is kept.
			if (!PlayerPrefs.HasKey ("_Cash"))
				PlayerPrefs.SetInt ("_Cash", 100);

			// The flag is stored first, so the controls menu appears on the first launch only.
			if (PlayerPrefs.GetInt ("ControllsShown", 0) == 0) {
				PlayerPrefs.SetInt ("ControllsShown", 1);
				ControllsMenu.SetActive (true);
			}
			PlayerPrefs.Save ();
			playerPos = PlayerObj.transform.position;
			cameraPos = CameraObj.transform.position;
			DontDestroyOnLoad (this.gameObject);
			UpdateCash ();

		} else
			DestroyImmediate (this.gameObject);
	}

	void setReferences ()
	{
		Controllers.transform.position = new Vector3 (0, 0, 10);
		// GameObject.Find only returns active objects, so these lookups must run before
		// HideObjects deactivates the screens.
		timeLabel = GameObject.Find ("timeText").GetComponent<Text> ();
		scoreLabel = GameObject.Find ("scoreText").GetComponent<Text> ();
		labelOne = GameObject.Find ("labelOne").GetComponent<Text> ();

		totalTimeLabel = GameObject.Find ("TimeDetails").GetComponent<Text> ();
		HideObjects ();
	}


	void HideObjects ()
	{
		GunSelectScreen.SetActive (false);
		GameSceneScreen.SetActive (false);
		LevelInfoScreen.SetActive (false);
		GameOverScreen.SetActive (false);
		LevelCompleteScreen.SetActive (false);
		PauseScreen.SetActive (false);
		DinoHuntMenu.SetActive (false);
		gunsDetailMenu.SetActive (false);
	}

	public void Update()
	{
		if (isGamePlaying) {
			// timer is an int, so the division truncates; 125 gives "02 : 05".
			var min = Mathf.Floor (timer / 60).ToString ("00");
			var sec = Mathf.Floor (timer % 60).ToString ("00");
			timeLabel.text = "Time: " + min + " : " + sec;
		}
	}

	public void OnInfoClicked ()
	{
		AudioManager.Instance.ButtonClickSound ();
		showLevelInfo ();
	}

	public void OnOnNextClick ()
	{
		gunsImages [currentGun].SetActive (false);
		currentGun++;
		// Wraps from the last image back to index 0; OnOnPrevClick wraps the other way.
		if (currentGun >= gunsImages.Length)
				currentGun = 0;
		gunsImages [currentGun].SetActive (true);

		SetPrices (currentGun + 1);
		AudioManager.Instance.OnGunReload();
	}

	public void OnOnPrevClick ()
	{
		gunsImages [currentGun].SetActive (false);
		currentGun--;
		if (currentGun < 0)
			currentGun = gunsImages.Length - 1;

		gunsImages [currentGun].SetActive (true);

		SetPrices (currentGun + 1);	
		AudioManager.Instance.OnGunReload();
		
	}

	public void OnUpgrade ()
	{
		// With too little cash nothing happens. Otherwise the price is deducted and "gun_ammo" is
		// set to 10, which SetPricesDetails reads as already upgraded because it treats the
		// default 3 as upgradeable.
		if (PlayerPrefs.GetInt ("_Cash", 0) >= gunUpgradePrices [currentGun]) {
			PlayerPrefs.SetInt ("_Cash", PlayerPrefs.GetInt ("_Cash", 0) - gunUpgradePrices [currentGun]);
			PlayerPrefs.SetInt ("gun_ammo" + currentGun, 10);
			PlayerPrefs.Save ();
			SetPricesDetails ();
			UpdateCash ();
		}
	}


	public void OnPauseButtonClick ()
	{
		ResetInputs ();
		Controllers.SetActive (false);
		isGamePlaying = false;
		AdsManager.Instance.ShowAds ();
		PauseScreen.SetActive (true);
		// Scaling to zero hides the HUD without deactivating it; OnResumeButtonClick restores the
		// scale.
		GameSceneScreen.transform.localScale = new Vector3 (0f, 0f, 0f);
	}

	public void OnResumeButtonClick ()
	{
		Controllers.SetActive (true);
		isGamePlaying = true;
		PauseScreen.SetActive (false);
		GameSceneScreen.transform.localScale = new Vector3 (1f, 1f, 1f);
	}

	public void OnPlayClick ()
	{
		MainMenuScreen.SetActive (false);
		GunSelectScreen.SetActive (true);
		SetPrices (currentGun + 1);
		AudioManager.Instance.ButtonClickSound();
		AudioManager.Instance.PlayGunBG();
	}

	public void OnGunSelect (Button button)
	{
		// The gun number is the fifth character of the button name, so "Gun03" gives currentGun 2.
		// The names must follow that single-digit pattern.
		currentGun = int.Parse (button.gameObject.name.Substring (4, 1)) - 1;
		// An owned gun opens the details screen. An unowned gun is bought when the cash covers it,
		// and nothing changes when it doesn't.
		if (PlayerPrefs.GetInt ("Gun0" + (currentGun + 1), 0) == 1) {
			AudioManager.Instance.ButtonClickSound();
			gunsDetailMenu.SetActive (true);
			GunSelectScreen.SetActive (false);
		} else if (gunBuyPrices [currentGun] <= PlayerPrefs.GetInt ("_Cash", 0)) {
			PlayerPrefs.SetInt ("Gun0" + (currentGun + 1), 1);
			PlayerPrefs.SetInt ("_Cash", PlayerPrefs.GetInt ("_Cash", 0) - gunBuyPrices [currentGun]);
			PlayerPrefs.Save ();
			UpdateCash ();
			SetPricesDetails ();
		}
		// Ads are shown in every branch, including a failed purchase.
		AdsManager.Instance.ShowAds();
		
	}

	public void onGunDetails (Button button)
	{
		AudioManager.Instance.ButtonClickSound();
		currentGun = int.Parse (button.gameObject.name.Substring (4, 1)) - 1;
		gunsDetailMenu.SetActive (true);
		GunSelectScreen.SetActive (false);
		
		// Hides the first five entries of newGuns, so the array needs at least five entries.
		for (int i = 0; i < 5; i++) {

			newGuns [i].SetActive (false);
		}
		newGuns [currentGun].SetActive (true);
		SetPricesDetails ();
	}

	public void OnGunPlayClick ()
	{
		gunsDetailMenu.SetActive (false);
		GameSceneScreen.SetActive (true);
		StartLevel (false);
		AudioManager.Instance.ButtonClickSound();

		

	}

	public void ShowBloodSplat ()
	{
		BloodEffect.SetActive (true);
		// Removed again after half a second by the named Invoke.
		Invoke ("HideBloodSplat", 0.5f);
	}

	public void HideBloodSplat ()
	{
		BloodEffect.SetActive (false);
	}

	public void SetPrices (int i)
	{
		string prefix = "Gun0";
		i=1;
		// Walks the scene objects Gun01 to Gun05. Each must be active and have LockImage and EQUIP
		// children, and a stored 0 (never bought) shows the lock.
		for (; i< 6; i++) {
			GameObject LockImage = GameObject.Find (prefix + i).transform.FindChild ("LockImage").gameObject;
			GameObject EquipImage = GameObject.Find (prefix + i).transform.FindChild ("EQUIP").gameObject;
			if (PlayerPrefs.GetInt (prefix + i, 0) == 0) {
				LockImage.SetActive (true);
				EquipImage.SetActive (false);
			} else {
				LockImage.SetActive (false);
				EquipImage.SetActive (true);
			}
		}
	}
	private void SetPricesDetails ()
	{
		string prefix = "Gun0";
		int i = currentGun + 1;
		Debug.Log ("inSetPrices : " + i);
		GameObject LockImage = GameObject.Find (prefix + i).transform.FindChild ("LockImage").gameObject;
		GameObject UpgradeImage = GameObject.Find (prefix + i).transform.FindChild ("UPGRADE").gameObject;
		GameObject EquipImage = GameObject.Find (prefix + i).transform.FindChild ("EQUIP").gameObject;
		Debug.Log ("lock Images : " + LockImage + " upgradeImage :  " + UpgradeImage + " equip  :" + EquipImage);
		
		if (PlayerPrefs.GetInt (prefix + i, 0) == 0) {
			Debug.Log("gunislocked");
			LockImage.SetActive (true);
			UpgradeImage.SetActive (false);
			EquipImage.SetActive (false);
			// The lock caption shows the buy price, and i - 1 equals currentGun.
			LockImage.transform.FindChild ("Text").gameObject.GetComponent<Text> ().text = "$" + gunBuyPrices [i - 1];
		
		} else
		if (PlayerPrefs.GetInt ("gun_ammo" + (i - 1), 3) == 3){
			Debug.Log("gun unlocked - upgrade available");
			LockImage.SetActive (false);
			UpgradeImage.SetActive (true);
			EquipImage.SetActive (true);
		}else{
			Debug.Log("gun completelt unlocked");
			LockImage.SetActive (false);
			UpgradeImage.SetActive (false);
			EquipImage.SetActive (true);

		}
	}

	private void UpdateCash ()
	{
		// Re-reads the stored balance for each label, so every screen shows the same value after a
		// purchase or payout.
		cashCoinsLabel.text = "$" + PlayerPrefs.GetInt ("_Cash", 0);
		cashlabelgc.text = "$" + PlayerPrefs.GetInt ("_Cash", 0);
		cashlabelgo.text = "$" + PlayerPrefs.GetInt ("_Cash", 0);
		cashLabelGunDetails.text = "$" + PlayerPrefs.GetInt ("_Cash", 0);
	}

	public void OnShowMoreGames ()
	{
		AudioManager.Instance.ButtonClickSound();
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=SampleGameMaker");
	}

	public void OnNoadsClicked ()
	{
		// Buys the first entry of androidSKUs as a non-consumable item.
		IAPManager.Instance.PurchaseNonConsumableItem(IAPManager.Instance.androidSKUs[0]);
		AudioManager.Instance.ButtonClickSound();
	}

	public void OnRestoreClicked ()
	{
		IAPManager.Instance.RestorePurchases ();
		AudioManager.Instance.ButtonClickSound();
	}

	public void OnRateUsClicked ()
	{
		AudioManager.Instance.ButtonClickSound();
		Application.OpenURL ("https://play.google.com/store/apps/details?id=" + Application.identifier);
	}


	public void SetTimer ()
	{
		// Ticks are ignored while paused or between levels.
		if (!isGamePlaying)
			return;

		timer--;
		// The game ends one tick after the display reaches 00:00: timer 0 goes to -1 on the next
		// call, and ShowGameOver then cancels the repeat.
		if (timer < 0) {
			ShowGameOver ();
		}
	}

	public void StartLevel (bool keepCurrentLevel = false)
	{
		GameSceneScreen.SetActive (true);
		// Plays the highest unlocked level. Past 30, a random level from 1 to 30 is picked,
		// because the int Random.Range excludes its maximum.
		if (!keepCurrentLevel) {
			currentLevel = PlayerPrefs.GetInt ("LevelsUnlocked", 1);
			if(currentLevel>30)
				currentLevel = Random.Range(1, 31);
		}
		// Per-level counters are cleared before the new file is read.
		rewardDummy = 0;
		killedNow = 0;
		TextAsset txt = Resources.Load (currentLevel.ToString ()) as TextAsset;

		string[] lines = txt.text.Split (new[] { "\n" }, System.StringSplitOptions.None);

		for (int count = 0; count < AnimalCounts.Length; count++) {
			AnimalCounts [count] = int.Parse (lines [count]);
		}
		timer = int.Parse (lines [AnimalCounts.Length]);
		reward = int.Parse (lines [AnimalCounts.Length + 1]);

		// Every environment is turned off so only the one named by the file stays active.
		for (int count = 0; count < Environments.Length; count++) {
			Environments [count].SetActive (false);
		}

		Environments [int.Parse (lines [AnimalCounts.Length + 2])].SetActive (true);
		env = int.Parse (lines [AnimalCounts.Length + 2]);
		GameScene.SetActive (true);

		// The player and controls stay off, and the overview camera stays on, until HideLevelInfo.
		Controllers.SetActive (false);
		PlayerObj.transform.position = playerPos;
		CameraObj.transform.position = cameraPos;
		CameraObj.SetActive (true);
		
		PlayerObj.SetActive (false);

		// Environments 0 and 2 play the wind effect; all others stop it.
		if (int.Parse (lines [AnimalCounts.Length + 2]) == 0 ||
			int.Parse (lines [AnimalCounts.Length + 2]) == 2)
			AudioManager.Instance.PlayWindEffect (true);
		else
			AudioManager.Instance.PlayWindEffect (false);

		AudioManager.Instance.ButtonLevelSound();
		SetLabels ();
		// The info screen appears one second after setup.
		Invoke ("showLevelInfo", 1);

		// DinoHuntMenu is shown only for these listed level numbers.
		if (currentLevel == 4 || currentLevel == 19 || currentLevel == 21 || currentLevel == 9 || currentLevel == 15 ||
		    currentLevel == 27 || currentLevel == 29 || currentLevel == 30) {
			DinoHuntMenu.SetActive (true);
		} else {
			DinoHuntMenu.SetActive (false);
		}


	}


	void showLevelInfo ()
	{
		LevelInfoScreen.SetActive (true);
		Time.timeScale = 1;
		// Stops the countdown so no time is lost while the info screen is up.
		CancelInvoke ("SetTimer");
		CameraObj.SetActive (true);
		PlayerObj.SetActive (false);
		GameSceneScreen.transform.localScale= new Vector3(0f,0f,0f);
	}

	public void HideLevelInfo ()
	{
		LevelInfoScreen.SetActive(false);
		GameSceneScreen.SetActive(true);
		GameSceneScreen.transform.localScale= new Vector3(1f,1f,1f);
		AudioManager.Instance.ButtonClickSound();
		Controllers.SetActive(true);
		CameraObj.SetActive(false);
		Controllers.SetActive(true);
		
		PlayerObj.SetActive(true);
		isGamePlaying = true;
		// The first tick comes after one second, then one every second.
		InvokeRepeating ("SetTimer", 1, 1);
		
		// Switches from the action camera to the first-person and gun cameras. This needs the
		// FPSmain, FPSCamera, GunView and AS_ActionCamera children to exist.
		PlayerObj.transform.FindChild("FPSmain").transform.FindChild("FPSCamera").GetComponent<Camera>().enabled = true;
		PlayerObj.transform.FindChild("FPSmain").transform.FindChild("GunView").GetComponent<Camera>().enabled = true;
		
		GameScene.transform.FindChild("AS_ActionCamera").GetComponent<Camera>().enabled = false;
		PlayerObj.GetComponent<GunHanddle>().ResetGun();
	}

	private void SetCamera ()
	{
		PlayerObj.SetActive (true);
	}

	public void ShowGameOver ()
	{
		ResetInputs ();
		// On failure the player still keeps 10 per kill made.
		PlayerPrefs.SetInt ("_Cash", PlayerPrefs.GetInt ("_Cash", 0) + rewardDummy);
		PlayerPrefs.Save ();
		UpdateCash ();
		gorewardLabel.text = "Kill Reward : $" + rewardDummy;
		Time.timeScale = 1;
		isGamePlaying = false;
		CancelInvoke ("SetTimer");
		
		Controllers.SetActive (false);

		// The object tagged Player must carry FPSInputControllerMobile.
		GameObject.FindGameObjectWithTag ("Player").GetComponent<FPSInputControllerMobile>().onZoomEnd ();

		GameSceneScreen.SetActive (false);
		GameOverScreen.SetActive (true);
		// Reset runs before GameScene is deactivated, because tag searches only find active
		// objects.
		Reset ();
		GameScene.SetActive (false);
		AudioManager.Instance.GameOverSound();
		AudioManager.Instance.PlayMenuBG();
		AdsManager.Instance.ShowAds ();
	}

	private void ResetInputs(){
		// Zeroes the virtual axes so stick input held at pause or level end doesn't carry into the
		// next session.
		ETCInput.ResetAxis("HorizontalRot");
		ETCInput.ResetAxis("Horizontal");
		ETCInput.ResetAxis("VerticalRot");
		ETCInput.ResetAxis("Vertical");
	}

	public void HideGameOver ()
	{
		AudioManager.Instance.ButtonClickSound();
		GameOverScreen.SetActive (false);
	}

	public void ShowLevelComplete ()
	{
		ResetInputs ();
		Time.timeScale = 1;
		isGamePlaying = false;
		// Only beating the highest unlocked level advances it, so replays add nothing. With 31
		// unlocked, the random levels 1 to 30 never match, so the count stays at 31.
		if (currentLevel == PlayerPrefs.GetInt ("LevelsUnlocked", 1))
			PlayerPrefs.SetInt ("LevelsUnlocked", PlayerPrefs.GetInt ("LevelsUnlocked", 1) + 1);

		// Pays the file's completion reward, not the per-kill total.
		PlayerPrefs.SetInt ("_Cash", PlayerPrefs.GetInt ("_Cash", 0) + reward);
		PlayerPrefs.Save ();
		gcReward.text = "Reward : $" + reward;
		int count = 0;
		// Stops at the first animal with a nonzero count, and the label names that animal.
		for (count = 0; count < AnimalCounts.Length; count++) {
			if (AnimalCounts [count] > 0)
				break;
		}
		killednumberLabel.text = "Killed "+ killedNow+" "+AnimalNames[count];
		CancelInvoke ("SetTimer");
		Controllers.SetActive (false);

		GameObject.FindGameObjectWithTag ("Player").GetComponent<FPSInputControllerMobile>().onZoomEnd ();

		GameSceneScreen.SetActive (false);
		LevelCompleteScreen.SetActive (true);
		Reset ();
		GameScene.SetActive(false);
		UpdateCash ();
		AudioManager.Instance.PlayMenuBG();
		AdsManager.Instance.ShowAds ();
	}

	public void OnNextButtonClick ()
	{
		GunSelectScreen.SetActive (true);
		LevelCompleteScreen.SetActive(false);
		GameOverScreen.SetActive(false);
		AudioManager.Instance.PlayGunBG();
	}
	public void OnRetryButtonClick ()
	{
		GameOverScreen.SetActive (false);
		GunSelectScreen.SetActive (true);
	}

	public void HideLevelComplete ()
	{
		GameScene.SetActive(false);
		AudioManager.Instance.ButtonClickSound();
		LevelCompleteScreen.SetActive(false);
	}

	public void SetLabels ()
	{
		string labels = string.Empty;
		totalKill = 0;
		// Stores a 0 or 1 "Spawn" flag per animal, builds the objective text and sums totalKill.
		for (int i = 0; i < AnimalCounts.Length; i++) {
			if (AnimalCounts [i] == 0)
				PlayerPrefs.SetInt ("Spawn" + AnimalNames [i], 0);
			else {
				PlayerPrefs.SetInt ("Spawn" + AnimalNames [i], 1);
				labels += "Kill " + AnimalCounts [i] + " " + AnimalNames [i];
				totalKill += AnimalCounts [i];
			}
		}
		labelOne.text = labels;
		cashLabel.text = "Reward : " + reward + " coins";
		totalTimeLabel.text = "You have " + (Mathf.Floor (timer / 60).ToString ("00")) + "mins and " + (Mathf.Floor (timer % 60).ToString ("00")) + "seconds";
		timeLabel.text = "Time: " + (Mathf.Floor (timer / 60).ToString ("00")) + " : " + (Mathf.Floor (timer % 60).ToString ("00"));
		scoreLabel.text = "Kill : " + totalKill;
		// Clears animals left from a previous level.
		Reset ();

	}

	public void OnPlayNow ()
	{
		MainMenuScreen.SetActive (true);
		GameOverScreen.SetActive (false);
		PauseScreen.SetActive (false);
		LevelCompleteScreen.SetActive (false);
		AdsManager.Instance.ShowAds ();
		AudioManager.Instance.ButtonClickSound();
		AudioManager.Instance.PlayMenuBG();
	}

	public void Killed (UIManager.EnemyTypes enemy)
	{
		killedNow++;
		// Each kill adds 10 to the game-over payout.
		rewardDummy += 10;
		// Shows kills still needed, not kills made.
		scoreLabel.text = "Kill : " + (totalKill - killedNow);
		// The target's kill ends the countdown and schedules completion once.
		if (totalKill == killedNow) {
			CancelInvoke ("SetTimer");
			Invoke ("ShowLevelComplete", 0.2f);
		}
	}

	private void Reset ()
	{
		// Destroys tagged animals and tells each active spawner to delete its enemies.
		GameObject[] AnimalObjects = GameObject.FindGameObjectsWithTag ("animals");
		foreach (GameObject animal in AnimalObjects) {
			Destroy (animal);
		}

		GameObject[] Spawner = GameObject.FindGameObjectsWithTag ("spawner");
		foreach (GameObject spawn in Spawner) {
			spawn.GetComponent<EnemySpawner>().DeleteAllEnemies ();
		}
	}
}
