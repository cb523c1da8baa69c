/*
 * Enumerates three serializable asset kinds, numbered zero through two.
 */
using System;
using UnityEngine;

[Serializable]
public enum AssetType
{
	_skybox = 0,
	_lightmaps = 1,
	_terrain = 2
}
