using UnityEngine;

/// <summary>
/// Quit confirmation of the options menu; enabling it opens it.
/// </summary>
[System.Serializable]
public class QuitWindow : MonoBehaviour
{
}
