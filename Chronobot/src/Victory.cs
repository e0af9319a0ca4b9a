using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace Chronobot
{
    /// <summary>
    /// A win condition of a level; draws the win panel once the level is won. The twin of Loss.
    /// </summary>
    public abstract class Victory : ISaveable
    {
        /// <summary>
        /// Starts at ORIG_ANIM so the panel begins 800 pixels left of its resting place.
        /// </summary>
        protected int anim = ORIG_ANIM;

        protected const int ORIG_ANIM = -800;
        private static Texture2D endwin;
        public static Texture2D continues;
        public static Texture2D continuens;
        public abstract bool checkWin(Level thisLevel);

        /// <summary>
        /// The objective shown on the level's briefing screen.
        /// </summary>
        public abstract string ObjectiveMessage();

        public abstract void LoadState(Reader r);
        public abstract void SaveState(Writer w);

        public static void LoadContent(ContentManager manager)
        {
            endwin = manager.Load<Texture2D>("images//winmenu");
            continues = manager.Load<Texture2D>("images//continueS");
            continuens = manager.Load<Texture2D>("images//continueNS");
        }

        /// <summary>
        /// Dims the scene and slides the win panel in from the left, 20 pixels per draw call, with
        /// the continue button at (325, 350) lit under the mouse.
        /// </summary>
        public void draw(SpriteBatch sb)
        {
            sb.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None, GameEngine.ScaleMatrix);
            if (anim < 0)
                anim += 20;
            Color temp = Color.White;
            temp.A = 178;
            sb.Draw(GameEngine.blackBackgroud, new Vector2(0, 0), null,
                            temp, 0, new Vector2(0, 0), 1f, SpriteEffects.None, .5f);
            sb.Draw(endwin, new Vector2(-400 + anim, 225), Color.White);
            MouseState mouse = MouseMapped.GetState();
            // Same inclusive hit test as Level.Update uses for the click.
            if (mouse.X >= 325 && mouse.X <= 325 + continuens.Width && mouse.Y >= 350 && mouse.Y <= 350 + continuens.Height)
                sb.Draw(continues, new Vector2(325, 350), Color.White);
            else
                sb.Draw(continuens, new Vector2(325, 350), Color.White);
            sb.End();
        }
    }
}
