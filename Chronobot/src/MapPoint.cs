/*
 * Wraps an XNA Point as read-only X and Y coordinates that can be saved and restored through
 * ISaveable.
 */
using Microsoft.Xna.Framework;

namespace Chronobot
{
    public class MapPoint : ISaveable
    {
        private Point p;

        public int X { get { return p.X; } }
        public int Y { get { return p.Y; } }

        public MapPoint()
        {
            p = new Point();
        }

        public MapPoint(int x, int y)
        {
            p = new Point(x, y);
        }



        public void SaveState(Writer w)
        {
            w.Write(p.X);
            w.Write(p.Y);
        }

        /// <summary>
        /// Reads X then Y, the same order SaveState writes them, so the two must stay in step.
        /// </summary>
        public void LoadState(Reader r)
        {
            p.X = r.ReadInt32();
            p.Y = r.ReadInt32();
        }
    }
}
