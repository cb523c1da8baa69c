/// <summary>
/// Serializable component adding nothing to what it inherits from WolfPelts_.
/// </summary>
[System.Serializable]
public class WolfPelts : WolfPelts_
{
    public WolfPelts()
    {
    }
}
