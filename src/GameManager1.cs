using UnityEngine;

public class GameManager1 : MonoBehaviour
{
    public static bool make_weapon_selection;
    public GameObject main_panel;
    public GameObject weapon_selection_panel;

    void Start()
    {
        // Set by InGameGUI.next_button_pressed, so the next level is chosen with a weapon in hand.
        if (make_weapon_selection)
        {
            main_panel.SetActive(false);
            weapon_selection_panel.SetActive(true);
            make_weapon_selection = false;
        }
    }
}
