using System.Collections.Generic;

/// <summary>
/// One pup's state. Every live pup is in PuppyRegistry, in a stable order.
/// </summary>
[System.Serializable]
public class PuppyBrains
{
	public delegate void VoidDelegateStringFloat(string message, float durationSeconds);

	public static List<PuppyBrains> PuppyRegistry = new List<PuppyBrains>();
	public static VoidDelegateStringFloat InfoNotifier;

	public float Health;
	public float Weight;			// pounds
	public bool howling = false;
	public PuppyFSM pup;
}
