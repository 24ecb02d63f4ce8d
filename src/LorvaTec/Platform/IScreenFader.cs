/*
 * Declares fading the screen in or out over a given time.
 */
namespace LorvaTec.Platform
{
	public interface IScreenFader
	{
		void StartFading(bool fadeIn, float time);
	}
}
