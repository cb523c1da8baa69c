/*
 * Serializable concrete subclass of CarcassBase that adds no members of its own.
 */
using UnityEngine;

[System.Serializable]
public class Carcass : CarcassBase {
}
