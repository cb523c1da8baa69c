/*
 * LandscapeQuality holds one tier of terrain, fog, shadow and water values and copies them field
 * by field to and from a LandscapeQualityBase for saving. LandscapeQualitySettings groups six such
 * tiers and does the same for each one. LandscapeQualityManager picks a tier by level or by index.
 * UpdateCurrentQualityLevel then applies that tier to the main camera, the fog density, the active
 * terrain and the shadow distance. It then applies water and shadows again, using the stored
 * enabled flags. The shadow and water toggles always read the tier in currentQualityLevel, and
 * they need sunLite, Camera.main and Terrain.activeTerrain to exist.
 */
using System;
using UnityEngine;

[Serializable]
public class LandscapeQuality
{
public float drawDistance;

public float treeDrawDistance;

public float treeFadeLength;

public float treeBillboardDistance;

public float detailDrawDistance;

public float detailDensity;

/// <summary>
/// Sent to the terrain's basemapDistance.
/// </summary>
public float splatDrawDistance;

public int maxTreeCount;

/// <summary>
/// Sent to the terrain's heightmapPixelError.
/// </summary>
public float pixelError;

public float fogLevel;

/// <summary>
/// This field and waterAlwaysRender are only copied when saving and loading; SetWater sends
/// waterAnimates and waterAlwaysRenders instead.
/// </summary>
public bool waterAnimation;

public bool waterAlwaysRender;

/// <summary>
/// Any value other than None marks the tier as able to have shadows in SetQuality.
/// </summary>
public LightShadows shadowType;

public float shadowDistance;

/// <summary>
/// Sent to the terrain's heightmapMaximumLOD.
/// </summary>
public int lowTerrainLOD;

/// <summary>
/// Zero means the tier has no fancy water. A positive value marks the tier as able to have fancy
/// water and is sent to the WaterManager's "UpdateWater" handler.
/// </summary>
public int waterMode;

public bool waterAnimates;

public bool waterAlwaysRenders;

public LandscapeQuality()
{
}

/// <summary>
/// Returns a new base object holding copies of all eighteen fields. Every field is a value type, so
/// changes to the result do not reach this tier.
/// </summary>
public virtual LandscapeQualityBase PrepareForSerializer()
{
LandscapeQualityBase l;

l = new LandscapeQualityBase();
l.drawDistance = this.drawDistance;
l.treeDrawDistance = this.treeDrawDistance;
l.treeFadeLength = this.treeFadeLength;
l.treeBillboardDistance = this.treeBillboardDistance;
l.detailDrawDistance = this.detailDrawDistance;
l.detailDensity = this.detailDensity;
l.splatDrawDistance = this.splatDrawDistance;
l.maxTreeCount = this.maxTreeCount;
l.pixelError = this.pixelError;
l.fogLevel = this.fogLevel;
l.waterAnimation = this.waterAnimation;
l.waterAlwaysRender = this.waterAlwaysRender;
l.shadowType = this.shadowType;
l.shadowDistance = this.shadowDistance;
l.lowTerrainLOD = this.lowTerrainLOD;
l.waterMode = this.waterMode;
l.waterAnimates = this.waterAnimates;
l.waterAlwaysRenders = this.waterAlwaysRenders;
return l;
}

/// <summary>
/// Overwrites every field from s, which must not be null.
/// </summary>
public virtual  void  UpdateFromSerializer(LandscapeQualityBase s  )
{
this.drawDistance = s.drawDistance;
this.treeDrawDistance = s.treeDrawDistance;
this.treeFadeLength = s.treeFadeLength;
this.treeBillboardDistance = s.treeBillboardDistance;
this.detailDrawDistance = s.detailDrawDistance;
this.detailDensity = s.detailDensity;
this.splatDrawDistance = s.splatDrawDistance;
this.maxTreeCount = s.maxTreeCount;
this.pixelError = s.pixelError;
this.fogLevel = s.fogLevel;
this.waterAnimation = s.waterAnimation;
this.waterAlwaysRender = s.waterAlwaysRender;
this.shadowType = s.shadowType;
this.shadowDistance = s.shadowDistance;
this.lowTerrainLOD = s.lowTerrainLOD;
this.waterMode = s.waterMode;
this.waterAnimates = s.waterAnimates;
this.waterAlwaysRenders = s.waterAlwaysRenders;
}
}

