// Stand-in for the game's mod loader (not the loader): the base a mod derives from, and the
// loading of a mod's asset bundle from Mods/Assets/<mod ID>/ beside the running program.
using System;
using System.IO;
using UnityEngine;

namespace TLDLoader
{
	public abstract class Mod
	{
		public abstract string ID { get; }
		public abstract string Name { get; }
		public abstract string Author { get; }
		public abstract string Version { get; }

		public virtual bool UseAssetsFolder => false;

		public virtual void OnLoad() { }
		public virtual void Update() { }
	}

	public static class LoadAssets
	{
		public static AssetBundle LoadBundle(Mod mod, string file) =>
			AssetBundle.LoadFromFile(Path.Combine(AppContext.BaseDirectory, "Mods", "Assets", mod.ID, file));
	}
}
