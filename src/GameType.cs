/*
 * Distinguishes client from server roles; Client is zero and so the default.
 */
using System;
using UnityEngine;

[Serializable]
public enum GameType
{
	Client = 0,
	Server = 1
}
