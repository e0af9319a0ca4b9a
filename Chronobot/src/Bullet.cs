using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Chronobot
{
    /// <summary>
    /// A shot fired at the robot. It flies in a straight line until it reaches the robot or
    /// leaves the board.
    /// </summary>
    public class Bullet : GameObject
    {
        /// <summary>
        /// Drawn width in pixels on a 20-column board.
        /// </summary>
        private const float BULLET_SIZE = 8f;

        private static Texture2D texture;

        /// <summary>
        /// The change to the robot's health on a hit, so negative.
        /// </summary>
        private int damage;

        public Bullet(Vector2 position, Vector2 velocity, Board board, int damage)
        {
            myBoard = board;
            Position = position;
            Velocity = velocity;
            this.damage = damage;
        }

        public static new void LoadContent(ContentManager manager)
        {
            texture = manager.Load<Texture2D>("images\\bullet");
        }

        public override void Update(GameTime t, Board b, SoundBank sb)
        {
            Position += Velocity;
            if (!myBoard.InBounds(Position))
            {
                Destroyed = true;
            }
            else if (InRange(myBoard.bot, Robot.SHIP_RADIUS))
            {
                myBoard.bot.UpdateHealth(damage, sb);
                Destroyed = true;
            }
        }

        /// <summary>
        /// Draws inside the batch the board has begun.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            float rotation = (float)Math.Atan2(Velocity.Y, Velocity.X);
            float scale = myBoard.ScaleFactor * BULLET_SIZE / texture.Width;
            spriteBatch.Draw(texture, Position, null, Color.White, rotation,
                new Vector2(texture.Width * 0.5f, texture.Height * 0.5f), scale, SpriteEffects.None, 0);
        }
    }
}
