/*
 * Short-backed plugin verbs numbered 1 to 5, so zero is unnamed.
 */
namespace Gardalia.Objects
{
	public enum PluginVerb : short
	{
		Open = 1,
		Editor = 2,
		Viewer = 3,
		MusicPlayer = 4,
		VideoPlayer = 5
	}
}
