/// <summary>
/// store platform to allow special behaviour on builds
/// </summary>
namespace LorvaTec.Platform
{
	/// <summary>
	/// UNKNOWN is the default when no store is set.
	/// </summary>
	public enum TargetStorePlatform
	{
		UNKNOWN, STEAM, VIVEPORT, OCULUS, PS4_SIEE, PS4_SIEA, WIN10, QUEST, SWITCH, XBOXONE
	}
}
