// Stand-in for the Unity engine, not Unity: only the members that src/, the ad stand-in and play/ call.
// GUI draws nothing: each frame prints what the scripts draw and do, and a typed click makes the
// matching GUI.Button return true. PlayerPrefs last in PlayerPrefs.txt in the working directory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute {
		public HeaderAttribute(string header) {}
	}
	public class HideInInspectorAttribute : Attribute {}

	public enum KeyCode { Escape }
	public enum ScreenOrientation { LandscapeLeft }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public struct Rect {
		/// <summary>
		/// The arguments are dropped in this stub, so every Rect is empty; Unity's Rect keeps its
		/// position and size.
		/// </summary>
		public Rect(float x, float y, float width, float height) {}
	}
	public struct Vector3 {
		public static Vector3 zero;
		/// <summary>
		/// The components are dropped here too, unlike Unity's Vector3, which keeps them.
		/// </summary>
		public Vector3(float x, float y, float z) {}
	}
	public struct Quaternion {
		public static Quaternion identity;
	}
	public struct Matrix4x4 {
		/// <summary>
		/// TRS ignores its arguments and gives a default matrix in this stub; Unity builds the
		/// translation, rotation and scale matrix.
		/// </summary>
		public static Matrix4x4 TRS(Vector3 position, Quaternion rotation, Vector3 scale) { return new Matrix4x4(); }
	}

	public class Object {
		public string name;

		public static T FindObjectOfType<T>() where T : Component {
			return GameObject.scene.SelectMany(o => o.components).OfType<T>().FirstOrDefault();
		}
	}
	public class Texture2D : Object {}
	public class AudioClip : Object {}
	public class GUIStyleState {}
	public class GUIStyle {
		public string name;
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
		public GUIStyleState focused = new GUIStyleState();
	}
	public class GUISkin {
		public GUIStyle[] customStyles;
	}

	public class GameObject : Object {
		public static List<GameObject> scene = new List<GameObject>();
		public string tag;
		public List<Component> components = new List<Component>();

		/// <summary>
		/// The second argument is a tag in this stub; Unity's constructor takes component types
		/// there and has no tag parameter.
		/// </summary>
		public GameObject(string name, string tag = null) {
			this.name = name;
			this.tag = tag;
			scene.Add(this);
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			// A tag that is not defined gives null in this stub, unlike Unity, which throws; a
			// defined tag that no object carries gives null in both.
			return scene.Find(o => o.tag == tag);
		}

		// Unassigned style and art fields get a blank placeholder named after the field.
		public T AddComponent<T>() where T : Component, new() {
			// Unity runs Awake inside AddComponent on an active object; this stub does not, and
			// player_loop.load calls it once the scene is built.
			T component = new T();
			component.gameObject = this;
			foreach (FieldInfo field in typeof(T).GetFields()) {
				if (field.GetValue(component) != null) continue;
				if (field.FieldType == typeof(GUIStyle)) field.SetValue(component, new GUIStyle { name = field.Name });
				if (field.FieldType == typeof(Texture2D)) field.SetValue(component, new Texture2D { name = field.Name });
				if (field.FieldType == typeof(AudioClip)) field.SetValue(component, new AudioClip { name = field.Name });
			}
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}

		public void SetActive(bool value) {
			// SetActive only prints here, so the object's scripts keep running, unlike Unity,
			// where an inactive object's scripts stop updating.
			player_loop.say(name + " active " + value.ToString().ToLower());
		}

		public void SendMessage(string method, SendMessageOptions options) {
			SendMessage(method, null, options);
		}

		public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			bool received = false;
			foreach (Component component in components.ToList()) {
				received |= player_loop.call(component, method, value);
			}
			if (!received && options == SendMessageOptions.RequireReceiver) player_loop.say("SendMessage " + method + " has no receiver!");
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public void SendMessage(string method, SendMessageOptions options) {
			gameObject.SendMessage(method, null, options);
		}

		public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			gameObject.SendMessage(method, value, options);
		}
	}

	public class Camera : Component {
		public static Camera main {
			// With no object tagged MainCamera this throws in the stub, while Unity's Camera.main
			// gives null.
			get { return GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>(); }
		}
	}

	public class AudioSource : Component {
		public AudioClip clip;
		public bool loop;
		private bool is_muted;

		public bool mute {
			get { return is_muted; }
			set {
				if (value != is_muted) player_loop.say("mute " + clip.name + " " + value.ToString().ToLower());
				is_muted = value;
			}
		}

		public void Play() {
			player_loop.say("play " + clip.name);
		}

		public void PlayOneShot(AudioClip one_shot) {
			player_loop.say("sound " + one_shot.name);
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;

		public void Invoke(string method, float time) {
			StartCoroutine(invoke(method, time));
		}

		private IEnumerator invoke(string method, float time) {
			yield return new WaitForSeconds(time);
			player_loop.call(this, method, null);
		}

		// As in Unity, the coroutine runs at once up to its first yield.
		public void StartCoroutine(IEnumerator routine) {
			if (routine.MoveNext()) player_loop.coroutines.Add(routine);
		}

		public static void print(object message) {
			Debug.Log(message);
		}
	}

	public class YieldInstruction {
		internal virtual bool keep_waiting { get { return false; } }
	}

	public class WaitForSeconds : YieldInstruction {
		private float due;

		public WaitForSeconds(float seconds) {
			due = Time.time + seconds;
		}

		internal override bool keep_waiting { get { return Time.time < due; } }
	}

	// The load swaps the scene at the end of the frame, and the coroutine goes with its object.
	public class AsyncOperation : YieldInstruction {
		internal override bool keep_waiting { get { return true; } }
	}

	public static class Screen {
		/// <summary>
		/// The screen size is fixed and can be set in this stub; Unity's reports the real screen
		/// and is read-only.
		/// </summary>
		public static int width = 1280;
		public static int height = 800;
		public static int sleepTimeout;
		public static ScreenOrientation orientation;
	}

	public static class Time {
		public static float time;
		public static float timeScale = 1;
	}

	public static class Input {
		public static KeyCode? key_up;

		public static bool GetKeyUp(KeyCode key) {
			return key_up == key;
		}
	}

	public static class Random {
		private static System.Random random = new System.Random();

		public static int Range(int min, int max) {
			return random.Next(min, max);
		}
	}

	public static class Debug {
		public static void Log(object message) {
			player_loop.say("log " + message);
		}
	}

	public static class GUI {
		public static Matrix4x4 matrix;
		public static string click;
		public static int click_number;
		private static int seen;

		public static void DrawTexture(Rect position, Texture2D image) {
			player_loop.say("texture " + image.name);
		}

		public static void Label(Rect position, string text, GUIStyle style) {
			player_loop.say("label " + text);
		}

		public static bool Button(Rect position, string text, GUIStyle style) {
			player_loop.say("button " + style.name);
			return style.name == click && ++seen == click_number;
		}

		internal static void end_frame() {
			if (click != null && seen < click_number) player_loop.say("no button " + click);
			click = null;
			seen = 0;
		}
	}

	public static class PlayerPrefs {
		private const string file = "PlayerPrefs.txt";
		private static Dictionary<string, string> prefs = new Dictionary<string, string>();

		public static void load() {
			prefs.Clear();
			if (!File.Exists(file)) return;
			foreach (string line in File.ReadAllLines(file)) {
				string[] pair = line.Split('\t');
				prefs[pair[0]] = pair[1];
			}
		}

		public static bool HasKey(string key) {
			return prefs.ContainsKey(key);
		}

		public static int GetInt(string key, int value = 0) {
			return HasKey(key) ? int.Parse(prefs[key]) : value;
		}

		public static string GetString(string key) {
			return HasKey(key) ? prefs[key] : "";
		}

		public static void SetInt(string key, int value) {
			SetString(key, value.ToString());
		}

		public static void SetString(string key, string value) {
			prefs[key] = value;
			File.WriteAllLines(file, prefs.Select(pair => pair.Key + "\t" + pair.Value));
		}
	}

	public static class Application {
		public static int loadedLevel;
		public static bool quitting;
		internal static string next_scene;

		public static void OpenURL(string url) {
			player_loop.say("open " + url);
		}

		public static void Quit() {
			player_loop.say("quit");
			quitting = true;
		}

		public static void LoadLevel(int index) {
			LoadLevel(player_loop.scenes[index]);
		}

		public static void LoadLevel(string name) {
			player_loop.say("load " + name);
			next_scene = name;
		}

		public static AsyncOperation LoadLevelAsync(string name) {
			LoadLevel(name);
			return new AsyncOperation();
		}
	}

	// The player loop: play/ names the scenes, builds each one's objects and feeds it a frame a typed line.
	public static class player_loop {
		public static string[] scenes;
		public static Action<string> build_scene;
		internal static List<IEnumerator> coroutines = new List<IEnumerator>();
		private static int frame_count;

		public static void say(string line) {
			Console.WriteLine(line);
		}

		// The old scene's objects go, statics stay; Awake runs once the new scene's objects are set up.
		public static void load(string name) {
			GameObject.scene.Clear();
			coroutines.Clear();
			Application.loadedLevel = Array.IndexOf(scenes, name);
			build_scene(name);
			foreach (MonoBehaviour behaviour in behaviours()) call(behaviour, "Awake", null);
		}

		// A frame is 0.25 s of game time times Time.timeScale: Start where due, the frame's events, Update,
		// the due Invoke calls and coroutines, OnGUI; a scene loaded during the frame swaps in at its end.
		public static void frame(Action events) {
			say("frame " + ++frame_count + " " + scenes[Application.loadedLevel]);
			Time.time += 0.25f * Time.timeScale;
			foreach (MonoBehaviour behaviour in behaviours().Where(b => !b.started)) {
				behaviour.started = true;
				call(behaviour, "Start", null);
			}
			events();
			foreach (MonoBehaviour behaviour in behaviours()) call(behaviour, "Update", null);
			foreach (IEnumerator routine in coroutines.ToList()) {
				if (routine.Current is YieldInstruction wait && wait.keep_waiting) continue;
				coroutines.Remove(routine);
				if (routine.MoveNext()) coroutines.Add(routine);
			}
			foreach (MonoBehaviour behaviour in behaviours()) call(behaviour, "OnGUI", null);
			GUI.end_frame();
			Input.key_up = null;
			string next_scene = Application.next_scene;
			Application.next_scene = null;
			if (next_scene != null) load(next_scene);
		}

		private static List<MonoBehaviour> behaviours() {
			return GameObject.scene.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
		}

		// Calls the named method, of any access, with the value where it takes one; false where there is none.
		internal static bool call(object target, string method, object value) {
			MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (info == null) return false;
			info.Invoke(target, info.GetParameters().Length == 0 ? null : new[] { value });
			return true;
		}
	}
}
