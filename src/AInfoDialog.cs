using UnityEngine;

/// <summary>
/// Base of the simple modal info dialogs.
/// </summary>
[System.Serializable]
public abstract class AInfoDialog : MonoBehaviour
{
	public abstract void ShowDialog(string infoText);

	public abstract bool IsFinished();

	public abstract void OnGUI();

	public virtual void Main(){}

	/// <summary>
	/// Prepares the dialog before it shows.
	/// </summary>
	protected void Init()
	{
		WindowManager.UnlockCursor();
	}

	/// <summary>
	/// Called when the player dismisses the dialog.
	/// </summary>
	protected void DialogIsFinished()
	{
		WindowManager.RelockCursor();
	}
}
