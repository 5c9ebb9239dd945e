/*
 * Drives a weapon screen that shows one entry of guns at a time, buys weapons singly or all at
 * once, opens an upgrade panel, and copies the chosen weapon's stored stats into game_data.
 * current_weapon holds the shown index and is shared by browsing, buying and set_game_data_values.
 * The previous and next buttons cycle over indices 1 to total_weapons, so slot 0 is only a
 * placeholder for them. OnEnable runs activate_weapon before set_game_data_values because the
 * latter reads the current_weapon it sets.
 */
using UnityEngine;
using UnityEngine.UI;
public class weapon_selection : MonoBehaviour {
	public static bool is_weapon_selection=false;
	public GameObject main_menu;
	int current_weapon; 
	public GameObject[] guns;
	public Text total_coins_text;
	public GameObject not_enough_coinobj;
	public GameObject loading_panel;
	private GameObject ads_obj;
	public GameObject upgrade_panel;
	public GameObject weapon_selections;
	private int total_weapons=3;
	void Awake(){
		if(GameObject.FindGameObjectWithTag("ads_obj")!=null)
		{
			ads_obj=GameObject.FindGameObjectWithTag("ads_obj");
		}
	// With four guns this is 3, the last valid index, since slot 0 is skipped.
	total_weapons=guns.Length-1;
		
	}
void OnEnable(){
	show_total_coins();
	activate_weapon();
	set_game_data_values();
}
	
	public void activate_weapon () {
		int selected_weapon=game_data.Instance.get_ist_weapon_no(); 
		// Starting at 1 leaves guns[0] untouched.
		for(int i=1;i<guns.Length;i++){
			if(i==selected_weapon){
				if(selected_weapon<guns.Length){
				  guns[selected_weapon].SetActive(true);
				}else{
				 	selected_weapon=1;
				  guns[selected_weapon].SetActive(true);
				  Debug.Log("guns number is wrongly selected");
				}
		

			}else{
				guns[i].SetActive(false);
			}
			
		}
	   current_weapon=selected_weapon;
		// A stored weapon 0 shows and browses from weapon 1.
		if(selected_weapon==0){
		 guns[1].SetActive(true);
		 current_weapon=1;
		}
	}
	
	public  void disable_all () {
		for(int i=1;i<guns.Length;i++){
			if(guns[i]!=null){
				guns[i].SetActive(false);
			}	
		}
	}
	
	public void next_weapon_btn_click(int wep_no){
		// The weapon number jumps directly to that slot, and a number past total_weapons wraps to
		// 1.
		guns[current_weapon].SetActive(false);
	    current_weapon=wep_no;
		if(current_weapon>total_weapons){
		current_weapon=1;
		}
		guns[current_weapon].SetActive(true);
		Camera.main.SendMessage("Click");
		
	}
	public void next_weapon_btn_click(){
		guns[current_weapon].SetActive(false);
	    current_weapon++;
		if(current_weapon>total_weapons){
		// With total_weapons 3, going next from 3 shows weapon 1.
		current_weapon=1;
		}
		guns[current_weapon].SetActive(true);
		Camera.main.SendMessage("Click");
		
	}
	public void prev_weapon_btn_click(){
		guns[current_weapon].SetActive(false);
	    current_weapon--;
		
		// Going back from weapon 1 wraps to the last weapon.
		if(current_weapon<=0){
		 current_weapon=total_weapons;
		}
		guns[current_weapon].SetActive(true);
		Camera.main.SendMessage("Click");
		
		
	}
	
