// Stands in for the Unity engine: only the types and members that the scripts in src/ call, and
// the loop (Engine) that a host such as example/ drives. No rendering, audio output or physics.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object obj){
			return obj != null && !obj.destroyed;
		}
		/// <summary>
		/// Only a GameObject is handled. A Component passed here becomes null at the cast, whereas
		/// Unity would destroy just that component.
		/// </summary>
		public static void Destroy(Object obj, float t){
			Engine.Later(t, 0, null, () => Engine.Remove(obj as GameObject));
		}
		/// <summary>
		/// The cast throws for a Component, which Unity accepts by keeping its GameObject. Unity
		/// also applies this to root objects only, while here a child is marked too.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj){
			((GameObject)obj).persistent = true;
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool persistent;
		bool active = true;
		public Transform transform;

		public GameObject(string name){
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}
		public bool activeSelf{get{return active;}}
		public bool activeInHierarchy{get{return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);}}
		/// <summary>
		/// Only a flag. No OnEnable or OnDisable is called, which Unity would call on the object's
		/// behaviours.
		/// </summary>
		public void SetActive(bool value){
			active = value;
		}
		public T GetComponent<T>() where T : class{
			return components.OfType<T>().FirstOrDefault();
		}
		public T AddComponent<T>() where T : Component, new(){
			// Awake runs at once here, even on an inactive object; Unity waits until the object is
			// first active.
			T c = new T();
			c.name = name;
			c.gameObject = this;
			components.Add(c);
			(c as MonoBehaviour)?.Call("Awake");
			return c;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform{get{return gameObject.transform;}}
		public T GetComponent<T>() where T : class{
			return gameObject.GetComponent<T>();
		}
	}

	public class Transform : Component {
		Transform parentTransform;
		public List<Transform> children = new List<Transform>();
		public Transform parent{
			get{return parentTransform;}
			set{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;

		internal void Call(string method){
			GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DoNotWrapExceptions)?.Invoke(this, null);
		}
		public void Invoke(string methodName, float time){
			Engine.Later(time, 0, this, () => Call(methodName));
		}
		public void InvokeRepeating(string methodName, float time, float repeatRate){
			Engine.Later(time, repeatRate, this, () => Call(methodName));
		}
		/// <summary>
		/// Writes to the console, whereas Unity's print goes to the engine's log.
		/// </summary>
		public static void print(object message){
			Console.WriteLine(message);
		}
	}

	/// <summary>
	/// The engine's loop. The host builds the scenes from GameObjects and runs Frame; LoadLevel
	/// destroys what was not kept with DontDestroyOnLoad and calls SceneBuilder with the scene name.
	/// </summary>
	public static class Engine {
		class Timer {
			public double due;
			public float repeat;
			public MonoBehaviour owner;
			public Action act;
		}
		public static List<GameObject> objects = new List<GameObject>();
		public static Action<string> SceneBuilder;
		static List<Timer> timers = new List<Timer>();
		static double time;

		public static void Reset(){
			foreach (GameObject o in objects.ToList()) {
				Remove(o);
			}
			timers.Clear();
			time = 0;
		}
		internal static void Later(float delay, float repeat, MonoBehaviour owner, Action act){
			timers.Add(new Timer{due = time + delay, repeat = repeat, owner = owner, act = act});
		}
		internal static void Remove(GameObject obj){
			obj.destroyed = true;
			obj.components.ForEach(c => c.destroyed = true);
			objects.Remove(obj);
			obj.transform.children.ToList().ForEach(c => Remove(c.gameObject));
			obj.transform.parent = null;
		}
		internal static void Load(string scene){
			foreach (GameObject o in objects.Where(o => !o.persistent).ToList()) {
				Remove(o);
			}
			SceneBuilder(scene);
		}
		/// <summary>
		/// Update on the components of active objects, then the Invokes and Destroys that have come
		/// due, then Start on the components that have not started, before their first Update.
		/// </summary>
		public static void Frame(float deltaTime){
			Time.deltaTime = deltaTime;
			time += deltaTime;
			foreach (MonoBehaviour b in Behaviours().Where(b => b.started)) {
				if (b && b.gameObject.activeInHierarchy) {
					b.Call("Update");
				}
			}
			for (Timer t; (t = timers.Where(t => t.due <= time).OrderBy(t => t.due).FirstOrDefault()) != null;) {
				timers.Remove(t);
				if (t.repeat > 0) {
					t.due += t.repeat;
					timers.Add(t);
				}
				if (t.owner == null || t.owner) {
					t.act();
				}
			}
			foreach (MonoBehaviour b in Behaviours().Where(b => !b.started)) {
				b.started = true;
				b.Call("Start");
			}
		}
		static List<MonoBehaviour> Behaviours(){
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
		}
	}

	public static class Time {
		public static float deltaTime;
	}

	public static class Application {
		public static void LoadLevel(string name){
			Engine.Load(name);
		}
	}

	/// <summary>
	/// Kept in a file, written at each SetInt: ~/.unity-playerprefs unless Open names another.
	/// </summary>
	public static class PlayerPrefs {
		static string path;
		static Dictionary<string, int> values;

		static PlayerPrefs(){
			Open(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".unity-playerprefs"));
		}
		public static void Open(string file){
			path = file;
			values = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
		}
		public static int GetInt(string key, int defaultValue = 0){
			return values.TryGetValue(key, out int value) ? value : defaultValue;
		}
		public static void SetInt(string key, int value){
			values[key] = value;
			Save();
		}
		public static void Save(){
			File.WriteAllLines(path, values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Component {
		public bool mute, isPlaying;
		bool paused;

		public void Play(){
			isPlaying = true;
			paused = false;
		}
		public void Pause(){
			paused = isPlaying;
			isPlaying = false;
		}
		public void UnPause(){
			isPlaying |= paused;
			paused = false;
		}
	}

	public static class AudioListener {
		public static float volume = 1f;
	}
}

namespace UnityEngine.UI {

	public class Text : Component {
		public string text = "";
	}

	public class Image : Component {
		public float fillAmount = 1f;
	}
}
