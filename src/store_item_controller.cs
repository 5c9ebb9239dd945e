/*
 * Spends stored items and refreshes the in-game GUI counts from PlayerPrefs after each spend.
 * bombard_enemies kills every enemy_soldier, and use_medic_kit hands a med kit to the player's
 * damage controller. consume_grenade places an exploding copy of explosive_prefab in front of the
 * player. Start pushes the counts once, when the scene begins.
 */
using UnityEngine;

public class store_item_controller : MonoBehaviour
{
    public GameObject explosive_prefab;
    public float grenade_distance = 10;

    void Start()
    {
        calculate_variable_values();
    }

    public void calculate_variable_values()
    {
        // No shield count is stored, so the shield value is always 0.
        GameObject.FindGameObjectWithTag("ingamegui").GetComponent<InGameGUI>().set_items_gui_values(
            PlayerPrefs.GetInt("air_strike_count"),
            PlayerPrefs.GetInt("medic_pack_count"),
            0,
            PlayerPrefs.GetInt("saved_missiles"),
            PlayerPrefs.GetInt("grenade_count"));
    }

    public void bombard_enemies()
    {
        PlayerPrefs.SetInt("air_strike_count", PlayerPrefs.GetInt("air_strike_count") - 1);
        // SendMessage calls die_with_barrel_explosion on each soldier, and enemy_soldier ignores a
        // second death.
        foreach (GameObject soldier in GameObject.FindGameObjectsWithTag("enemy_soldier"))
        {
            soldier.SendMessage("die_with_barrel_explosion");
        }
        calculate_variable_values();
    }

    public void use_medic_kit()
    {
        PlayerPrefs.SetInt("medic_pack_count", PlayerPrefs.GetInt("medic_pack_count") - 1);
        GameObject.FindGameObjectWithTag("Player").GetComponent<player_damage_controller>().use_medic_kit();
        calculate_variable_values();
    }

    public void consume_grenade()
    {
        PlayerPrefs.SetInt("grenade_count", PlayerPrefs.GetInt("grenade_count") - 1);
        Transform player = GameObject.FindGameObjectWithTag("Player").transform;
        // For example, a grenade_distance of 10 places it ten units along the player's forward
        // axis.
        GameObject explosive = Instantiate(explosive_prefab, player.position + player.forward * grenade_distance, Quaternion.identity);
        explosive.GetComponent<on_barrel_explode>().explode_barrel();
        calculate_variable_values();
    }
}
