/*
 * Writes an integer PlayerPrefs value, total_coins by default, into value_text; an unset key shows
 * 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class show_values : MonoBehaviour
{
    public string pref_key = "total_coins";
    public Text value_text;

    public void show()
    {
        value_text.text = PlayerPrefs.GetInt(pref_key).ToString();
    }
}
