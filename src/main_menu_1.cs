/*
 * Shared static main menu values: ignore_country and mission_no.
 */
using UnityEngine;

public class main_menu_1 : MonoBehaviour
{
    public static bool ignore_country;
    public static int mission_no;
}
