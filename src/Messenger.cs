/*
 * Keeps a rolling list of the last maxLines posts and shows them joined in the attached GUIText,
 * clearing the text postingDelay seconds after each post. Post and PostDebug reach the instance
 * through the static singleton set in Start. Only PostDebug checks that it exists.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class Messenger : UnityEngine.MonoBehaviour
{
    public static Messenger singleton;
    public UnityScript.Lang.Array messages;
    public int maxLines = 5;
    public float postingDelay = 8f;
	
	public virtual void Start ()
	{
		singleton = this;
		messages = new UnityScript.Lang.Array();
	}
	
	public static void PostDebug (string str)
	{
		if ((UnityEngine.Object)singleton) {
			singleton.StartCoroutine(singleton.PostMessage(str));
		}
	}
	
	public static void Post (string str)
	{
		singleton.StartCoroutine(singleton.PostMessage(str));
	}
	
	public virtual IEnumerator PostMessage (string str)
	{
		messages.Add(RuntimeServices.op_Addition(str, "\n"));
		// Shift drops the oldest line, so with maxLines 5 a sixth post leaves posts two to six.
		if ((messages.length > maxLines)) {
			messages.Shift();
		}
		string lines = string.Empty;
		int m = 0;
		while ((m < messages.length)) {
			object joined = RuntimeServices.InvokeBinaryOperator("op_Addition", lines, messages[m]);
			lines = (joined is string) ? ((string)joined) : ((string)RuntimeServices.Coerce(joined, typeof(string)));
			m = (m + 1);
		}
		if ((UnityEngine.Object)this.guiText) {
			this.guiText.text = lines;
		}
		// Each post runs its own coroutine, so an earlier post's timer can blank text that a later
		// post has just shown.
		yield return new UnityEngine.WaitForSeconds(postingDelay);
		if ((UnityEngine.Object)this.guiText) {
			this.guiText.text = string.Empty;
		}
	}
	
	public virtual void Main ()
	{
	}
}
