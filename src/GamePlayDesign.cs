/*
 * Runs one level. Awake enables the floor, level and bike chosen in MainMenu. Start places the
 * player at the saved checkpoint x, or at -47, and shows the lives. Update runs the start
 * countdown and then the race clock. The button handlers reset or keep the static state before
 * reloading the scene. The static fields (isStar, isCheckPointCollected, CheckPoints) survive
 * scene reloads, so they carry progress between retries and are read by CheckPointMap. Pause, fail
 * and complete show panels and request ads from AdsManager after short Invoke delays.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GamePlayDesign : MonoBehaviour
{
	public GameObject plane;
	Texture _texture;
	float StartTimer;
	float GameStartTimer;
	public static float CheckPoints;

	public static bool isAdmobinMenu = false;

	int minutes;
	int seconds;
	string niceTime;
	public Text TimerText;
	public Text GameTimerText;

	public Text[] lives;

	public static bool LevelPanel = false;

	public static bool isRewardShown;
	public static bool isLevelComplete;
	public static bool isReward2;
	public static bool isCheckPointCollected = false;
	[HideInInspector]
	public static bool[] isStar = new bool[3];
	public Material SignalLightGreen;
	public GameObject FSignal;

	private static bool HUD_Active = false;
	public GameObject HUD;
	public GameObject LevelsToEnable;
	public GameObject BikesToEnable;
	GameObject Player;

	public GameObject LevelFailPanel;
	public GameObject LevelCompletePanel;
	public GameObject LevelPausePanel;

	public Text LevelCompleteScore;
	public Text BFScore;
	public Text FFScore;
	public Text coinsScore;
	public Text timeScore;
	public Text totalScore;
	public GameObject Snow;
	public GameObject Fog;
	public static float timeS;
	public GameObject[] floors;
	public GameObject[] ContAndrewardVideoButton;

	public static int livesTemp;
	void Awake ()
	{
		instance = this;
		isLevelComplete = false;
		// Even levels and levels 9 and 10 use floors[0], with fog and snow off. Level 3, for
		// example, uses floors[1] and leaves fog and snow as they are in the scene.
		if (MainMenu.CurrentLevel % 2 == 0 || MainMenu.CurrentLevel == 9 || MainMenu.CurrentLevel == 10) {
			floors [0].SetActive (true);
			Fog.SetActive (false);
			Snow.SetActive (false);
		} else {
			floors [1].SetActive (true);
		}
		// Child index is the level minus one, so level 1 enables child 0.
		LevelsToEnable.transform.GetChild (MainMenu.CurrentLevel - 1).gameObject.SetActive (true);
		BikesToEnable.transform.GetChild (MainMenu.CurrentBike).gameObject.SetActive (true);
		// The chosen bike is enabled and then detached from BikesToEnable, so it sits at the scene
		// root.
		BikesToEnable.transform.GetChild (MainMenu.CurrentBike).parent = null;
	}

	public static GamePlayDesign instance;

	/// <summary>
	/// Falls back to FindObjectOfType when Awake has not yet set instance.
	/// </summary>
	public static GamePlayDesign Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<GamePlayDesign> ();
			}
			return instance;
		}
	}

	void Start ()
	{
		isAdmobinMenu = false;
		LevelPanel = false;
		Time.timeScale = 1;
		isRewardShown = false;
		StartTimer = 3.499f;
		print ("Currentlives = " + MainMenu.Currentlives);
		// For negative lives, Clamp returns the minimum. With -1 lives, the first label reads 0.
		lives [0].text = Mathf.Clamp (MainMenu.Currentlives, 0, MainMenu.Currentlives).ToString ();
		// The second label never shows less than 1: with 0 lives it reads "x 1".
		lives [1].text = "x " + Mathf.Clamp (MainMenu.Currentlives, 1, MainMenu.Currentlives);

		// Lives are saved only when they do not exceed the stored value, so this step never raises
		// "lives".
		if (MainMenu.Currentlives >= 0 && MainMenu.Currentlives <= PlayerPrefs.GetInt ("lives")) {
			PlayerPrefs.SetInt ("lives", MainMenu.Currentlives);
		}
		Player = GameObject.FindGameObjectWithTag ("OurPlayer");
		if (isCheckPointCollected) {
			Debug.Log ("Collected");
			Player.transform.position = new Vector3 (CheckPoints, 0, 0);
			print (Player.name);
		} else {
			// Without a checkpoint the start x is -47, and it is stored as the current checkpoint.
			CheckPoints = -47;
			Player.transform.position = new Vector3 (CheckPoints, 0, 0);
		}
		print (CheckPoints);

		// With no lives left, button 0 is hidden and button 1 is shown. reward() swaps them back.
		if (MainMenu.Currentlives == 0) {
			ContAndrewardVideoButton [0].SetActive (false);
			ContAndrewardVideoButton [1].SetActive (true);
		}
		else {
			ContAndrewardVideoButton [0].SetActive (true);
			ContAndrewardVideoButton [1].SetActive (false);
		}
	}

	private void showPauseAds(){
		AdsManager.Instance.PauseAD ();
	}

	private void LevelCompleteAds(){
		AdsManager.Instance.LevelCompleteAD ();
	}
	private void LevelFailedAds(){
		AdsManager.Instance.LevelFailAd ();
	}
	void Update ()
	{
		if (Input.GetKey (KeyCode.B)) {

			HUD.SetActive (false);
			Debug.Log ("_False");
		}
		if (Input.GetKeyDown (KeyCode.Escape)) {

			// Escape pauses only when no panel is open. Otherwise it calls LevelResume, even over
			// the fail or complete panel.
			if (!LevelPausePanel.activeSelf && !LevelFailPanel.activeSelf && !LevelCompletePanel.activeSelf) {
				LevelPause ();
			} else {
				LevelResume ();
			}
		}

		// The countdown starts at 3.499, and F0 rounds: "3" shows until 2.5, "2" until 1.5 and "1"
		// until 1, then "GO!". From 0.5 to 0 the signal turns green and the HUD appears. Below 0
		// the race clock runs.
		if (StartTimer > 0.5f) {
			StartTimer -= Time.deltaTime;
			if (StartTimer > 1) {
				TimerText.text = string.Format ("{0:F0}", StartTimer);
			} else {
				TimerText.text = "GO!";
			}
		} else if (StartTimer >= 0) {
			StartTimer -= Time.deltaTime;
			TimerText.gameObject.SetActive (false);
			FSignal.GetComponent<Renderer> ().material = SignalLightGreen;
			HUD.SetActive (true);
		} else {
			// The clock stops once BodyTrigger.finish is set.
			if (!BodyTrigger.finish) {
				GameStartTimer += Time.deltaTime;
				minutes = Mathf.FloorToInt (GameStartTimer / 60F);
				// For example, 125.7 s gives minutes 2 and seconds 5, shows "02:05" and sets timeS
				// to 125.
				seconds = Mathf.FloorToInt (GameStartTimer - minutes * 60);
				GameTimerText.text = string.Format ("{0:00}:{1:00}", minutes, seconds);
				timeS = (minutes * 60) + seconds;
			}
		}
	}

	public void GameButtonDesign (string BtnNme)
	{
		if (BtnNme == "home") {
			// Home is pressed from the pause panel too, where time is frozen.
			Time.timeScale = 1;
			LevelPanel = true;
			AdsManager.Instance.hideLargeNativeAd ();
			Application.LoadLevel (0);
		}
		if (BtnNme == "restart") {
			// Restart refills lives by bike: bike 0 gets 2, bike 1 gets 4, any other bike gets 8.
			// It also clears stars and the checkpoint, so the reload starts at -47.
			MainMenu.Currentlives = MainMenu.CurrentBike == 0 ? 2 : MainMenu.CurrentBike == 1 ? 4 : 8;
			BodyTrigger.Star = 0;
			isStar [0] = false;
			isStar [1] = false;
			isStar [2] = false;
			isCheckPointCollected = false;
			Application.LoadLevel (Application.loadedLevel);
			AdsManager.Instance.hideBanner ();
			AdsManager.Instance.hideLargeNativeAd ();
		}
		if (BtnNme == "next") {
			
			isLevelComplete = true;
			isCheckPointCollected = false;
			isStar [0] = false;
			isStar [1] = false;
			isStar [2] = false;
			AdsManager.Instance.hideLargeNativeAd ();
			Application.LoadLevel (0);
		}
		if (BtnNme == "continue") {
			// Continue keeps the collected stars only when a checkpoint was reached. It then
			// spends one life, and Start places the player at CheckPoints.
			if (!isCheckPointCollected) {
				BodyTrigger.Star = 0;
				isStar [0] = false;
				isStar [1] = false;
				isStar [2] = false;
			}
			MainMenu.Currentlives = MainMenu.Currentlives - 1;
			Application.LoadLevel (Application.loadedLevel);
			AdsManager.Instance.hideBanner ();
			AdsManager.Instance.hideLargeNativeAd ();
		}
		if ((BtnNme == "close")) {
			// Child 7 of the fail panel is shown by rewardFail and hidden here.
			LevelFailPanel.transform.GetChild (7).gameObject.SetActive (false);
		}
	}


	public void reward(){
		ContAndrewardVideoButton [0].SetActive (true);
		ContAndrewardVideoButton [1].SetActive (false);
	}
	void TimeScaleZero ()
	{
		Time.timeScale = 0;
	}

	public void rewardFail(){
		LevelFailPanel.transform.GetChild (7).gameObject.SetActive (true);
	}

	void OnTriggerEnter (Collider other)
	{
	}

	public void InappReward ()
	{
		// Sets lives to 10, saves them and reloads the level.
		MainMenu.Currentlives = 10;
		PlayerPrefs.SetInt ("lives", MainMenu.Currentlives);
		lives [0].text = MainMenu.Currentlives.ToString ();
		lives [1].text = "X " + MainMenu.Currentlives;
		Application.LoadLevel (Application.loadedLevel);
	}

	public void LevelPause ()
	{
		HUD.SetActive (false);
		LevelPausePanel.SetActive (true);
		AdsManager.Instance.showBanner ();
		AdsManager.Instance.showNativeAds ("large");
		// The ad is requested at 0.1 s, before the freeze at 0.2 s. Invoke runs on scaled time, so
		// nothing queued after the freeze would fire until time is unfrozen.
		Invoke ("showPauseAds", 0.1f);
		Debug.Log ("TimeScaleZero");
		Invoke ("TimeScaleZero", 0.2f);
	}

	public void LevelResume ()
	{
		HUD.SetActive (true);
		LevelPausePanel.SetActive (false);
		AdsManager.Instance.hideBanner ();
		AdsManager.Instance.hideLargeNativeAd ();
		// A resume within 0.2 s of the pause drops the pause ad and the freeze still pending.
		CancelInvoke ("showPauseAds");
		CancelInvoke ("TimeScaleZero");
		Time.timeScale = 1;
	}

	public void LevelFail ()
	{
		// The fail panel appears after 0.5 s.
		Invoke ("Fail", 0.5f);
		HUD.SetActive (false);
	}
	public void LevelComplete ()
	{
		isAdmobinMenu = true;

		HUD.SetActive (false);
		PlaySound.instance.PlayCrowdSound ();
		// Keeps the best star count per level under "star" plus the level minus one. Level 4, for
		// example, writes "star3" only when the new count is at least the stored one.
		if (PlayerPrefs.GetInt ("star" + (MainMenu.CurrentLevel - 1)) <= BodyTrigger.Star) {
			PlayerPrefs.SetInt ("star" + (MainMenu.CurrentLevel - 1), BodyTrigger.Star);
		}
		// "levels" is the highest unlocked index, so completing level n unlocks index n. It is
		// never lowered, and never raised past the last level, index 29.
		if (MainMenu.CurrentLevel <= 29 && PlayerPrefs.GetInt ("levels") < MainMenu.CurrentLevel) {
			PlayerPrefs.SetInt ("levels", MainMenu.CurrentLevel);
		}
		// The complete panel appears after 2 s.
		Invoke ("Complete", 2);
	}
	void Fail ()
	{
		LevelFailPanel.SetActive (true);
		AdsManager.Instance.showBanner ();
		AdsManager.Instance.showNativeAds ("large");
		Invoke ("LevelFailedAds", 0.1f);
	}

	void Complete ()
	{
		LevelCompletePanel.SetActive (true);
		AdsManager.Instance.showBanner ();
		AdsManager.Instance.showNativeAds ("large");
		Invoke ("LevelCompleteAds", 0.1f);
	}

	void showBanner1 ()
	{
	}


	public void AccButton (bool use)
	{
		// Each touch handler looks up the player by tag on every call and sets a
		// Motorcycle_Controller flag. Jump and Nos only ever set their flag to true.
		if (use)
			GameObject.FindGameObjectWithTag ("OurPlayer").GetComponent<Motorcycle_Controller> ().isAccBtn = true;
		else
			GameObject.FindGameObjectWithTag ("OurPlayer").GetComponent<Motorcycle_Controller> ().isAccBtn = false;
	}

	public void BrakeingButton (bool use)
	{
		if (use)
			GameObject.FindGameObjectWithTag ("OurPlayer").GetComponent<Motorcycle_Controller> ().isBrakeBtn = true;
		else
			GameObject.FindGameObjectWithTag ("OurPlayer").GetComponent<Motorcycle_Controller> ().isBrakeBtn = false;
	}

	public void LeftButton (bool use)
	{
		if (use)
			GameObject.FindGameObjectWithTag ("OurPlayer").GetComponent<Motorcycle_Controller> ().isLeftBtn = true;
		else
			GameObject.FindGameObjectWithTag ("OurPlayer").GetComponent<Motorcycle_Controller> ().isLeftBtn = false;
	}

	public void RightButton (bool use)
	{
		if (use)
			GameObject.FindGameObjectWithTag ("OurPlayer").GetComponent<Motorcycle_Controller> ().isRightBtn = true;
		else
			GameObject.FindGameObjectWithTag ("OurPlayer").GetComponent<Motorcycle_Controller> ().isRightBtn = false;
	}

	public void JumpButton ()
	{
		GameObject.FindGameObjectWithTag ("OurPlayer").GetComponent<Motorcycle_Controller> ().isJump = true;
	}

	public void NosButton ()
	{
		GameObject.FindGameObjectWithTag ("OurPlayer").GetComponent<Motorcycle_Controller> ().isNos = true;
	}

}
