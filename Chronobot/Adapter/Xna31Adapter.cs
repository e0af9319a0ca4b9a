// Adapter for the XNA 3.1 members that MonoGame 3.8 lacks, so that the first commit's src/
// compiles unchanged against MonoGame. It lies outside src/ because the level editor compiles
// src/ against its own XNA stand-in (stubs/). The enums are in Xna31Enums.cs, which the stand-in
// compiles too.
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Graphics
{
    public static class SpriteBatchXna31Extensions
    {
        /// <summary>
        /// XNA 3.1's Begin, mapped to MonoGame's Begin with the matching BlendState. XNA 3.1's
        /// AlphaBlend blends straight alpha, as the content is built (PremultiplyAlpha=False).
        /// </summary>
        public static void Begin(this SpriteBatch sb, SpriteBlendMode blendMode, SpriteSortMode sortMode,
                                 SaveStateMode stateMode, Matrix transformMatrix)
        {
            BlendState blend = BlendState.NonPremultiplied;
            if (blendMode == SpriteBlendMode.None)
                blend = BlendState.Opaque;
            else if (blendMode == SpriteBlendMode.Additive)
                blend = BlendState.Additive;
            sb.Begin(sortMode, blend, null, null, null, null, transformMatrix);
        }
    }
}

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// XNA 3.1's GamerServices namespace, which MapTile, Loss and TutorialLevel import but use
    /// nothing from; MonoGame has no such namespace.
    /// </summary>
    internal static class GamerServicesNamespace
    {
    }
}
