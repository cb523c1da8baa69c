/*
 * Serializable concrete subclass of CattleRanchBase that adds no members of its own.
 */
using UnityEngine;

[System.Serializable]
public class CattleRanch : CattleRanchBase {
}
