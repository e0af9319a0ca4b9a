/*
 * Keeps one shared set of graphics objects, which Initialize builds from a device and a screen
 * size. Instance is null until Initialize runs, and both drawers read the device from it while
 * drawing.
 */
using Microsoft.Xna.Framework.Graphics;

namespace LevelEditor
{
    public class GameGraphics
    {
        public GraphicsDevice Device { get; private set; }

        public SpriteBatch SpriteBatch { get; private set; }

        public PolygonDrawer PolygonDrawer { get; private set; }

        public LineDrawer LineDrawer { get; private set; }

        public static void Initialize(GraphicsDevice device, 
                                      int width, int height)
        {
            instance = new GameGraphics();
            instance.Device = device;
            instance.SpriteBatch = new SpriteBatch(device);
            // Both drawers get the same width and height, which set their pixel-space projections.
            instance.PolygonDrawer = new PolygonDrawer(device, width, height);
            instance.LineDrawer = new LineDrawer(device, width, height);
        }

        private GameGraphics() {}

        private static GameGraphics instance;
        public static GameGraphics Instance 
        { get { return instance; } }
    }
}
