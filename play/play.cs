// play/ does Unity's part: it sets up the scenes "main_menu" (index 0) and "1" (index 1) in code, as the
// scripts look their objects up, and runs the player loop on standard input, a typed line a frame.
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Turns each input line into one player_loop.frame, after loading the saved prefs, registering the
/// two scene names with build as their builder and loading the main menu. click and key are stored
/// before the frame so that its Update and OnGUI see them, while send and set run in the frame's
/// event step, after Start and before Update. send goes to scripts_obj, which build makes anew for
/// each scene to hold the store and that scene's script. Reading stops at the end of input or once
/// Application.quitting is set.
/// </summary>
public static class play {

	private static GameObject scripts_obj;

	public static void Main(){
		run(Console.In);
	}

	public static void run(TextReader input){
		PlayerPrefs.load();
		Application.quitting = false;
		player_loop.scenes = new[] { "main_menu", "1" };
		player_loop.build_scene = build;
		player_loop.load("main_menu");
		string line;
		while (!Application.quitting && (line = input.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			// An empty line gives an empty verb and still runs one frame with no event.
			string verb = words.Length > 0 ? words[0] : "";
			if (verb == "click")
			{
				GUI.click = words[1];
				// click_number picks which drawing of that style answers within the frame: 3 makes
				// the third level_btn drawn return true, and without a number the first does.
				GUI.click_number = words.Length > 2 ? int.Parse(words[2]) : 1;
			}
			if (verb == "key")
			{
				Input.key_up = Enum.Parse<KeyCode>(words[1]);
			}
			player_loop.frame(() => {
				if (verb == "send") scripts_obj.SendMessage(words[1], words.Length > 2 ? argument(words[2]) : null);
				if (verb == "set") set(words[1], words[2]);
			});
		}
	}

	private static object argument(string word){
		int number;
		// A number goes as an int and anything else must parse as a bool, so send game_is_ended
		// true passes true and send health_changes -20 passes -20.
		return int.TryParse(word, out number) ? number : bool.Parse(word);
	}

	// Sets a public static field of a game class, as the level's enemy scripts would.
	private static void set(string class_field, string value){
		string[] names = class_field.Split('.');
		var field = typeof(main_menu).Assembly.GetType(names[0]).GetField(names[1]);
		field.SetValue(null, Convert.ChangeType(value, field.FieldType));
	}

	private static void build(string scene){
		GUISkin skin = new GUISkin { customStyles = new GUIStyle[20] };
		for (int i = 0; i < 20; i++) skin.customStyles[i] = new GUIStyle { name = "custom_style_" + i };
		GameObject camera = new GameObject("Main Camera", "MainCamera");
		camera.AddComponent<Camera>();
		camera.AddComponent<GameManager1>();
		new GameObject("ads_obj", "ads_obj").AddComponent<ads>();
		scripts_obj = new GameObject(scene);
		scripts_obj.AddComponent<store>();
		if (scene == "main_menu")
		{
			main_menu menu = scripts_obj.AddComponent<main_menu>();
			menu.skin = skin;
			menu.mission_selection_btn = new GUIStyle[3];
			for (int i = 0; i < 3; i++) menu.mission_selection_btn[i] = new GUIStyle { name = "mission_selection_btn" + i };
			menu.mission_selection_btnR = new Rect[3];
			menu.level_btnR = new Rect[11];
			return;
		}
		InGameGUI level = scripts_obj.AddComponent<InGameGUI>();
		level.skin = skin;
		level.win_label_R = new Rect[4];
		level.final_buttonsR = new Rect[3];
		level.adv_obj = new GameObject("adv_obj");
		level.adv_obj.SetActive(false);
		new GameObject("air_strike_controller", "air_strike_controller").AddComponent<store_item_controller>();
		new GameObject("gui_buttons", "gui_buttons");
	}
}
