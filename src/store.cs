/*
 * Draws the store only while is_store_selected is set, scaled from a 1280 by 800 layout to the
 * screen. Buying spends total_coins from PlayerPrefs and writes the item's new count back; the
 * counts shown come from the prefs at Start or from set_count_ingame during a level. Play closes
 * the store and either resumes the level, setting the time scale back to 1 and sending
 * refresh_values, or sends start_play on the same object.
 */
using UnityEngine;

public class store : MonoBehaviour {

	[Header ("Store")]
	public Texture2D store_bg;
	public Rect store_bgR=new Rect(0,0,1280,800);
	public GUIStyle count_label;
	public Rect coins_labelR;
	public Rect medic_packs_labelR;
	public Rect air_strikes_labelR;
	public GUIStyle buy_medic_pack_btn;
	public Rect buy_medic_pack_btnR;
	public GUIStyle buy_air_strike_btn;
	public Rect buy_air_strike_btnR;
	public GUIStyle play_btn;
	public Rect play_btnR;

	[HideInInspector]
	public bool is_store_selected;

	private int medic_pack_price=20;
	private int air_strike_price=40;
	private int medic_packs;
	private int air_strikes;
	private bool is_game_play;

	private float native_width=1280;
	private float native_height=800;

	void Start(){
		medic_packs=PlayerPrefs.GetInt("medic_packs");
		air_strikes=PlayerPrefs.GetInt("air_strikes");
	}

	void OnGUI(){
		if(!is_store_selected)
		{
			return;
		}
		// On a 1280 by 800 screen both ratios are 1; on 1920 by 1200 they are 1.5.
		var rx = Screen.width / native_width;
		var ry = Screen.height / native_height;
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity,new Vector3(rx,ry, 1));

		GUI.DrawTexture(store_bgR,store_bg);
		GUI.Label(coins_labelR,"Coins: "+PlayerPrefs.GetInt("total_coins"),count_label);
		GUI.Label(medic_packs_labelR,"Medic packs: "+medic_packs,count_label);
		GUI.Label(air_strikes_labelR,"Air strikes: "+air_strikes,count_label);

		if(GUI.Button(buy_medic_pack_btnR,string.Empty,buy_medic_pack_btn))
		{
			Camera.main.SendMessage("Click");
			medic_packs=buy("medic_packs",medic_packs,medic_pack_price);
		}
		if(GUI.Button(buy_air_strike_btnR,string.Empty,buy_air_strike_btn))
		{
			Camera.main.SendMessage("Click");
			air_strikes=buy("air_strikes",air_strikes,air_strike_price);
		}
		if(GUI.Button(play_btnR,string.Empty,play_btn))
		{
			Camera.main.SendMessage("Click");
			is_store_selected=false;
			// is_game_play is set only by set_count_ingame and cleared only by
			// make_game_play_false, so it chooses between resuming and starting.
			if(is_game_play)
			{
				Time.timeScale=1;
				gameObject.SendMessage("refresh_values");
			}
			else
			{
				gameObject.SendMessage("start_play");
			}
		}
	}

	// Takes the price from the coins and adds one to the item's count; without enough coins nothing changes.
	private int buy(string item,int count,int price){
		int coins=PlayerPrefs.GetInt("total_coins");
		if(coins < price)
		{
			return count;
		}
		// With 50 coins and a price of 20, the coins become 30 and the count goes from 0 to 1; 30
		// coins then cannot buy an air strike at 40.
		PlayerPrefs.SetInt("total_coins",coins-price);
		PlayerPrefs.SetInt(item,count+1);
		return count+1;
	}

	// The level's HUD opens the store during play: the game waits until play is pressed.
	public void set_count_ingame(int medic_pack_count,int air_strike_count){
		medic_packs=medic_pack_count;
		air_strikes=air_strike_count;
		is_game_play=true;
		Time.timeScale=0;
	}

	public void make_game_play_false(){
		is_game_play=false;
	}
}
