using UnityEngine;

/// <summary>
/// Marks a rendezvous site of the final journey.
/// </summary>
[System.Serializable]
public class Rendezvous : MonoBehaviour
{
}
