/*
 * Lists six mission kinds plus None, which, as zero, is the default value.
 */
using System;
using UnityEngine;

[Serializable]
public enum FixedMissionType
{
	None = 0,
	ElkHunt = 1,
	TerritoryChallenge = 2,
	MateEncounter = 3,
	DenDefense = 4,
	Rendezvous = 5,
	CattleRanch = 6
}
