/*
 * Displays a message with an OK button in a 200x200 area centered on screen once ShowDialog is
 * called. Completion is reported through IsFinished and the base class's DialogIsFinished.
 */
using UnityEngine;

[System.Serializable]
public class InfoDialog : AInfoDialog
{
    public GUISkin skin;

    private bool isFinished = false;
    private bool isDisplaying = false;
    private string infoText;
	
    public override void ShowDialog(string infoText)
    {
        Init();
        isDisplaying = true;
        // Reset so that a dialog reused after an earlier OK reports unfinished again until this
        // message is dismissed.
        isFinished = false;
        this.infoText = infoText;
    }

    public override bool IsFinished()
    {
        return isFinished;
    }

    public override void OnGUI () 
	{
        if (isDisplaying)
        {
            GUI.skin = skin;

            GUILayout.BeginArea(new Rect
                (
                    (Screen.width/2) - 100,
                    (Screen.height/2) - 100,
                    200,
                    200
                ));

            GUILayout.Label(infoText);

			if (GUILayout.Button("OK")) 
			{
                isFinished = true;
                isDisplaying = false;
                this.DialogIsFinished();
			}
				
			GUILayout.EndArea();
		}
	}

    public override void Main(){}
}
