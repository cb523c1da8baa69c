using UnityEngine;

public class NetworkValidation_
{
	// Set by NetworkValidation when a login is accepted.
	internal static string forumName = string.Empty;

	/// <summary>
	/// The last validated login name ("" before any), kept across level loads.
	/// </summary>
	public static string GetForumName()
	{
		return forumName;
	}
}
