/*
 * Lists five social actions plus None, which, as zero, is the default.
 */
using System;
using UnityEngine;

[Serializable]
public enum SocialAction
{
	None = 0,
	Aggressive = 1,
	Neutral = 2,
	Submissive = 3,
	Affiliative = 4,
	Run = 5
}
