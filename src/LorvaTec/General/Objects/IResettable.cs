/*
 * Declares a single Reset method for objects that can reset themselves.
 */
namespace LorvaTec.General.Objects
{
	public interface IResettable
	{
		void Reset();
	}
}
