// Stand-in for the Unity engine's built-in components and assets (not the engine): there is no
// renderer, audio or physics; each keeps the values the project sets and reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour { }

	public class Material : Object
	{
		public Vector2 mainTextureOffset;
	}

	// Nothing is drawn: each line is printed with its colour.
	public static class Gizmos
	{
		public static Color color;

		public static void DrawLine(Vector3 from, Vector3 to) => Console.WriteLine($"Gizmos.DrawLine {from} -> {to} {color}");
	}

	public class AudioClip : Object { }

	// Clips here are silent, so a clip that is played ends at once.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying => false;

		public void Play() { }
	}

	public class Animator : Behaviour
	{
		private Dictionary<string, float> floats = new Dictionary<string, float>();
		public HashSet<string> triggers = new HashSet<string>();

		public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0f;
		public void SetFloat(string name, float value) => floats[name] = value;
		public void SetTrigger(string name) => triggers.Add(name);

		internal override Component Copy()
		{
			Animator copy = (Animator)base.Copy();
			copy.floats = new Dictionary<string, float>(floats);
			copy.triggers = new HashSet<string>(triggers);
			return copy;
		}
	}

	// Forces and torques are added straight into the velocities, per frame; nothing moves.
	public class Rigidbody : Component
	{
		public float mass = 1f;
		public float maxAngularVelocity = 7f;
		public Vector3 velocity;
		public Vector3 angularVelocity;

		public void AddForce(Vector3 force) => velocity = velocity + force * (Time.deltaTime / mass);
		public void AddRelativeTorque(Vector3 torque) => angularVelocity = angularVelocity + transform.rotation * torque * (Time.deltaTime / mass);
	}

	// A bundle here is a text file, one asset a line: its name, its type and, for a GameObject,
	// the components it carries; lines starting with # are notes.
	public class AssetBundle : Object
	{
		private readonly List<Object> assets = new List<Object>();

		public static AssetBundle LoadFromFile(string path)
		{
			AssetBundle bundle = new AssetBundle { name = Path.GetFileName(path) };
			foreach (string[] words in File.ReadAllLines(path).Where(l => !l.StartsWith('#')).Select(l => l.Split(' ', StringSplitOptions.RemoveEmptyEntries)).Where(w => w.Length > 1))
			{
				Type type = typeof(Object).Assembly.GetType("UnityEngine." + words[1]);
				Object asset = type == typeof(GameObject) ? new GameObject(words[0]) : (Object)Activator.CreateInstance(type);
				asset.name = words[0];
				foreach (string component in words.Skip(2))
				{
					((GameObject)asset).AddComponent(typeof(Object).Assembly.GetType("UnityEngine." + component));
				}
				bundle.assets.Add(asset);
			}
			return bundle;
		}

		public Object LoadAsset(string name) => assets.FirstOrDefault(a => a.name == name);
	}
}
