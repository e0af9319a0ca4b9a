// XNA 3.1's SpriteBatch enums, which MonoGame 3.8 lacks: compiled into the game beside
// Xna31Adapter.cs and into the level editor's XNA stand-in (stubs/).
namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// XNA 3.1's blend choice for SpriteBatch.Begin.
    /// </summary>
    public enum SpriteBlendMode
    {
        None,
        AlphaBlend,
        Additive
    }

    /// <summary>
    /// XNA 3.1's device-state choice for SpriteBatch.Begin; MonoGame always restores its state.
    /// </summary>
    public enum SaveStateMode
    {
        None,
        SaveState
    }
}
