// Plain stand-in for the Vocario package's Layer enum, not the real package.
// SoundOnCollision plays a sound only for GameObject layers numbered up to LeftHand.
namespace Vocario
{
    public enum Layer
    {
        /// <summary>The first user layer (0..7 are Unity's built-in layers).</summary>
        LeftHand = 8
    }
}
