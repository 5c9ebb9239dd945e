/*
 * Plays one-shot sound effects through audio_source, one method per clip. Click and
 * play_click_sound play the same clip. PlayOneShot lets sounds overlap instead of cutting each
 * other off.
 */
using UnityEngine;

public class interactive_sound_player : MonoBehaviour
{
    /// <summary>
    /// Every method needs this set. Each scene assigns only the clips it uses and leaves the others
    /// null.
    /// </summary>
    public AudioSource audio_source;
    public AudioClip keyboard_clip;
    public AudioClip mission_accomplished_clip;
    public AudioClip mission_fail_clip;
    public AudioClip kill_them_all_clip;
    public AudioClip barrel_shot_clip;
    public AudioClip player_hit_clip;
    public AudioClip click_clip;

    public void keyboard_sound_play()
    {
        audio_source.PlayOneShot(keyboard_clip);
    }

    public void play_mission_accomplished()
    {
        audio_source.PlayOneShot(mission_accomplished_clip);
    }

    public void play_generic_mission_fail()
    {
        audio_source.PlayOneShot(mission_fail_clip);
    }

    public void play_kill_them_all()
    {
        audio_source.PlayOneShot(kill_them_all_clip);
    }

    public void barrel_shot_sound()
    {
        audio_source.PlayOneShot(barrel_shot_clip);
    }

    public void player_hit()
    {
        audio_source.PlayOneShot(player_hit_clip);
    }

    public void Click()
    {
        audio_source.PlayOneShot(click_clip);
    }

    public void play_click_sound()
    {
        audio_source.PlayOneShot(click_clip);
    }
}
