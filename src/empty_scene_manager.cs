/*
 * Sets default PlayerPrefs values for any missing keys at startup. Once the stored consent value
 * equals 2, it shows the loading panel and tells it to load "1" while first_tut_level is 0, or
 * "main_menu" otherwise. first_time_after_consent does the same routing without checking consent.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class empty_scene_manager : MonoBehaviour
{
	public GameObject loading_panel;
void Awake()
	{
		// This key is seeded here, before Start runs, because Start reads it to choose the scene.
		if (!PlayerPrefs.HasKey("first_tut_level")) {
			PlayerPrefs.SetInt ("first_tut_level", 0);
		}
		set_player_prefs ();
	}

	// Use this for initialization
	void Start ()
	{
		// Any value other than 2, including an unset key that reads as 0, leaves the loading panel
		// hidden.
		if (PlayerPrefs.GetInt ("consent_taken_or_not") == 2) {
			if (PlayerPrefs.GetInt ("first_tut_level") == 0) {
				loading_panel.SetActive (true);
				loading_panel.SendMessage ("start_loading", "1");
			} else {
				loading_panel.SetActive (true);
				loading_panel.SendMessage ("start_loading", "main_menu");
			}
		}
		
	}


	
	/// <summary>
	/// Each default is written only when its key is absent, so values the player already saved are
	/// never reset.
	/// </summary>
	void set_player_prefs ()
	{
		if (!PlayerPrefs.HasKey ("sen_value")) {
			PlayerPrefs.SetFloat ("sen_value", 0.5f);
		}
		if (!PlayerPrefs.HasKey ("total_coins")) {
			PlayerPrefs.SetInt ("total_coins", 10);
		}
		if (!PlayerPrefs.HasKey ("air_strike_count")) {
			PlayerPrefs.SetInt ("air_strike_count", 3);
		}
		if (!PlayerPrefs.HasKey ("medic_pack_count")) {
			PlayerPrefs.SetInt ("medic_pack_count", 2);
		}
		if (!PlayerPrefs.HasKey ("grenade_count")) {
			PlayerPrefs.SetInt ("grenade_count", 2);
		}
		if (!PlayerPrefs.HasKey ("tut")) {
			PlayerPrefs.SetInt ("tut", 0);
		}
		if (!PlayerPrefs.HasKey ("rate_us_pressed")) {
			PlayerPrefs.SetInt ("rate_us_pressed", 0);
		}
		if (!PlayerPrefs.HasKey ("music_value")) {
			PlayerPrefs.SetFloat ("music_value", 0.5f);
		}
		if (!PlayerPrefs.HasKey ("sound_value")) {
			PlayerPrefs.SetFloat ("sound_value", 0.8f);
		}

	}


	public void first_time_after_consent()
	{
		
		if (PlayerPrefs.GetInt ("first_tut_level") == 0) {
			loading_panel.SetActive (true);
			loading_panel.SendMessage ("start_loading", "1");
		} else {
			loading_panel.SetActive (true);
			loading_panel.SendMessage ("start_loading", "main_menu");
		}
	}
	
}
