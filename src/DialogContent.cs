using UnityEngine;

// Class for holding dialog content
[System.Serializable]
public class DialogContent {
	/// <summary>
	/// Serializable so Unity stores these fields and shows them in the Inspector.
	/// </summary>
	public string headingText;
	public TextAsset bodyText;
	public string buttonText;
}
