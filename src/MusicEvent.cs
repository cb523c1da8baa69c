/*
 * The one MusicFSM.RegisterEvent event: it stops music and blocks blip tracks.
 */
using System;
using UnityEngine;

[Serializable]
public enum MusicEvent
{
	SetPendingMusic = 0
}
