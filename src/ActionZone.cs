/*
 * Serializable concrete subclass of ActionZoneBase that adds no members of its own.
 */
using UnityEngine;

[System.Serializable]
public class ActionZone : ActionZoneBase {
}
