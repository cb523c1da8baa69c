/// <summary>
/// Describes one save file: its list label, date, file name, folder and format.
/// </summary>
[System.Serializable]
public class SaveDescriptor
{
	public string PrettyName;
	public string Modified;
	public string SaveName;
	public string Path;
	public WQEpisode SaveFormat;
	public WQEpisode Episode;
}
