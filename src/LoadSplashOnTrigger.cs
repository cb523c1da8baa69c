using System;
using UnityEngine;

[Serializable]
public class LoadSplashOnTrigger : MonoBehaviour
{
private Collider trig;

public GUISkin skin;

public LoadSplashOnTrigger()
{
}

public virtual void  OnTriggerEnter( Collider coll  )
{
// Only the first collider to enter opens a prompt, so overlapping colliders do not stack dialogs.
if( this.trig == null ) {
this.trig = coll;
UnityEngine.Debug.Log( "Returning to slough creek world..." );
CattleExitMessage.Instantiate( "Do you want to leave the cattle ranch and return to Slough Creek?", this.skin );
}
}

public virtual void  OnTriggerExit( Collider coll  )
{
// Only the collider that opened the prompt clears the guard when it leaves, so the prompt can appear again on its next entry.
if( coll == this.trig ) {
this.trig = null;
}
}

public static void  LoadSplash( CattleExitMessage dialog  )
{
dialog.StartCoroutine( CattleRanchBase.Main.ReloadPlayerSave() );
}
}