	public  void show_total_coins () {
		// Refreshes every show_values label in the scene. inventory reaches the coin labels this
		// way through SendMessage.
		show_values[] value_labels = Object.FindObjectsOfType(typeof(show_values)) as show_values[];

		foreach (show_values t in value_labels)

		{
			t.show ();
		}
	}
	public void buy_weapon(Text coins_req){
	      int total_coins=PlayerPrefs.GetInt("total_coins",0);
		// The cost comes from the price label the button passes in.
		int coins_required=int.Parse(coins_req.text); 
		if(total_coins>=coins_required){
			// The unlock flag is stored per index. The bought gun then becomes the stored
			// selection and is redrawn.
			PlayerPrefs.SetInt("weapons_unlocked_"+current_weapon.ToString(),1);
			game_data.Instance.set_ist_weapon_no(current_weapon);
			disable_all();
			activate_weapon();
			total_coins-=coins_required;
			PlayerPrefs.SetInt("total_coins",total_coins);
			show_total_coins();
		}else	{
			if(not_enough_coinobj!=null){
				gameObject.SetActive(false);
				not_enough_coinobj.SetActive(true);
				// Hides this screen and hands it to the not-enough-coins panel as its previous
				// panel.
				not_enough_coinobj.SendMessage("set_prev_panel",gameObject);
			}
		}
		Camera.main.SendMessage("Click");
		
	}
	
	public void set_game_data_values(){
		game_data.Instance.set_ist_weapon_no(current_weapon);
		// These keys follow inventory's "weapon_N_stat" pattern. GetInt gives 0 when a key is
		// absent.
		game_data.Instance.ist_clip_size=PlayerPrefs.GetInt("weapon_"+current_weapon.ToString()+"_clipsize");
		game_data.Instance.ist_damage=PlayerPrefs.GetInt("weapon_"+current_weapon.ToString()+"_damage");
		game_data.Instance.ist_stability=PlayerPrefs.GetInt("weapon_"+current_weapon.ToString()+"_stability");
		game_data.Instance.zoom=PlayerPrefs.GetInt("weapon_"+current_weapon.ToString()+"_zoom");
	}
	public void next_pressed(){
		set_game_data_values();
		//   Load 
		gameObject.SetActive(false);
		loading_panel.SetActive(true);
		loading_panel.SendMessage("start_loading","1");
		
		Camera.main.SendMessage("Click");
	}
	
	public void back_pressed(){
			
			//   back to the main menu
		         gameObject.SetActive(false);
		         main_menu.SetActive(true);
		 if(GameObject.FindGameObjectWithTag("custom_banner")!=null){
				 GameObject.FindGameObjectWithTag("custom_banner").SendMessage("screen_change",SendMessageOptions.DontRequireReceiver);
		        }
		      Camera.main.SendMessage("Click");
		
	}
	
	public void rate_us_pressed(){
			Camera.main.SendMessage("Click");
	}
	
	
	public void  unlock_All(){
	
     if(ads_obj!=null)
		{
		  // The ads object receives this object as its callback target before the purchase is
		  // requested.
		  ads_obj.SendMessage("get_callback_gameobject",gameObject);  
		  ads_obj.SendMessage("buy_unlock_all_characters");
		}		
		
	}
	
	public void purchased_complete_unlock_characters()
	{
		
		// The bound is inclusive and starts at 0, so slot 0 and the last weapon are both flagged.
		for(int i=0;i<=total_weapons;i++)
		{
		   PlayerPrefs.SetInt("weapons_unlocked_"+i.ToString(),1);
		}
		disable_all();
		activate_weapon();
		game_data.Instance.set_ist_weapon_no(current_weapon);
		PlayerPrefs.SetInt("Buy_All_Characters",1);
	}
	
	
	
	public  void  upgrade_weapon(int weapon_num){
		
		if(GameObject.FindGameObjectWithTag("custom_banner")!=null){
				 GameObject.FindGameObjectWithTag("custom_banner").SendMessage("screen_change",SendMessageOptions.DontRequireReceiver);
		        }
		GameManager.weapon_upgrade_no=weapon_num;
		upgrade_panel.SetActive(true);
		
		Camera.main.SendMessage("Click");
		
	}
	
	
	
}
