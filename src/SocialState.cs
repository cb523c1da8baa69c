/*
 * Lists ten social states numbered zero to nine, with None as the default.
 */
using System;
using UnityEngine;

[Serializable]
public enum SocialState
{
	None = 0,
	Player = 1,
	PlayerAction = 2,
	Npc = 3,
	NpcAction = 4,
	Animate = 5,
	FinishAnimate = 6,
	Check = 7,
	Finish = 8,
	Dead = 9
}
