/// <summary>
/// A mission that ends with the player approaching a place.
/// </summary>
[System.Serializable]
public abstract class PlayerApproachMission : Ep2Mission
{
	public float GetBlipDistance()
	{
		throw new System.NotImplementedException();
	}
}
