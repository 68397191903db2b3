// What the two scenes offer a player, each driven through play/'s scenes and the engine stand-in as the program runs:
// typed lines in, printed frames and PlayerPrefs out. One class, so the tests run serially.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class scenes {

	// From the main menu through mission 1, its first level and the store's play into level "1": frame 4 is the level's first.
	private static readonly string[] into_level = { "click play_btn", "click mission_selection_btn0", "click level_btn", "click play_btn" };

	public scenes(){
		// xUnit builds the class anew for each test, so each test starts with no saved prefs;
		// timeScale is reset because statics outlive a test and set_count_ingame, for one, leaves
		// it at 0.
		File.Delete("PlayerPrefs.txt");
		PlayerPrefs.load();
		Time.timeScale = 1;
	}

	// Each frame's printed lines, its header "N SCENE" first.
	private static string[][] run(params string[] lines){
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		// The final newline lets run("") read one empty line and play one frame; without it the
		// reader gives null at once. frames[i] holds frame i + 1 by its header.
		play.run(new StringReader(string.Join("\n", lines) + "\n"));
		return output.ToString().Split("frame ").Skip(1).Select(frame => frame.Split('\n', StringSplitOptions.RemoveEmptyEntries)).ToArray();
	}

	private static IEnumerable<string> after(string[] frame, string line){
		return frame.SkipWhile(printed => printed != line).Skip(1);
	}

	private static IEnumerable<string> starting(string[] frame, string word){
		return frame.Where(line => line.StartsWith(word));
	}

	[Fact]
	public void first_start_shows_the_main_menu_and_sets_the_prefs(){
		string[] frame = run("")[0];
		Assert.Equal(new[] { "texture header", "texture footer", "button play_btn", "button settings_btn", "button rate_us_btn", "button more_games_btn", "button close_btn", "button generic_more_games_btn" }, frame.Skip(2));
		Assert.Equal(1, PlayerPrefs.GetInt("levels_unlocked"));
		for (int i = 0; i < 5; i++) Assert.Equal("0", PlayerPrefs.GetString("shield_" + i));
	}

	[Fact]
	public void settings_mute_and_hold_after_a_restart(){
		Assert.Contains("button play_btn", run("click settings_btn", "click sound_btn", "click music_btn", "key Escape").Last());
		Assert.Equal("yes", PlayerPrefs.GetString("Sound"));
		Assert.Equal("yes", PlayerPrefs.GetString("Music"));
		Assert.True(GameManager1.isSoundMute && GameManager1.isMusicMute);

		string[][] frames = run("click settings_btn", "click sound_btn", "click back_btn", "");
		Assert.Contains("mute music_clip true", frames[0]);
		Assert.Equal("no", PlayerPrefs.GetString("Sound"));
		Assert.False(GameManager1.isSoundMute);
		Assert.Contains("button play_btn", frames[3]);
	}

	[Fact]
	public void links_open_and_close_quits(){
		string[][] frames = run("click rate_us_btn", "click more_games_btn", "click generic_more_games_btn", "click close_btn", "");
		Assert.Contains("open " + links.rate_us_link, frames[0]);
		Assert.Contains("open " + links.more_games_link, frames[1]);
		Assert.Contains("open " + links.more_games_link, frames[2]);
		Assert.Contains("quit", frames[3]);
		Assert.Equal(4, frames.Length);
	}

	[Fact]
	public void missions_open_with_an_ad_lock_and_lead_back(){
		string[][] frames = run("click play_btn", "click missionb_selection_locked_btn", "click mission_selection_btn0", "click back_btn", "", "click mission_selection_btn0", "key Escape", "click play_btn", "key Escape");
		Assert.Equal(new[] { "sound click_clip" }, frames[1].Where(line => !line.StartsWith("button ") && !line.StartsWith("texture ")).Skip(1));
		Assert.Contains("ad shown", frames[2]);
		Assert.Contains("texture level_selection_bg", frames[2]);
		Assert.Contains("texture mission_selection_bg", frames[4]);
		Assert.Contains("button settings_btn", frames[6]);
		Assert.Contains("button settings_btn", frames[8]);
	}

	[Fact]
	public void a_mission_opens_past_ten_levels_each_and_the_third_stays_locked(){
		PlayerPrefs.SetInt("levels_unlocked", 10);
		Assert.Equal(new[] { "button mission_selection_btn0", "button missionb_selection_locked_btn", "button missionb_selection_locked_btn" }, starting(run("click play_btn", "")[1], "button ").Take(3));
		PlayerPrefs.SetInt("levels_unlocked", 21);
		Assert.Equal(new[] { "button mission_selection_btn0", "button mission_selection_btn1", "button missionb_selection_locked_btn" }, starting(run("click play_btn", "")[1], "button ").Take(3));
	}

	[Fact]
	public void the_open_levels_of_a_mission_and_the_chosen_one_opens_the_store(){
		PlayerPrefs.SetInt("levels_unlocked", 13);
		string[][] frames = run("click play_btn", "click mission_selection_btn1", "click level_btn 3", "");
		Assert.Equal(new[] { 3, 7 }, new[] { "button level_btn", "button level_locked_btn" }.Select(button => frames[2].Count(line => line == button)));
		Assert.Equal(new[] { "label 1", "label 2", "label 3" }, starting(frames[2], "label "));
		Assert.Equal(13, GameManager.level_no);
		Assert.Contains("texture store_bg", frames[3]);
	}

	[Fact]
	public void the_stores_play_loads_the_chosen_level(){
		PlayerPrefs.SetInt("levels_unlocked", 3);
		string[][] frames = run("click play_btn", "click mission_selection_btn0", "click level_btn 2", "click play_btn", "");
		Assert.Contains("load 1", frames[3]);
		Assert.Contains("label Loading...", frames[3]);
		Assert.EndsWith(" 1", frames[4][0]);
		Assert.Equal(2, GameManager.level_no);
	}

	[Fact]
	public void buying_takes_the_price_and_without_enough_coins_changes_nothing(){
		PlayerPrefs.SetInt("total_coins", 50);
		string[] frame = run("click play_btn", "click mission_selection_btn0", "click level_btn", "click buy_medic_pack_btn", "click buy_air_strike_btn", "").Last();
		Assert.Equal(new[] { "label Coins: 30", "label Medic packs: 1", "label Air strikes: 0" }, starting(frame, "label "));
		Assert.Equal(30, PlayerPrefs.GetInt("total_coins"));
		Assert.Equal(1, PlayerPrefs.GetInt("medic_packs"));
		Assert.False(PlayerPrefs.HasKey("air_strikes"));
	}

	[Fact]
	public void the_store_resumes_a_level_with_the_new_count_and_restarts_an_ended_one(){
		PlayerPrefs.SetInt("total_coins", 40);
		string[][] frames = run([.. into_level, "click air_strike_btn", "click buy_air_strike_btn", "click play_btn", "send game_is_ended false", "", "click buy_btn", "click play_btn"]);
		Assert.Equal("label 1", after(frames[6], "button air_strike_btn").First());
		Assert.Contains("load 1", frames[10]);
	}

	[Fact]
	public void the_hud_shows_health_kills_and_the_items_counts(){
		PlayerPrefs.SetInt("air_strikes", 2);
		PlayerPrefs.SetInt("medic_packs", 3);
		string[] frame = run([.. into_level, "set GameManager.soldier_killed 7"])[4];
		Assert.Equal(new[] { "button pause_btn", "button air_strike_btn", "button medic_pack_btn", "button generic_more_games_btn" }, starting(frame, "button "));
		Assert.Equal(new[] { "label 100", "label 7", "label 2", "label 3" }, starting(frame, "label "));
	}

	[Fact]
	public void health_over_100_is_the_shield_and_health_stops_at_0(){
		string[][] frames = run([.. into_level, "send health_changes -20", "send health_changes 130"]);
		Assert.Equal(new[] { "texture shield_texture", "label 20" }, after(frames[4], "button air_strike_btn").Skip(1).Take(2));
		Assert.Equal("label 0", starting(frames[5], "label ").First());
		Assert.DoesNotContain("texture shield_texture", frames[5]);
	}

	[Fact]
	public void an_air_strike_is_spent_and_with_none_the_store_opens(){
		PlayerPrefs.SetInt("air_strikes", 1);
		PlayerPrefs.SetInt("medic_packs", 2);
		string[][] frames = run([.. into_level, "click air_strike_btn", "click air_strike_btn", ""]);
		Assert.Contains("sound air_strike_clip", frames[4]);
		Assert.Equal(0, PlayerPrefs.GetInt("air_strikes"));
		Assert.DoesNotContain("sound air_strike_clip", frames[5]);
		Assert.Equal(new[] { "label Coins: 0", "label Medic packs: 2", "label Air strikes: 0" }, starting(frames[6], "label "));
	}

	[Fact]
	public void a_medic_pack_brings_health_back_and_with_none_the_store_opens(){
		PlayerPrefs.SetInt("medic_packs", 1);
		string[][] frames = run([.. into_level, "send health_changes 60", "click medic_pack_btn", "click medic_pack_btn", ""]);
		Assert.Equal("label 40", starting(frames[4], "label ").First());
		Assert.Equal("label 100", starting(frames[6], "label ").First());
		Assert.Equal(0, PlayerPrefs.GetInt("medic_packs"));
		Assert.Contains("texture store_bg", frames[7]);
	}

	[Fact]
	public void pause_stops_time_and_resume_restart_and_home_leave_it(){
		string[][] frames = run([.. into_level, "click pause_btn", "click resume_btn", "click pause_btn", "click restart_btn", "click pause_btn", "click home_btn", ""]);
		Assert.Equal(new[] { "gui_buttons active false", "adv_obj active true", "ad shown" }, after(frames[4], "button pause_btn").Take(3));
		Assert.Equal(new[] { "gui_buttons active true", "adv_obj active false" }, after(frames[5], "button resume_btn").Take(2));
		Assert.Contains("load 1", frames[7]);
		Assert.Contains("load main_menu", frames[9]);
		Assert.EndsWith(" main_menu", frames[10][0]);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void a_won_game_adds_the_coins_unlocks_the_next_level_and_keeps_the_fewer_rockets(){
		PlayerPrefs.SetInt("saved_missiles", 3);
		string[][] frames = run([.. into_level, "set GameManager.soldier_killed 0", "set GameManager.humvee_destroyed 2", "set GameManager.heli_destroyed 3", "send game_is_ended true"]);
		Assert.Equal(new[] { "sound mission_accomplish_clip", "gui_buttons active false", "adv_obj active true", "ad shown", "button pause_btn" }, frames[7].Skip(1).Take(5));
		Assert.Equal(40, PlayerPrefs.GetInt("total_coins"));
		Assert.Equal(2, PlayerPrefs.GetInt("levels_unlocked"));
		Assert.Equal(0, PlayerPrefs.GetInt("saved_missiles"));
	}

	[Fact]
	public void soldiers_earn_3_to_5_coins_and_a_replayed_or_lost_level_unlocks_nothing(){
		PlayerPrefs.SetInt("levels_unlocked", 3);
		run([.. into_level, "set GameManager.soldier_killed 10", "set GameManager.humvee_destroyed 0", "set GameManager.heli_destroyed 0", "send game_is_ended true"]);
		int coins = PlayerPrefs.GetInt("total_coins");
		Assert.InRange(coins, 30, 50);
		Assert.Equal(3, PlayerPrefs.GetInt("levels_unlocked"));
		run("click play_btn", "click mission_selection_btn0", "click level_btn 3", "click play_btn", "send game_is_ended false");
		Assert.Equal(coins, PlayerPrefs.GetInt("total_coins"));
		Assert.Equal(3, PlayerPrefs.GetInt("levels_unlocked"));
	}

	[Fact]
	public void the_rate_us_pop_up_comes_every_second_end_until_rated(){
		string[][] frames = run([.. into_level, "set InGameGUI.rate_us_iterator 2", "send game_is_ended true", "click next_btn", "send game_is_ended true", "", "key Escape"]);
		Assert.DoesNotContain("texture rate_us_bg", frames[6]);
		Assert.Equal(new[] { "texture rate_us_bg", "button rate_us_btn", "button close_btn" }, frames[8].Skip(1));
		Assert.Contains("texture game_won_bg", frames[9]);

		frames = run([.. into_level, "set InGameGUI.rate_us_iterator 1", "send game_is_ended true", "click rate_us_btn", ""]);
		Assert.Contains("open " + links.rate_us_link, frames[6]);
		Assert.Contains("texture game_won_bg", frames[7]);
		Assert.Contains("texture game_won_bg", run([.. into_level, "set InGameGUI.rate_us_iterator 1", "send game_is_ended true", ""])[6]);
	}

	[Fact]
	public void the_won_screen_shows_the_coins_rates_and_plays_the_next_level(){
		string[][] frames = run([.. into_level, "set InGameGUI.rate_us_iterator 2", "set GameManager.soldier_killed 0", "set GameManager.humvee_destroyed 1", "set GameManager.heli_destroyed 0", "send game_is_ended true", "click rate_us_btn", "click next_btn", ""]);
		Assert.Equal(new[] { "texture game_won_bg", "label 5", "button home_btn", "button rate_us_btn", "open " + links.rate_us_link }, frames[9].Skip(1).Take(5));
		Assert.Contains("load 1", frames[10]);
		Assert.Equal(2, GameManager.level_no);
		Assert.EndsWith(" 1", frames[11][0]);
	}

	[Fact]
	public void the_lost_screen_buys_and_goes_home(){
		string[][] frames = run([.. into_level, "send game_is_ended false", "click buy_btn", ""]);
		Assert.Equal(new[] { "texture game_lost_bg", "button buy_btn", "button home_btn", "button restart_btn" }, frames[5].Skip(1).Take(4));
		Assert.Contains("texture store_bg", frames[6]);
		Assert.Contains("load main_menu", run([.. into_level, "send game_is_ended false", "click home_btn"])[5]);
	}

	[Fact]
	public void clicks_sound_until_muted_and_the_music_follows_its_setting(){
		string[][] frames = run("click settings_btn", "click sound_btn", "click back_btn", "click settings_btn", "click music_btn", "", "click music_btn", "");
		Assert.Equal(new[] { "play music_clip" }, frames[0].Where(line => line.StartsWith("play") || line.StartsWith("mute")));
		Assert.Contains("sound click_clip", frames[0]);
		Assert.Contains("sound click_clip", frames[1]);
		Assert.DoesNotContain("sound click_clip", frames[2]);
		Assert.Contains("mute music_clip true", frames[5]);
		Assert.Contains("mute music_clip false", frames[7]);
	}
}
