using System.Collections;
using UnityEngine;

/// <summary>
/// Checks a community login before a multiplayer game is hosted or joined.
/// </summary>
[System.Serializable]
public class NetworkValidation : MonoBehaviour
{
	public void Setup(string username, string forumPassword)
	{
		throw new System.NotImplementedException();
	}

	public IEnumerator Validate2()
	{
		throw new System.NotImplementedException();
	}

	public bool HasValidated()
	{
		throw new System.NotImplementedException();
	}

	public bool IsValid()
	{
		throw new System.NotImplementedException();
	}
}
