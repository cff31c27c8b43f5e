/// <summary>
/// Serializable record pairing a ClubType with a length and three name strings.
/// </summary>
[System.Serializable]
public class ClubData
{
	public ClubType type;

	public float length;

	public string clubName;

	public string clubUIName;

	public string clubObjName;
}