[Serializable]
public class LandscapeQualityManager : MonoBehaviour
{
public LandscapeQualitySettings landscapeQualities;

public LandscapeQualityLevel currentQualityLevel;

public Light sunLite;

/// <summary>
/// Set again by each EnableShadows call from what the sun light actually ended up with.
/// UpdateCurrentQualityLevel passes it back in when the tier changes.
/// </summary>
public bool shadowsEnabled;

/// <summary>
/// Set again by each EnableFancyWater call and passed back in by UpdateCurrentQualityLevel, the
/// same way as shadowsEnabled.
/// </summary>
public bool waterEnabled;

/// <summary>
/// Set by SetQuality from the tier alone, whether or not shadows are switched on.
/// </summary>
public bool canHaveShadows;

public bool canHaveFancyWater;

public LandscapeQualityManager()
{
}

/// <summary>
/// Stores the level before applying it, because every later step reads currentQualityLevel.
/// </summary>
public virtual  void  SetQualityLevel(LandscapeQualityLevel theQualityLevel  )
{
this.currentQualityLevel = theQualityLevel;
this.UpdateCurrentQualityLevel();
}

/// <summary>
/// Passing true gives the light the current tier's shadow type; passing false gives it None. The
/// result comes from the light, so with a tier whose shadowType is None, EnableShadows(true) still
/// returns false.
/// </summary>
public virtual  bool  EnableShadows(bool shadowFlag  )
{
LandscapeQuality Q;

Q = this.GetQualitySettingsFromQualityLevel( this.currentQualityLevel );
if( shadowFlag ) {
this.SetShadows( Q.shadowType );
} else {
this.SetShadows( LightShadows.None );
}
if( ((int)this.sunLite.shadows) > 0 ) {
this.shadowsEnabled =  true;
} else {
this.shadowsEnabled =  false;
}
return this.shadowsEnabled;
}

/// <summary>
/// Any shadow type other than None switches to dual lightmaps and deferred lighting on the main
/// camera. None switches to single lightmaps and forward rendering.
/// </summary>
public virtual  void  SetShadows(LightShadows theShadowType  )
{
this.sunLite.shadows = theShadowType;
switch( theShadowType ) {
case LightShadows.None:
LightmapSettings.lightmapsMode = LightmapsMode.SingleLighting;
Camera.main.renderingPath = RenderingPath.Forward;
break;
default:
LightmapSettings.lightmapsMode = LightmapsMode.DualLighting;
Camera.main.renderingPath = RenderingPath.DeferredLighting;
break;
}
}

/// <summary>
/// Example: with tier waterMode 2 and waterFlag true, it calls SetWater(2) and waterEnabled becomes
/// true; with tier waterMode 0 it calls SetWater(0) and waterEnabled becomes false. SetWater's
/// return value plays no part in the result.
/// </summary>
public virtual  bool  EnableFancyWater(bool waterFlag  )
{
LandscapeQuality Q;

Q = this.GetQualitySettingsFromQualityLevel( this.currentQualityLevel );
if( waterFlag ) {
this.SetWater( Q.waterMode );
} else {
this.SetWater( 0 );
}
if( waterFlag && Q.waterMode > 0 ) {
this.waterEnabled =  true;
} else {
this.waterEnabled =  false;
}
return this.waterEnabled;
}

public virtual  bool  isWater()
{
// The returned GameObject is turned into a bool through Unity's implicit conversion, so the result
// is true only when an object with that name is found.
var waterFeatures = GameObject.Find( "Water Features" );
return waterFeatures;
}

public virtual  bool  SetWater(int mode  )
{
// Outside play mode, nothing is sent to the water.
if( !Application.isPlaying ) {
return  false;
}
// A scene without "Water Features" has no water to set.
if( !this.isWater() ) {
return  false;
}
// Finds the component by its type name string.
var waterManager = GameObject.Find( "Water Features" ).GetComponent( "WaterManager" );
if( waterManager == null ) {
return  false;
}
LandscapeQuality Q;

Q = this.GetQualitySettingsFromQualityLevel( this.currentQualityLevel );
// Sends the tier's animation and render flags before the mode, even when the mode is 0.
waterManager.SendMessage( "SetAnimation", Q.waterAnimates );
waterManager.SendMessage( "SetRender", Q.waterAlwaysRenders );
waterManager.SendMessage( "UpdateWater", mode );
return  true;
}

/// <summary>
/// Sets the two capability flags and pushes the tier's values to the camera, the fog, the terrain
/// and the shadow distance. It does not change the sun's shadows or the water mode.
/// </summary>
public virtual  void  SetQuality(LandscapeQualityLevel theQualityLevel  )
{
LandscapeQuality Q;

Q = this.GetQualitySettingsFromQualityLevel( theQualityLevel );
if( ((int)Q.shadowType) > 0 ) {
this.canHaveShadows =  true;
} else {
this.canHaveShadows =  false;
}
if( Q.waterMode > 0 ) {
this.canHaveFancyWater =  true;
} else {
this.canHaveFancyWater =  false;
}
Camera.main.farClipPlane = Q.drawDistance;
RenderSettings.fogDensity = Q.fogLevel;
Terrain.activeTerrain.treeDistance = Q.treeDrawDistance;
Terrain.activeTerrain.treeBillboardDistance = Q.treeBillboardDistance;
Terrain.activeTerrain.treeCrossFadeLength = Q.treeFadeLength;
Terrain.activeTerrain.detailObjectDistance = Q.detailDrawDistance;
Terrain.activeTerrain.detailObjectDensity = Q.detailDensity;
Terrain.activeTerrain.basemapDistance = Q.splatDrawDistance;
Terrain.activeTerrain.heightmapPixelError = Q.pixelError;
Terrain.activeTerrain.treeMaximumFullLODCount = Q.maxTreeCount;
Terrain.activeTerrain.heightmapMaximumLOD = Q.lowTerrainLOD;
// Makes the terrain take up the new settings.
Terrain.activeTerrain.Flush();
QualitySettings.shadowDistance = Q.shadowDistance;
}

/// <summary>
/// Shadows and water are applied after SetQuality, from the flags they last wrote. Example: shadows
/// on, then a tier with shadowType None gives a light with None, so shadowsEnabled becomes false. A
/// later move to a higher tier then calls EnableShadows(false), and shadows stay off. Water behaves
/// the same way with waterMode 0.
/// </summary>
public virtual  void  UpdateCurrentQualityLevel()
{
this.SetQuality( this.currentQualityLevel );
this.EnableFancyWater( this.waterEnabled );
this.EnableShadows( this.shadowsEnabled );
}

/// <summary>
/// Indices 0 to 5 go from fastest to fantastic. Any other index is ignored.
/// </summary>
public virtual  void  SetLandscapeQualityByIndex(int qualIndex  )
{
switch( qualIndex ) {
case 0:
this.SetQualityLevel( LandscapeQualityLevel.fastest );
break;
case 1:
this.SetQualityLevel( LandscapeQualityLevel.fast );
break;
case 2:
this.SetQualityLevel( LandscapeQualityLevel.simple );
break;
case 3:
this.SetQualityLevel( LandscapeQualityLevel.good );
break;
case 4:
this.SetQualityLevel( LandscapeQualityLevel.beautiful );
break;
case 5:
this.SetQualityLevel( LandscapeQualityLevel.fantastic );
break;
default:
break;
}
}

/// <summary>
/// Same mapping as SetLandscapeQualityByIndex, but it first sets Unity's global quality level to
/// the matching value.
/// </summary>
public virtual  void  SetQualityByIndex(int qualIndex  )
{
switch( qualIndex ) {
case 0:
QualitySettings.currentLevel = QualityLevel.Fastest;
this.SetQualityLevel( LandscapeQualityLevel.fastest );
break;
case 1:
QualitySettings.currentLevel = QualityLevel.Fast;
this.SetQualityLevel( LandscapeQualityLevel.fast );
break;
case 2:
QualitySettings.currentLevel = QualityLevel.Simple;
this.SetQualityLevel( LandscapeQualityLevel.simple );
break;
case 3:
QualitySettings.currentLevel = QualityLevel.Good;
this.SetQualityLevel( LandscapeQualityLevel.good );
break;
case 4:
QualitySettings.currentLevel = QualityLevel.Beautiful;
this.SetQualityLevel( LandscapeQualityLevel.beautiful );
break;
case 5:
QualitySettings.currentLevel = QualityLevel.Fantastic;
this.SetQualityLevel( LandscapeQualityLevel.fantastic );
break;
default:
break;
}
}

/// <summary>
/// Maps a level to the tier of the same name in landscapeQualities and returns null for any other
/// value.
/// </summary>
public virtual  LandscapeQuality GetQualitySettingsFromQualityLevel(LandscapeQualityLevel theQualityLevel  )
{
LandscapeQuality lq;

switch( theQualityLevel ) {
case LandscapeQualityLevel.fastest:
lq = this.landscapeQualities.fastest;
break;
case LandscapeQualityLevel.fast:
lq = this.landscapeQualities.fast;
break;
case LandscapeQualityLevel.simple:
lq = this.landscapeQualities.simple;
break;
case LandscapeQualityLevel.good:
lq = this.landscapeQualities.good;
break;
case LandscapeQualityLevel.beautiful:
lq = this.landscapeQualities.beautiful;
break;
case LandscapeQualityLevel.fantastic:
lq = this.landscapeQualities.fantastic;
break;
default:
lq = null;
break;
}
return lq;
}
}

