using System.Collections;
using UnityEngine;

/// <summary>
/// Checks a community login before a multiplayer game is hosted or joined.
/// </summary>
[System.Serializable]
public class NetworkValidation : MonoBehaviour
{
	// The sign-in service's address; it answers "valid" for an accepted login.
	public static string validationURL = string.Empty;
	public float timeout = 15;

	private string username;
	private string forumPassword;
	private bool validated;
	private bool valid;

	public void Setup(string username, string forumPassword)
	{
		this.username = username;
		this.forumPassword = forumPassword;
		validated = false;
		valid = false;
	}

	public IEnumerator Validate()
	{
		validated = false;
		valid = false;
		WWW www = new WWW(validationURL + "?user=" + WWW.EscapeURL(username) + "&pass=" + WWW.EscapeURL(forumPassword));
		float giveUp = Time.realtimeSinceStartup + timeout;
		while (!www.isDone && Time.realtimeSinceStartup < giveUp) yield return null;
		if (!www.isDone || www.error != null) {
			Debug.Log("Login not checked: " + (www.isDone ? www.error : "no answer"));
			yield break;
		}
		validated = true;
		// The name goes into the host list's comment, whose fields are parted by ';' and ':'.
		valid = www.text.Trim() == "valid" && username.IndexOfAny(new char[] {';', ':'}) < 0;
		if (valid) NetworkValidation_.forumName = username;
	}

	public bool HasValidated()
	{
		return validated;
	}

	public bool IsValid()
	{
		return valid;
	}
}
