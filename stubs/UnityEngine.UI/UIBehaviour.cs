// Plain stand-in for Unity's UI package (UnityEngine.UI / EventSystems base class), not the real package.
using UnityEngine;

namespace UnityEngine.EventSystems
{
    /// <summary>Base of the UI components.</summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
    }
}