[Serializable]
public class LandscapeQualitySettings
{
public LandscapeQuality fastest;

public LandscapeQuality fast;

public LandscapeQuality simple;

public LandscapeQuality good;

public LandscapeQuality beautiful;

public LandscapeQuality fantastic;

public LandscapeQualitySettings()
{
}

/// <summary>
/// Each of the six tiers must be non-null, since each one is copied in turn.
/// </summary>
public virtual LandscapeQualitySettingsBase PrepareForSerializer()
{
LandscapeQualitySettingsBase L;

L = new LandscapeQualitySettingsBase();
L.fastest = this.fastest.PrepareForSerializer();
L.fast = this.fast.PrepareForSerializer();
L.simple = this.simple.PrepareForSerializer();
L.good = this.good.PrepareForSerializer();
L.beautiful = this.beautiful.PrepareForSerializer();
L.fantastic = this.fantastic.PrepareForSerializer();
return L;
}

public virtual  void  UpdateFromSerializer(LandscapeQualitySettingsBase s  )
{
UnityEngine.Debug.Log( "UpdateFS" );
this.fastest.UpdateFromSerializer( s.fastest );
this.fast.UpdateFromSerializer( s.fast );
this.simple.UpdateFromSerializer( s.simple );
this.good.UpdateFromSerializer( s.good );
this.beautiful.UpdateFromSerializer( s.beautiful );
this.fantastic.UpdateFromSerializer( s.fantastic );
}
}
