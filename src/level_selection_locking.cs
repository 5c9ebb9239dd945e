/*
 * On enable, reads the saved unlock count and the chosen mission, works out how many of that
 * mission's level slots are open, and shows each slot's unlocked or locked object.
 */
using UnityEngine;

public class level_selection_locking : MonoBehaviour {

	int mission_selected;

	public GameObject[] unlocked_levels;
	public GameObject[] locked_levels;

	private int levels_unlocked = 1;

	private void OnEnable()
	{
		levels_unlocked = PlayerPrefs.GetInt ("levels_unlocked");
		mission_selected = main_menu_1.mission_no;

		int open_levels;
		// With, say, 10 levels per mission and 23 unlocked, mission 2 opens 3 slots; earlier
		// missions open all, later none.
		if (levels_unlocked / mission_sel_locking.levels_in_mission == mission_selected ) 
		{
			open_levels = levels_unlocked % mission_sel_locking.levels_in_mission;


		} else if (levels_unlocked / mission_sel_locking.levels_in_mission < mission_selected) 
		{
			open_levels = 0;
		} else 
		{
			open_levels = levels_unlocked;
		}

		// Slots start at index 1, so both arrays need more than levels_in_mission entries.
		for (int i = 1; i <= mission_sel_locking.levels_in_mission; i++) {
			if (i <= open_levels) {
				unlocked_levels [i].SetActive (true);

				// Only the slot matching the exact unlock count gets the unlock animation.
				if (mission_selected * mission_sel_locking.levels_in_mission + i == levels_unlocked) {
					unlocked_levels [i].GetComponent<Animator> ().SetBool ("unlocked", true);
				}

			} else 
			{
				unlocked_levels [i].SetActive (false);

			}

			if (i > open_levels) 
			{
				locked_levels [i].SetActive (true);

			} else {
				locked_levels [i].SetActive (false);

			}

		}


		Camera.main.SendMessage ("Click");



	}



}
