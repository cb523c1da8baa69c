using UnityEngine;

[System.Serializable] 
public class LargeDialogContent {
	// basic window contents 
	public string headingText;
	/// <summary>
	/// Text assets hold the long body text; the heading and button labels are plain strings.
	/// </summary>
	public TextAsset bodyText;
	public Texture2D image;
	public string buttonText;
	public string cancelButtonText;
	// detailed (?) tutorial contents
	public TextAsset tutorialText;
	// special (other than "First Mission") tutorials
	public TextAsset previousMissionCompletedText;
	// non-static image, only used for some serial tutorial dialogs
	public Texture2D tutorialImage;
	/// <summary>
	/// Names a track to play with the dialog.
	/// </summary>
	public string musicTrack;

	// placeholder to keep MTU happy
	public virtual void Main() {}
}
