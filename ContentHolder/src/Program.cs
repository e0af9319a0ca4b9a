/*
 * Program whose entry point is empty, so running it does nothing.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ContentHolder
{
    public class Program
    {
        private static void Main()
        {
        }
    }
}
