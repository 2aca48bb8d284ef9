// Stand-in for the game's own scripts (not the game): the player, the car and the main script
// that the host sets up; the player's Fart and Death print what the game would show.
using System;
using UnityEngine;

public class mainscript : MonoBehaviour
{
	public static mainscript M;
	public fpscontroller player;
	public bool kozlampakSwitchedOn;
}

public class fpscontroller : MonoBehaviour
{
	public bool Bdriving;
	public carscript Car;
	public Camera Cam;

	public void Fart() => Console.WriteLine("The player farts.");
	public void Death() => Console.WriteLine("The player dies.");
}

public class carscript : MonoBehaviour
{
	public Rigidbody RB;
}
