/*
 * Plain serializable data holding a label and two strings, one for incline and one for decline,
 * for each of five stances: aggressive, neutral, submissive, affiliative and run. It has no logic
 * of its own.
 */
using UnityEngine;

[System.Serializable]
public class SocialWolfBehavior {
	public string aggressiveOnIncline;
	public string aggressiveOnDecline;
	public string neutralOnIncline;
	public string neutralOnDecline;
	public string submissiveOnIncline;         
	public string submissiveOnDecline	;
	public string affiliativeOnIncline;
	public string affiliativeOnDecline;
	public string runOnIncline;
	public string runOnDecline;
	public string aggressiveLabel;
	public string neutralLabel;
	public string submissiveLabel;
	public string affiliativeLabel;
	public string runLabel;
}
