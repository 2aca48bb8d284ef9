// Plays the hosts that these machines lack, and nothing more: the engine and the editor for the
// eye movement and the plane collider (with the bone system that calls colliders), the game and
// its mod loader for the creature mod.
//   dotnet run --project example -- eyes|uv TX TY TZ PX PY PZ
//   dotnet run --project example -- plane DIRECTION BOUND RX RY RZ X1 Y1 Z1 [X2 Y2 Z2 ...]
//   dotnet run --project example -- mutant NIGHTS [drive]
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using EyesMovement;
using EyesMovement.Movers;
using UnityEngine;

public static class Host
{
	public const float FrameTime = 1f / 60f;

	public static void Main(string[] args)
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		float[] n = args.Select(a => float.TryParse(a, out float f) ? f : 0f).ToArray();
		switch (args.FirstOrDefault())
		{
		case "eyes":
		case "uv":
			RunEyes(args[0] == "uv", new Vector3(n[1], n[2], n[3]), new Vector3(n[4], n[5], n[6]));
			break;
		case "plane":
			RunPlane(PlaneCollider(args[1], args[2], new Vector3(n[3], n[4], n[5])), n.Skip(6).ToArray());
			break;
		case "mutant":
			RunMutant((int)n[1], args.Length > 2 && args[2] == "drive");
			break;
		default:
			Console.WriteLine("usage: eyes|uv TX TY TZ PX PY PZ | plane DIRECTION BOUND RX RY RZ X1 Y1 Z1 ... | mutant NIGHTS [drive]");
			break;
		}
	}

	// Time advances as it does between the engine's frames.
	public static void Tick()
	{
		Time.deltaTime = FrameTime;
		Time.time += FrameTime;
		Time.timeSinceLevelLoad += FrameTime;
	}

	// Frames of the engine: Update, then LateUpdate, on every object of the scene.
	public static void Run(float seconds, params GameObject[] scene)
	{
		for (int frame = 0; frame < Math.Round(seconds / FrameTime); frame++)
		{
			Tick();
			Array.ForEach(scene, o => o.SendMessage("Update"));
			Array.ForEach(scene, o => o.SendMessage("LateUpdate"));
		}
	}

	// Sets a serialized field, as a scene does when it loads.
	public static void Set(object target, string field, object value) =>
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

	// Invokes an editor context-menu command by its label.
	public static void Menu(Component component, string label) =>
		component.GetType().GetMethods().Single(m => m.GetCustomAttribute<ContextMenu>()?.menuItem == label).Invoke(component, null);

	// "Character" > "Head" > "LeftEye", "RightEye", and a "Target"; the components are added as in
	// the editor, the scene is loaded, then the engine calls Awake and Start on each component.
	public static GameObject Eyes(bool uv, Vector3 target, Vector3 position, Material material, IdleMovementSettings idleSettings)
	{
		Time.time = Time.timeSinceLevelLoad = 0f;
		GameObject character = new GameObject("Character");
		Transform head = Child("Head", character.transform);
		Child("LeftEye", head);
		Child("RightEye", head);
		Transform targetTransform = new GameObject("Target").transform;
		targetTransform.position = target;

		EyesMover eyes = character.AddComponent<EyesMover>();
		eyes.Reset();
		IMover mover = uv ? character.AddComponent<EyesUVMover>() : character.AddComponent<EyeballsMover>();
		(mover as EyeballsMover)?.Reset();
		LookAtTest test = character.AddComponent<LookAtTest>();

		Set(test, "target", targetTransform);
		Set(test, "targetPos", position);
		Set(test, "mover", eyes);
		eyes.mover = mover;
		eyes.idleSettings = idleSettings;
		if (uv)
		{
			Set(mover, "material", material);
		}
		character.SendMessage("Awake");
		character.SendMessage("Start");
		return character;
	}

	private static Transform Child(string name, Transform parent)
	{
		Transform child = new GameObject(name).transform;
		child.parent = parent;
		return child;
	}

	private static void RunEyes(bool uv, Vector3 target, Vector3 position)
	{
		Material material = new Material();
		GameObject character = Eyes(uv, target, position, material, new IdleMovementSettings());
		EyeballsMover eyeballs = character.GetComponent<EyeballsMover>();
		LookAtTest test = character.GetComponent<LookAtTest>();
		void Step(string command, float seconds)
		{
			if (command != null)
			{
				Menu(test, command);
			}
			Run(seconds, character);
			Print(command ?? "no command");
		}
		void Print(string what) => Console.WriteLine($"{Time.time:F2} s, {what}: " + (uv
			? $"offset {material.mainTextureOffset}"
			: $"left {eyeballs.left.localEulerAngles} right {eyeballs.right.localEulerAngles}"));

		Step(null, 1f);
		Step("Look At Position", 1f);
		Step("Look At Transform", 1f);
		Step("Forget", 1f);
		Step(null, 4f);
		if (uv)
		{
			character.GetComponent<EyesUVMover>().enabled = false;
			Print("mover disabled");
		}
	}

	// An object at the origin turned by the Euler angles, with its collider prepared.
	public static DynamicBonePlaneCollider PlaneCollider(string direction, string bound, Vector3 euler)
	{
		GameObject gameObject = new GameObject("Plane");
		gameObject.transform.rotation = Quaternion.Euler(euler);
		DynamicBonePlaneCollider collider = gameObject.AddComponent<DynamicBonePlaneCollider>();
		collider.m_Direction = Enum.Parse<DynamicBoneColliderBase.Direction>(direction);
		collider.m_Bound = Enum.Parse<DynamicBoneColliderBase.Bound>(bound);
		collider.m_Center = new Vector3(0f, 1f, 0f);
		collider.Prepare();
		return collider;
	}

	private static void RunPlane(DynamicBonePlaneCollider collider, float[] points)
	{
		for (int i = 0; i + 2 < points.Length; i += 3)
		{
			Vector3 point = new Vector3(points[i], points[i + 1], points[i + 2]);
			Vector3 before = point;
			bool moved = collider.Collide(ref point, 0.1f);
			Console.WriteLine($"{before} -> {point}, Collide: {moved}");
		}
		collider.gameObject.SendMessage("OnDrawGizmosSelected");
		collider.enabled = false;
		Console.WriteLine("Disabled:");
		collider.gameObject.SendMessage("OnDrawGizmosSelected");
	}

	// The game: mainscript.M, a player with a camera, and a car at the player; then the loader
	// lists the mod and calls its OnLoad.
	public static Ixvino.Ixvino LoadMod(bool drive)
	{
		Time.time = Time.timeSinceLevelLoad = 0f;
		mainscript.M = new GameObject("Game").AddComponent<mainscript>();
		fpscontroller player = mainscript.M.player = new GameObject("Player").AddComponent<fpscontroller>();
		player.Cam = new GameObject("Camera").AddComponent<Camera>();
		player.Cam.transform.parent = player.transform;
		player.Car = new GameObject("Car").AddComponent<carscript>();
		player.Car.RB = player.Car.gameObject.AddComponent<Rigidbody>();
		player.Car.RB.mass = 1000f;
		player.Bdriving = drive;

		Ixvino.Ixvino mod = new Ixvino.Ixvino();
		Console.WriteLine($"Mod: {mod.Name} {mod.Version} by {mod.Author} ({mod.ID})" + (mod.UseAssetsFolder ? $", assets in Mods/Assets/{mod.ID}" : ""));
		mod.OnLoad();
		return mod;
	}

	public static GameObject Creature(Ixvino.Ixvino mod) =>
		(GameObject)typeof(Ixvino.Ixvino).GetField("monsterInstance", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(mod);

	// Each night the flag is on for 70 s, then off for 10 s; on watch nights the player walks
	// towards the creature, unless driving.
	private static void RunMutant(int nights, bool drive)
	{
		Ixvino.Ixvino mod = LoadMod(drive);
		Transform player = mainscript.M.player.transform;
		GameObject creature = Creature(mod);
		string last = null;
		for (int night = 1; night <= nights; night++)
		{
			for (int frame = 0; frame < 80 * 60; frame++)
			{
				mainscript.M.kozlampakSwitchedOn = frame < 70 * 60;
				if (!drive && night % 3 != 0 && creature.activeSelf)
				{
					Vector3 to = creature.transform.position - player.position;
					player.position = Vector3.MoveTowards(player.position, player.position + new Vector3(to.x, 0f, to.z), 4f * FrameTime);
				}
				Tick();
				mod.Update();
				string state = $"night {night}, shown {creature.activeSelf}, clip {creature.GetComponent<AudioSource>().clip?.name}";
				if (frame % 60 == 0 || state != last)
				{
					Console.WriteLine($"{Time.time:F1} s, {state}, distance {Vector3.Distance(player.position, creature.transform.position):F1}, " +
						$"Forward {creature.GetComponent<Animator>().GetFloat("Forward"):F1}" + (drive ? $", car velocity {mainscript.M.player.Car.RB.velocity}" : ""));
				}
				last = state;
			}
		}
	}
}
