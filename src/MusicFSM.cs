using System.Collections;
using UnityEngine;

/// <summary>
/// Background music driven by MusicEvents, plus short named blip tracks.
/// </summary>
[System.Serializable]
public class MusicFSM : MonoBehaviour
{
	public static MusicFSM main;

	private float volume = 0.8f;

	public void Awake()
	{
		main = this;
		SetVolume(PlayerPrefs.GetFloat("Music Volume", 0.8f));
	}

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
		return volume;
	}

	public void SetVolume(float volume)
	{
		this.volume = Mathf.Clamp01(volume);
		if (audio) audio.volume = this.volume;
	}
}
