/*
 * Uses an untextured BasicEffect that takes its colors from the vertices, with a projection that
 * maps pixel coordinates to the screen. DrawLines renders one vertex array as a single line strip
 * on the device held by GameGraphics, so GameGraphics.Initialize must have run first.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LevelEditor
{
    /// <summary>
    /// Draws connected lines as user primitives in screen space.
    /// </summary>
    public class LineDrawer : IDisposable
    {
        protected BasicEffect effect;
        protected VertexDeclaration decl;

        public LineDrawer(GraphicsDevice device, int width, int height)
        {
            effect = new BasicEffect(device, null);
            effect.View = Matrix.Identity;
            // Top is 0 and bottom is height, so (0,0) is the top-left pixel and y grows downward,
            // matching SpriteBatch screen coordinates.
            effect.Projection = Matrix.CreateOrthographicOffCenter(0, width, height, 0, 0, 1);
            effect.TextureEnabled = false;
            effect.LightingEnabled = false;
            effect.VertexColorEnabled = true;
            decl = new VertexDeclaration(device, VertexPositionColor.VertexElements);
        }

        public void Dispose()
        {
            effect.Dispose();
            decl.Dispose();
        }

        public void DrawLines(VertexPositionColor[] lineList, SpriteBlendMode blendMode)
        {
            GraphicsDevice device = GameGraphics.Instance.Device;

            device.VertexDeclaration = decl;
            // Blend factors are set only for AlphaBlend and Additive; None turns blending off, and
            // any other mode keeps whatever factors the device already had.
            device.RenderState.AlphaBlendEnable = (blendMode != SpriteBlendMode.None);
            if (blendMode == SpriteBlendMode.AlphaBlend)
            {
                device.RenderState.SourceBlend = Blend.SourceAlpha;
                device.RenderState.DestinationBlend = Blend.InverseSourceAlpha;
            }
            else if (blendMode == SpriteBlendMode.Additive)
            {
                device.RenderState.SourceBlend = Blend.One;
                device.RenderState.DestinationBlend = Blend.One;
            }

            effect.Begin();
            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Begin();

                // A strip of n vertices has n-1 segments, so 5 vertices draw 4 connected lines.
                device.DrawUserPrimitives<VertexPositionColor>(PrimitiveType.LineStrip, lineList, 0,
                    lineList.Length - 1);

                pass.End();
            }
            effect.End();
        }
    }
}
