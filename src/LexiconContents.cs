/*
 * Component that only holds Inspector-assigned text assets and strings for other code to read; it
 * runs no logic of its own.
 */
using UnityEngine;

[System.Serializable] 
public class LexiconContents : MonoBehaviour {
	public string buildDate;
	public TextAsset lexiconFile;
	public TextAsset badwordsFile;
	public TextAsset phraseChatFile;
	public TextAsset mpRulesFile;
	public string chatType;
	
	// placeholder to keep MTU happy
	public void Main() {}
}
