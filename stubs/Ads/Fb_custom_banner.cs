// Stand-in for the ad and purchase service: only what the game calls. Purchases answer unpaid.
using UnityEngine;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("tests")]

public class Fb_custom_banner : MonoBehaviour
{
    public bool is_loaded_fb_custom_banner;
    public bool banner_shown;
    public int ads_asked;
    private GameObject callback_obj;
    private bool paid;

    // No store is here to take money, so only a test can stand in for a paid purchase.
    internal void mark_paid()
    {
        paid = true;
    }

    public void show_fb_custom_banner()
    {
        banner_shown = true;
        is_loaded_fb_custom_banner = true;
    }

    public void dispose_custom_banner()
    {
        banner_shown = false;
    }

    public void start_ad()
    {
        ads_asked++;
        Debug.Log("ad asked for: start_ad");
    }

    public void start_ad_dev()
    {
        ads_asked++;
        Debug.Log("ad asked for: start_ad_dev");
    }

    public void show_CB_ins_starter()
    {
        ads_asked++;
        Debug.Log("ad asked for: show_CB_ins_starter");
    }

    public void get_callback_gameobject(GameObject obj)
    {
        callback_obj = obj;
    }

    public void buy_remove_ads()
    {
        if (!paid)
        {
            Debug.Log("purchase remove_ads not paid");
            return;
        }
        PlayerPrefs.SetInt("remove_ads", 1);
    }

    public void buy_unlock_all_characters()
    {
        if (!paid)
        {
            Debug.Log("purchase unlock_all_characters not paid");
            return;
        }
        callback_obj.SendMessage("purchased_complete_unlock_characters");
    }
}
