/*
 * Slow enemy with a fixed speed and a two-frame animation. LoadContent must run before Draw,
 * because both frames are static textures.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Chronobot {
    public class ScoutEnemy : Enemy {
        private const float SCOUT_SPEED = 1.0f; //tiles per second
        private static Texture2D scout1; //appears early in scout animation
        private static Texture2D scout2; //appears late in scout animation
        public ScoutEnemy(Vector2 pos, Vector2 direction, Rectangle b, Board bd) : base(pos, direction, b, bd) {
            // Converts tiles per second into board units through ScaleFactor; for example, a
            // factor of 32 gives a speed of 32.
            speed = SCOUT_SPEED * myBoard.ScaleFactor;
        }

        /// <summary>
        /// The new modifier hides the base static method, and this one loads only the two scout
        /// frames.
        /// </summary>
        public static new void LoadContent(ContentManager manager) {
            scout1 = manager.Load<Texture2D>("images//scoutTank1");
            scout2 = manager.Load<Texture2D>("images//scoutTank2");
        }

        public override void Draw(SpriteBatch spriteBatch) {
            // firstTex selects the early frame, scout1, or the late frame, scout2.
            Texture2D tex = (firstTex) ? scout1 : scout2;
            Draw(spriteBatch, tex);
        }
    }
}
