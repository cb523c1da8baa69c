[System.Serializable]
public class GrowPupsMission : Ep2Mission
{
	public static GrowPupsMission Main = new GrowPupsMission();
}
