/*
 * Renders textured triangle lists in pixel coordinates, placing them with a world transform built
 * from position, angle and scale. Each call copies the caller's vertices into the shared verts
 * buffer with one tint color, sets blending and wrap sampling on GameGraphics' device, and draws
 * the buffer. The buffer is then cleared, so it is empty between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LevelEditor
{
    /// <summary>
    /// Used to draw user primitives within the game.
    /// Draws textured polygons as triangle lists.
    /// </summary>
    public class PolygonDrawer : IDisposable
    {
        protected BasicEffect effect;
        protected VertexDeclaration decl;
        /// <summary>
        /// Scratch buffer reused by every DrawPolygons call; it is filled and emptied within each
        /// call.
        /// </summary>
        protected List<VertexPositionColorTexture> verts = new List<VertexPositionColorTexture>();


        public PolygonDrawer(GraphicsDevice device, int width, int height)
        {
            effect = new BasicEffect(device, null);
            effect.View = Matrix.Identity;
            effect.Projection = Matrix.CreateOrthographicOffCenter(0, width, height, 0, 0, 1);
            effect.TextureEnabled = true;
            effect.LightingEnabled = false;
            effect.VertexColorEnabled = true;
            decl = new VertexDeclaration(device, VertexPositionColorTexture.VertexElements);
        }


        public void Dispose()
        {
            effect.Dispose();
            decl.Dispose();
        }

        public void DrawPolygons(Vector2 position, float angle, float scale, Texture2D texture, VertexPositionTexture[] vertices, Color tint, SpriteBlendMode blendMode)
        {

            // XNA multiplies row vectors, so vertices are rotated about their local origin, then
            // scaled, then moved; with angle 0, scale 2 and position (10,5), the point (1,1) lands
            // at (12,7).
            effect.World = Matrix.CreateRotationZ(angle) * Matrix.CreateScale(scale) * Matrix.CreateTranslation(new Vector3(position, 0));

            effect.Texture = texture;


            GraphicsDevice device = GameGraphics.Instance.Device;

            //Initialize Device
            device.VertexDeclaration = decl;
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
            // Wrap addressing repeats the texture when coordinates fall outside 0 to 1, so a
            // polygon can tile its texture.
            device.SamplerStates[0].AddressU = TextureAddressMode.Wrap;
            device.SamplerStates[0].AddressV = TextureAddressMode.Wrap;

            //Translate all vertices to verbose format
            foreach (VertexPositionTexture vert in vertices)
            {
                verts.Add(new VertexPositionColorTexture(vert.Position, tint, vert.TextureCoordinate));
            }

            effect.Begin();
            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Begin();
                // Every three vertices form one triangle, so 6 vertices draw 2 triangles, and any
                // one or two leftover vertices are not drawn.
                device.DrawUserPrimitives<VertexPositionColorTexture>(PrimitiveType.TriangleList, verts.ToArray(), 0, vertices.Length / 3);
                pass.End();
            }
            effect.End();


            // Without this, the next call would draw this call's vertices along with its own.
            verts.Clear();
        }
    }
}
