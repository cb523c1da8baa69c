/*
 * Names two social mission kinds; Territorial, being zero, is the default value.
 */
using System;
using UnityEngine;

[Serializable]
public enum SocialMissionType
{
	Territorial = 0,
	Affiliative = 1
}
