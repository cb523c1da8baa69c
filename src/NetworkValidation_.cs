using UnityEngine;

public class NetworkValidation_
{
	/// <summary>
	/// The last validated login name ("" before any), kept across level loads.
	/// </summary>
	public static string GetForumName()
	{
		throw new System.NotImplementedException();
	}
}
