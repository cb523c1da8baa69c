using UnityEngine;

public class GlobalState
{
	/// <summary>
	/// True while a multiplayer session is active.
	/// </summary>
	public static bool DoNetworking = false;
}
