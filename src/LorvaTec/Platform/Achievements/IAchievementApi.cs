/*
 * Abstracts an achievements backend that can initialize, unlock, query unlock state and shut down.
 */
namespace LorvaTec.Platform.Achievements
{
	public interface IAchievementApi
	{
		bool Init();
		void UnlockAchievement(Achievement achievement);
		bool IsAchievementUnlocked(Achievement achievement);
		void ShutDown();
	}
}
