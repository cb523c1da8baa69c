using UnityEngine;

/// <summary>
/// The multiplayer pack rally on the "RallyManager" object.
/// </summary>
[System.Serializable]
public class Rally : MonoBehaviour
{
	public void StartRally(GameObject wolf)
	{
		throw new System.NotImplementedException();
	}

	public void RegisterAffiliativeBehavior(GameObject wolf)
	{
		throw new System.NotImplementedException();
	}
}
