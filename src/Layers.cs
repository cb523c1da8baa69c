/*
 * Gives names to the layer numbers this project uses and builds layer bitmasks from arrays of
 * them.
 */
using System;
using UnityScript.Lang;
using UnityEngine;

[Serializable]
public class Layers : MonoBehaviour
{
public static int ignoreRaycast = 2;

public static int scent = 8;

public static int compass = 9;

public static int npcCreatures = 10;

public static int Player = 11;

public static int scape = 12;

public static int actionZones = 13;

public static int autopilotZones = 14;

public static int ui = 15;

public static int obstacles = 16;

public static int scentPlume = 17;

public Layers()
{
}

public static LayerMask CreateInclusiveMask(int[] layers  )
{
int i;
int mask;

i = 0;
mask = 0;
for( ; (i < layers.Length);  )
{
// Each layer sets bit (layer & 31), so a number above 31 wraps around. Layers 11 and 16 give 2048
// | 65536 = 67584. An empty array gives 0.
mask |= (1 << (layers[i] & 31));
i++;
}
return mask;
}

public static LayerMask CreateExclusiveMask(int[] layers  )
{
int i;
int mask;

i = 0;
mask = 0;
for( ; (i < layers.Length);  )
{
mask |= (1 << (layers[i] & 31));
i++;
}
// Inverts the mask so it covers every layer except those listed. An empty array gives -1, which
// covers all layers.
return ~mask;
}
}
