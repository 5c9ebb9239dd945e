/*
 * Shared game state: one static Instance holding upgrade values. The selected weapon number is
 * kept in PlayerPrefs and reads as 1 when none is stored.
 */
using UnityEngine;

public class game_data
{
    public static game_data Instance = new game_data();
    public static bool is_game_end;
    public int ist_clip_size;
    public int ist_damage;
    public int ist_stability;
    public int zoom;

    public int get_ist_weapon_no()
    {
        return PlayerPrefs.GetInt("ist_weapon_no", 1);
    }

    public void set_ist_weapon_no(int weapon_no)
    {
        PlayerPrefs.SetInt("ist_weapon_no", weapon_no);
    }
}
