/*
 * Defines a lose screen shared by every loss rule, while each subclass decides when a level counts
 * as lost. The screen dims the scene, slides its panel in from the left, and swaps the continue
 * button's texture while the mouse is over it. LoadContent must run before draw, because draw uses
 * the static textures it fills.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace Chronobot
{
    public abstract class Loss : ISaveable
    {
        /// <summary>
        /// Starts at -800 and rises by 20 per draw until it reaches 0, so the panel moves from
        /// x=-1200 to x=-400 over 40 draws.
        /// </summary>
        protected int anim = origAnim;

        protected const int origAnim = -800;
        private static Texture2D endloss;
        public static Texture2D continues;
        public static Texture2D continuens;
        public abstract bool checkLoss(Level thisLevel);

        public abstract void LoadState(Reader r);
        public abstract void SaveState(Writer w);

        public static void LoadContent(ContentManager manager)
        {
            endloss = manager.Load<Texture2D>("images//losemenu");
            continues = manager.Load<Texture2D>("images//continueS");
            continuens = manager.Load<Texture2D>("images//continueNS");
        }
        public void draw(SpriteBatch sb)
        {
            sb.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None, GameEngine.ScaleMatrix);
            if (anim < 0)
                anim += 20;
            Color temp = Color.White;
            // An alpha of 178 out of 255 lets the darkened level show through the black overlay.
            temp.A = 178;
            sb.Draw(GameEngine.blackBackgroud, new Vector2(0, 0), null,
                            temp, 0, new Vector2(0, 0), 1f, SpriteEffects.None, .5f);
            sb.Draw(endloss, new Vector2(-400 + anim, 225), Color.White);
            MouseState mouse = MouseMapped.GetState();
            // The hover box is taken from the continuens size and is also used for the continues
            // texture.
            if (mouse.X >= 325 && mouse.X <= 325 + continuens.Width && mouse.Y >= 350 && mouse.Y <= 350 + continuens.Height)
                sb.Draw(continues, new Vector2(325, 350), Color.White);
            else
                sb.Draw(continuens, new Vector2(325, 350), Color.White);
            sb.End();
        }
    }

    public class DefaultLoss : Loss
    {
        public DefaultLoss()
            : base()
        {
            anim = origAnim;
        }
        public override bool checkLoss(Level thisLevel)
        {
            // A loss here depends only on the bot's state on the board.
            return thisLevel.board.isBotDead();
        }

        public override void LoadState(Reader r)
        {
        }

        public override void SaveState(Writer w)
        {
        }
    }
}
