/// <summary>
/// Which runs count toward a mission: any run, map runs only or endless runs only.
/// </summary>
public enum MissionGameType
{
	Any,
	Map,
	Endless
}
