// A stand-in for XNA 3.1, for the level editor's build under Mono: the graphics device, its
// render and sampler states, SpriteBatch, BasicEffect, vertex types, textures and fonts. They keep
// the values set on them and draw nothing; only the members that the editor, ContentHolder and
// the game's src/ call are here.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
    public enum SpriteSortMode
    {
        Deferred
    }

    [Flags]
    public enum SpriteEffects
    {
        None = 0,
        FlipVertically = 2
    }

    public enum Blend
    {
        One,
        SourceAlpha,
        InverseSourceAlpha
    }

    public enum TextureAddressMode
    {
        Wrap
    }

    public enum PrimitiveType
    {
        LineStrip,
        TriangleList
    }

    public enum DeviceType
    {
        Hardware
    }

    /// <summary>
    /// The display adapter a device is created on; there is only the default one.
    /// </summary>
    public class GraphicsAdapter
    {
        private static readonly GraphicsAdapter defaultAdapter = new GraphicsAdapter();

        private GraphicsAdapter()
        {
        }

        public static GraphicsAdapter DefaultAdapter
        {
            get { return defaultAdapter; }
        }
    }

    /// <summary>
    /// The back buffer's settings given to a new GraphicsDevice.
    /// </summary>
    public class PresentationParameters
    {
        public int BackBufferWidth { get; set; }
        public int BackBufferHeight { get; set; }
    }

    /// <summary>
    /// The blend settings a device keeps between draws.
    /// </summary>
    public class RenderState
    {
        public bool AlphaBlendEnable { get; set; }
        public Blend SourceBlend { get; set; }
        public Blend DestinationBlend { get; set; }
    }

    /// <summary>
    /// How one texture stage samples outside 0..1.
    /// </summary>
    public class SamplerState
    {
        public TextureAddressMode AddressU { get; set; }
        public TextureAddressMode AddressV { get; set; }
    }

    /// <summary>
    /// The device's texture stages, indexed from 0.
    /// </summary>
    public class SamplerStateCollection
    {
        private readonly SamplerState[] states = { new SamplerState(), new SamplerState(),
                                                   new SamplerState(), new SamplerState() };

        public SamplerState this[int index]
        {
            get { return states[index]; }
        }
    }

    /// <summary>
    /// A device that keeps its states and draws nothing.
    /// </summary>
    public class GraphicsDevice
    {
        private readonly RenderState renderState = new RenderState();
        private readonly SamplerStateCollection samplerStates = new SamplerStateCollection();

        public GraphicsDevice(GraphicsAdapter adapter, DeviceType deviceType, IntPtr renderWindowHandle,
                              PresentationParameters presentationParameters)
        {
        }

        public RenderState RenderState
        {
            get { return renderState; }
        }

        public SamplerStateCollection SamplerStates
        {
            get { return samplerStates; }
        }

        public VertexDeclaration VertexDeclaration { get; set; }

        public void Clear(Color color)
        {
        }

        public void DrawUserPrimitives<T>(PrimitiveType primitiveType, T[] vertexData, int vertexOffset,
                                          int primitiveCount) where T : struct
        {
        }

        public void Present()
        {
        }
    }

    /// <summary>
    /// A blank texture of a given size.
    /// </summary>
    public class Texture2D
    {
        internal Texture2D(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; private set; }
        public int Height { get; private set; }
    }

    /// <summary>
    /// A fixed-width font: each character is CHAR_WIDTH wide and each line LINE_SPACING high.
    /// </summary>
    public class SpriteFont
    {
        private const int CHAR_WIDTH = 10;
        private const int LINE_SPACING = 20;

        internal SpriteFont()
        {
        }

        /// <summary>
        /// The longest line's width by the number of lines times LINE_SPACING.
        /// </summary>
        public Vector2 MeasureString(string text)
        {
            string[] lines = text.Split('\n');
            int longest = 0;
            foreach (string line in lines)
            {
                longest = Math.Max(longest, line.TrimEnd('\r').Length);
            }
            return new Vector2(longest * CHAR_WIDTH, lines.Length * LINE_SPACING);
        }
    }

    /// <summary>
    /// A sprite renderer that accepts XNA 3.1's calls and draws nothing.
    /// </summary>
    public class SpriteBatch
    {
        public SpriteBatch(GraphicsDevice graphicsDevice)
        {
        }

        public void Begin()
        {
        }

        public void Begin(SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode,
                          Matrix transformMatrix)
        {
        }

        public void End()
        {
        }

        public void Draw(Texture2D texture, Vector2 position, Color color)
        {
        }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Color color)
        {
        }

        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color,
                         float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
        }

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color,
                               float rotation, Vector2 origin, float scale, SpriteEffects effects,
                               float layerDepth)
        {
        }
    }

    /// <summary>
    /// XNA 3.1's pool of shared effect parameters; BasicEffect takes one (or null).
    /// </summary>
    public class EffectPool
    {
    }

    /// <summary>
    /// One pass of a technique, begun and ended around its draws.
    /// </summary>
    public class EffectPass
    {
        public void Begin()
        {
        }

        public void End()
        {
        }
    }

    /// <summary>
    /// A technique: the passes an effect draws with (one here).
    /// </summary>
    public class EffectTechnique
    {
        private readonly EffectPass[] passes = { new EffectPass() };

        public IEnumerable<EffectPass> Passes
        {
            get { return passes; }
        }
    }

    /// <summary>
    /// XNA 3.1's built-in effect, which keeps its settings and shades nothing.
    /// </summary>
    public class BasicEffect : IDisposable
    {
        private readonly EffectTechnique technique = new EffectTechnique();

        public BasicEffect(GraphicsDevice device, EffectPool effectPool)
        {
        }

        public Matrix World { get; set; }
        public Matrix View { get; set; }
        public Matrix Projection { get; set; }
        public Texture2D Texture { get; set; }
        public bool TextureEnabled { get; set; }
        public bool LightingEnabled { get; set; }
        public bool VertexColorEnabled { get; set; }

        public EffectTechnique CurrentTechnique
        {
            get { return technique; }
        }

        public void Begin()
        {
        }

        public void End()
        {
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// One field of a vertex layout; the stand-in keeps no details.
    /// </summary>
    public struct VertexElement
    {
    }

    /// <summary>
    /// A vertex layout set on the device before user primitives are drawn.
    /// </summary>
    public class VertexDeclaration : IDisposable
    {
        public VertexDeclaration(GraphicsDevice graphicsDevice, VertexElement[] elements)
        {
        }

        public void Dispose()
        {
        }
    }

    public struct VertexPositionColor
    {
        public static readonly VertexElement[] VertexElements = new VertexElement[2];

        public Vector3 Position;
        public Color Color;

        public VertexPositionColor(Vector3 position, Color color)
        {
            Position = position;
            Color = color;
        }
    }

    public struct VertexPositionTexture
    {
        public Vector3 Position;
        public Vector2 TextureCoordinate;
    }

    public struct VertexPositionColorTexture
    {
        public static readonly VertexElement[] VertexElements = new VertexElement[3];

        public Vector3 Position;
        public Color Color;
        public Vector2 TextureCoordinate;

        public VertexPositionColorTexture(Vector3 position, Color color, Vector2 textureCoordinate)
        {
            Position = position;
            Color = color;
            TextureCoordinate = textureCoordinate;
        }
    }
}
