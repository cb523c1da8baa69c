using System.Collections;
using UnityEngine;

/// <summary>
/// Background music driven by MusicEvents, plus short named blip tracks.
/// </summary>
[System.Serializable]
public class MusicFSM : MonoBehaviour
{
	public static MusicFSM main;

	public void RegisterEvent(MusicEvent e)
	{
		throw new System.NotImplementedException();
	}

	public void BlipTrack(string track)
	{
		throw new System.NotImplementedException();
	}

	public IEnumerator WaitUntilCanPlayMusic()
	{
		throw new System.NotImplementedException();
	}

	public float GetVolume()
	{
		throw new System.NotImplementedException();
	}

	public void SetVolume(float volume)
	{
		throw new System.NotImplementedException();
	}
}
