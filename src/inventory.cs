/*
 * Keeps one upgradable stat level of one weapon in PlayerPrefs. It shows that level as a fill bar
 * with the next price, and on purchase it spends total_coins and raises the level. Awake builds
 * the key and seeds it, OnEnable draws the bar, and upgrade_pressed relies on the price and next
 * level that fill_bar left behind.
 */
using UnityEngine;
using UnityEngine.UI;
public class inventory : MonoBehaviour {
	public string inventory_name;
	public Text upgrade_price_text;
	public GameObject upgrade_btn;
	public GameObject not_enough_coinobj;
	public Image bar_image;
	public int [] upgrade_prices;
	public int weapon_number=1;
	public int initial_value=1;
	public int final_value=3;
	private string weapon_name;
	private int next_invent_no;
	
	// Use this for initialization
	void Awake () {
		// With weapon_number 2 and inventory_name "damage" the key is "weapon_2_damage". Awake
		// runs before OnEnable, so the key exists before fill_bar reads it.
		weapon_name="weapon_"+weapon_number+"_"+inventory_name;
		set_player_prefs();
	}
	void Start () {
	
	}
	void OnEnable (){
		fill_bar();
	}
	
	public void set_player_prefs () {
		if(!PlayerPrefs.HasKey(weapon_name)){
			PlayerPrefs.SetInt(weapon_name,initial_value);
		}
	
	}
	
	public void fill_bar(){
		int value=PlayerPrefs.GetInt(weapon_name);
		// Each level fills a fifth of the bar, so level 3 shows 0.6.
		bar_image.fillAmount=value*0.2f;
		
		if(value<final_value){
			value++;
			// The label shows the next level's price, so upgrade_prices needs indices up to
			// final_value. At level 1 it shows upgrade_prices[2].
			upgrade_price_text.text=upgrade_prices[value].ToString();
		}else{
			upgrade_btn.SetActive(false);
			upgrade_price_text.text="UPGRADED";
		}
		next_invent_no=value;
		
	}
	
	public void upgrade_pressed(){
		int total_coins=PlayerPrefs.GetInt("total_coins",0);
		// The price is read back from the label that fill_bar wrote.
		int upgrade_price=int.Parse(upgrade_price_text.text);
		
		if(total_coins>=upgrade_price){
			PlayerPrefs.SetInt(weapon_name,next_invent_no);
			fill_bar();
			total_coins-=upgrade_price;
			PlayerPrefs.SetInt("total_coins",total_coins);
			GameObject main_menu=transform.root.gameObject;
			GameObject weapon_selection=main_menu.transform.Find("Weapon_Selection").gameObject;
			weapon_selection.SendMessage("show_total_coins");
		}else{
			if(not_enough_coinobj!=null){
				not_enough_coinobj.SetActive(true);
				GameObject open_panel=GameObject.Find("weapon_upgrade");
				if(open_panel.activeInHierarchy){
				GameObject.FindGameObjectWithTag("nec").SendMessage("set_prev_panel",open_panel);
				open_panel.SetActive(false);
				}
				
			}
		
		}
		
		
	}
}
