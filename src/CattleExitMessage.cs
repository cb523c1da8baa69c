/*
 * Shows a centred confirmation box with a message and OK and Cancel buttons. The static
 * Instantiate puts a new GameObject in the scene, adds this component to it and stores the
 * message, the skin and a 300 by 200 rectangle. OnGUI then redraws the box every GUI pass and
 * unlocks the cursor. OK passes the dialog to LoadSplashOnTrigger.LoadSplash, which runs its
 * reload coroutine on this component. Cancel destroys the object and locks the cursor again.
 */
using System;
using UnityEngine;

[Serializable]
public class CattleExitMessage : MonoBehaviour
{
private Vector2 boxWH;

private GUISkin skin;

private string explanation;

[HideInInspector]
public Rect boxRect;

public CattleExitMessage()
{
this.boxWH = new Vector2(300f, 200f);
this.explanation = string.Empty;
}

public static void  Instantiate ( string msg , GUISkin skin  )
{
var go = new GameObject();

go.name = "Cattle Ranch Exit";
var dg = (CattleExitMessage)go.AddComponent(typeof(CattleExitMessage));

dg.explanation = msg;
// Centres the box from the screen size, which is halved as an integer. On a 1024 by 768 screen
// this gives x = 512 - 150 = 362 and y = 384 - 100 = 284.
dg.boxRect = new Rect(((UnityEngine.Screen.width / 2) - (dg.boxWH.x / 2f)) , ((UnityEngine.Screen.height / 2) - (dg.boxWH.y / 2f)) , dg.boxWH.x , dg.boxWH.y );

dg.skin = skin;

}

public virtual void  CleanupDialog()
{
UnityEngine.Object.Destroy( this.gameObject);
UnityEngine.Screen.lockCursor =  true;
}

public virtual void  OnGUI()
{
if( this.skin != null ) {
GUI.skin = this.skin;
}
UnityEngine.Screen.lockCursor =  false;
GUI.Box( this.boxRect, string.Empty );
GUILayout.BeginArea( this.boxRect );
GUILayout.Label( this.explanation );
if( GUILayout.Button("OK") ) {
LoadSplashOnTrigger.LoadSplash( this );
}
if( GUILayout.Button("Cancel") ) {
this.CleanupDialog();
}
GUILayout.EndArea();
}
}
