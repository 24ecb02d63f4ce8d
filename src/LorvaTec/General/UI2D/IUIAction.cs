/*
 * Declares one action that receives the Transform it should work under.
 */
using UnityEngine;

namespace LorvaTec.General.UI2D
{
	public interface IUIAction
	{
		void Action(Transform parent);
	}
}
