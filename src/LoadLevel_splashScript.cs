/*
 * Drives a loading slider and scene changes. With is_splash set, it waits 9 s, loads "scene2"
 * asynchronously while the slider mirrors the progress, then destroys itself. pass_loading_level
 * fills the slider in steps of 0.01, sets MainMenu.CurrentLevel for levels 1 to 10, then
 * deactivates itself. loading_menu_corotine fills the slider, then loads "MainMenu".
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoadLevel_splashScript : MonoBehaviour
{
	public Slider slider;
	public AsyncOperation asyncOpr;
	public bool is_splash;
	static bool is_showad = true;

	private void OnEnable ()
	{
		// Resets progress so each time the object is re-enabled, loading starts at zero.
		load_val = 0;
		if (slider) {
			slider.value = load_val;
		}
	}

	void Start ()
	{
		instance = this;
		if (is_splash) {
			Invoke ("start_loading", 9f);
		}
	}

	void show_ad ()
	{
	}

	void hide_ads ()
	{
	}

	public static LoadLevel_splashScript instance;
	float load_step_value = 0.01f;

	public void pass_loading_level (int level_number)
	{
		load_step_value = 0.01f;
		StartCoroutine (load_level_number (level_number));
	}

	IEnumerator load_level_number (int level_num)
	{
	
		// About 100 steps of 0.03 s each, so roughly 3 s plus frame timing.
		while (load_val < 1f) {
			load_val += load_step_value;
			if (slider) {
				slider.value = load_val;
			}
			yield return new WaitForSeconds (0.03f);
		}
	
		// A level_num of 0 or outside 1 to 10 leaves CurrentLevel unchanged.
		switch (level_num) {
		case 0:
			break;
		case 1:
			MainMenu.CurrentLevel = 1;
			break;
		case 2:
			MainMenu.CurrentLevel = 2;
			break;
		case 3:
			MainMenu.CurrentLevel = 3;
			break;
		case 4:
			MainMenu.CurrentLevel = 4;
			break;
		case 5:
			MainMenu.CurrentLevel = 5;
			break;
		case 6:
			MainMenu.CurrentLevel = 6;
			break;
		case 7:
			MainMenu.CurrentLevel = 7;
			break;
		case 8:
			MainMenu.CurrentLevel = 8;
			break;
		case 9:
			MainMenu.CurrentLevel = 9;
			break;
		case 10:
			MainMenu.CurrentLevel = 10;
			break;
		}
		Time.timeScale = 1;
		hide_ads ();
		gameObject.SetActive (false);
	}

	private float load_val;

	public void loading_menu_corotine ()
	{
		StartCoroutine ("load_menu_level");
	}

	IEnumerator load_menu_level ()
	{
		
		float i = 0;
		while (i <= 1) {
			i += 0.01f;
			slider.value = i;
			// WaitForSeconds(0) waits about one frame, so the fill lasts about 100 frames.
			yield return new WaitForSeconds (0);
		}
		Application.LoadLevel ("MainMenu");
		gameObject.SetActive (false);

	}

	void start_loading ()
	{
		StartCoroutine ("load_level");
	}

	IEnumerator load_level ()
	{
		asyncOpr = Application.LoadLevelAsync ("scene2");
		while (!asyncOpr.isDone) {
			if (slider) {
				slider.value = asyncOpr.progress;
			}
			yield return new WaitForSeconds (0);
		}
		Time.timeScale = 1;
		DestroyImmediate (gameObject);
	}
}
