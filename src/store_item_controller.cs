/*
 * Keeps the level HUD's item counts in step with PlayerPrefs: Start finds the InGameGUI, and each
 * air strike or medic pack used takes one from its pref and pushes the new counts, with
 * main_menu.shield_value, to the HUD. A medic kit also calls health_changes(0).
 */
using UnityEngine;

public class store_item_controller : MonoBehaviour {

	private InGameGUI in_game_gui;

	void Start(){
		in_game_gui=FindObjectOfType<InGameGUI>();
		calculate_variable_values();
	}

	public void calculate_variable_values(){
		in_game_gui.set_items_gui_values(PlayerPrefs.GetInt("air_strikes"),PlayerPrefs.GetInt("medic_packs"),main_menu.shield_value);
	}

	public void bombard_enemies(){
		use_item("air_strikes");
	}

	public void use_medic_kit(){
		use_item("medic_packs");
		in_game_gui.health_changes(0);
	}

	private void use_item(string item){
		PlayerPrefs.SetInt(item,PlayerPrefs.GetInt(item)-1);
		calculate_variable_values();
	}
}
