using System.Collections;
using UnityEngine;

/// <summary>
/// Background music driven by MusicEvents, plus short named blip tracks.
/// </summary>
[System.Serializable]
public class MusicFSM : MonoBehaviour
{
	public static MusicFSM main;

	// The blip tracks, found by clip name ("Major Danger", the dialogs' musicTrack).
	public AudioClip[] tracks = new AudioClip[0];

	private float volume = 0.8f;
	private float blipEnd;
	private bool musicPending;

	public void Awake()
	{
		main = this;
		SetVolume(PlayerPrefs.GetFloat("Music Volume", 0.8f));
	}

	/// <summary>
	/// SetPendingMusic stops the music and holds off new tracks while the ending waits for its own.
	/// </summary>
	public void RegisterEvent(MusicEvent e)
	{
		if (e == MusicEvent.SetPendingMusic) {
			musicPending = true;
			if (audio) audio.Stop();
		}
	}

	public void BlipTrack(string track)
	{
		if (musicPending || !audio) return;
		for (int i = 0; i < tracks.Length; i++) {
			if (tracks[i] && tracks[i].name == track) {
				audio.PlayOneShot(tracks[i]);
				blipEnd = Time.time + tracks[i].length;
				return;
			}
		}
		Debug.Log("No music track " + track);
	}

	/// <summary>
	/// Yields until the blip track playing has ended.
	/// </summary>
	public IEnumerator WaitUntilCanPlayMusic()
	{
		while (Time.time < blipEnd)
			yield return null;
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
