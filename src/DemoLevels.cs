using UnityEngine;

/// <summary>
/// Build indices of the multiplayer maps (0 is the splash).
/// </summary>
public class DemoLevels
{
	public const int teaser_level = 1;
	public const int main_level = 2;
	public const int teaser_level_snow = 3;
}
