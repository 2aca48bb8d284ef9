/*
 * Drives the creature mod through loader frames: it sets mainscript.M.kozlampakSwitchedOn,
 * advances Time with Host.Tick and calls mod.Update, then checks the creature's visibility,
 * position, clip and animator values and the player's fate. xUnit builds a new instance for each
 * test, so the constructor reloads the mod, and Host.LoadMod rebuilds the static mainscript.M and
 * resets Time. The tests treat each switch-on of the flag as a new night, with the third bringing
 * the chase.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MutantTests
{
	private readonly Ixvino.Ixvino mod;
	private readonly GameObject creature;
	private readonly Transform player;
	private readonly string listing;

	public MutantTests()
	{
		Ixvino.Ixvino loaded = null;
		// The lambda assigns loaded because the capture's return value is the console text, which
		// is kept for the listing check.
		listing = Output.Capture(() => loaded = Host.LoadMod(false));
		mod = loaded;
		creature = Host.Creature(mod);
		player = mainscript.M.player.transform;
	}

	private float Distance => Vector3.Distance(player.position, creature.transform.position);

	// The loader's frames with the flag on or off; afterFrame runs after each Update.
	private void Play(float seconds, bool flag, Action afterFrame = null)
	{
		mainscript.M.kozlampakSwitchedOn = flag;
		for (int frame = 0; frame < Math.Round(seconds / Host.FrameTime); frame++)
		{
			Host.Tick();
			mod.Update();
			afterFrame?.Invoke();
		}
	}

	private void AssertSpawnedNearThePlayer()
	{
		// The creature must appear 30 to 69 units off in both x and z, and exactly 10 units above
		// the player.
		Vector3 offset = creature.transform.position - player.position;
		Assert.InRange(offset.x, 30f, 69f);
		Assert.Equal(10f, offset.y, 0.001f);
		Assert.InRange(offset.z, 30f, 69f);
	}

	/// <summary>
	/// Each pass is one frame on and one frame off; two passes end two nights, so the next
	/// switch-on starts the third.
	/// </summary>
	private void PassTwoWatchNights()
	{
		for (int night = 0; night < 2; night++)
		{
			Play(Host.FrameTime, true);
			Play(Host.FrameTime, false);
		}
	}

	[Fact]
	public void LoaderListsTheModAndLoadSpawnsTheCreatureHidden()
	{
		Assert.Contains("Mod: Mutant Monster Mod 1.0 by Sam Doe (MutantMonster)", listing);
		Assert.False(creature.activeSelf);
		Assert.NotNull(creature.GetComponent<Animator>());
		AssertSpawnedNearThePlayer();
	}

	[Fact]
	public void NightShowsTheCreatureNearThePlayerGrowlingAndItsEndHidesIt()
	{
		// Moving the player before the first switch-on shows that the creature is placed relative
		// to where the player is then, not where it was at load.
		player.position = new Vector3(100f, 0f, -20f);
		Play(Host.FrameTime, true);
		Assert.True(creature.activeSelf);
		AssertSpawnedNearThePlayer();
		Assert.Matches("^g([1-9]|1[0-9]|2[01])$", creature.GetComponent<AudioSource>().clip.name);
		Play(Host.FrameTime, false);
		Assert.False(creature.activeSelf);
		Vector3 hidden = creature.transform.position;
		// While the creature is hidden, the player stands 22.4 units away (sqrt(10² + 20²)) and
		// the clip is cleared, so 15 s of frames must neither move it nor set a clip.
		player.position = hidden + new Vector3(0f, -10f, 20f);
		creature.GetComponent<AudioSource>().clip = null;
		Play(15f, false);
		Assert.Equal(hidden, creature.transform.position);
		Assert.Null(creature.GetComponent<AudioSource>().clip);
	}

	[Fact]
	public void WatchNightIdlesUntilThePlayerIsWithin30UnitsThenFlees()
	{
		Animator animator = creature.GetComponent<Animator>();
		// At spawn distance, at least 42.4 units horizontally, a full second passes with Forward
		// still 0.
		Play(1f, true);
		Assert.Equal(0f, animator.GetFloat("Forward"));
		// At 22.4 units, within 30, one frame raises Forward by a single 0.1 step; a second later
		// the creature must be more than 50 units away.
		player.position = creature.transform.position + new Vector3(0f, -10f, 20f);
		Play(Host.FrameTime, true);
		Assert.Equal(0.1f, animator.GetFloat("Forward"), 0.001f);
		Play(1f, true);
		Assert.True(Distance > 50f);
	}

	[Fact]
	public void GrowlsComeEvery10To14Seconds()
	{
		AudioSource source = creature.GetComponent<AudioSource>();
		List<float> growls = new List<float>();
		// Recording Time.time and clearing the clip after each frame makes every new growl
		// visible; the gaps must lie in [10, 14], with two frames of slack.
		Play(60f, true, () =>
		{
			if (source.clip != null)
			{
				growls.Add(Time.time);
			}
			source.clip = null;
		});
		Assert.True(growls.Count >= 5);
		Assert.All(growls.Zip(growls.Skip(1), (a, b) => b - a), gap => Assert.InRange(gap, 10f, 14f + 2f * Host.FrameTime));
	}

	[Fact]
	public void ThirdNightOnFootChasesKillsOnceThenFleesAfter60Seconds()
	{
		PassTwoWatchNights();
		// The third night's first frame sets the start distance; over the next 60 frames the gap
		// must shrink by 6.9 units.
		Play(Host.FrameTime, true);
		float start = Distance;
		Play(1f, true);
		Assert.Equal(6.9f, start - Distance, 0.1f);
		string victory = null;
		Animator animator = creature.GetComponent<Animator>();
		// victory keeps the clip name from the first frame that has the Hi trigger; the stub
		// Animator never removes triggers. In 29 s the death line must print exactly once.
		string output = Output.Capture(() => Play(29f, true, () => victory ??= animator.triggers.Contains("Hi") ? creature.GetComponent<AudioSource>().clip.name : null));
		Assert.Single(Regex.Matches(output, "The player dies."));
		Assert.Matches("^v[1-4]$", victory);
		// Another 31 s brings the night to 61 s, by which time the creature must be over 30 units
		// away.
		Play(31f, true);
		Assert.True(Distance > 30f);
	}

	[Fact]
	public void ThirdNightWhileDrivingChasesFasterAndFlingsTheCar()
	{
		// While driving, the gap must close by 10.5 units in the first second and reach 3.2 or
		// less within 10 s; one more frame must then raise a car speed that is already nonzero.
		mainscript.M.player.Bdriving = true;
		PassTwoWatchNights();
		Play(Host.FrameTime, true);
		float start = Distance;
		Play(1f, true);
		Assert.Equal(10.5f, start - Distance, 0.1f);
		Rigidbody car = mainscript.M.player.Car.RB;
		Play(10f, true);
		Assert.True(Distance <= 3.2f);
		float speed = car.velocity.magnitude;
		Play(Host.FrameTime, true);
		Assert.True(car.velocity.magnitude > speed && speed > 0f);
	}

	[Fact]
	public void BlendToAnimFloatStepsATenthTowardsTheTarget()
	{
		Animator animator = creature.GetComponent<Animator>();
		// Each call moves Forward by 0.1 towards the target: two calls towards 2 give 0.1, then
		// 0.2; a target only 0.05 away leaves 0.2; a target of 0 brings it down to 0.1.
		mod.blendToAnimFloat("Forward", 2f);
		mod.blendToAnimFloat("Forward", 2f);
		Assert.Equal(0.2f, animator.GetFloat("Forward"), 0.0001f);
		mod.blendToAnimFloat("Forward", 0.15f);
		Assert.Equal(0.2f, animator.GetFloat("Forward"), 0.0001f);
		mod.blendToAnimFloat("Forward", 0f);
		Assert.Equal(0.1f, animator.GetFloat("Forward"), 0.0001f);
	}
}
