/*
 * Marks whose turn it is; Player, being zero, is the default value.
 */
using System;
using UnityEngine;

[Serializable]
public enum SocialTurn
{
	Player = 0,
	Npc = 1
}
