using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Chronobot
{
    /// <summary>
    /// A base the robot defends, standing on its tile. An enemy that reaches the tile has come
    /// through: the robot loses that enemy's damage in health and the enemy is gone, without
    /// counting as a kill. The robot respawns at a base.
    /// </summary>
    public class Base : GameObject
    {
        /// <summary>
        /// Drawn width in pixels on a 20-column board, as the editor draws bases.
        /// </summary>
        private const float BASE_SIZE = 30f;

        private static Texture2D texture;

        private MapTile myTile;

        public MapTile MyTile
        {
            get { return myTile; }
        }

        public Base(MapTile tile, Board board)
        {
            myTile = tile;
            myBoard = board;
            Position = tile.Center;
        }

        public static new void LoadContent(ContentManager manager)
        {
            texture = manager.Load<Texture2D>("images\\base");
        }

        public override void Update(GameTime t, Board b, SoundBank sb)
        {
            foreach (GameObject o in myTile.Objs)
            {
                Enemy e = o as Enemy;
                if (e != null && !e.Destroyed)
                {
                    // Boss hides GetDamage with its own, which a call through Enemy would miss.
                    int damage = (e is Boss) ? ((Boss)e).GetDamage() : e.GetDamage();
                    myBoard.bot.UpdateHealth(-damage, sb);
                    // Destroyed without NotifyEnemyKilled: the board removes it, uncounted.
                    e.Destroyed = true;
                }
            }
        }

        /// <summary>
        /// Draws inside the batch the board has begun.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(texture, Position, null, Color.White, 0,
                new Vector2(texture.Width * 0.5f, texture.Height * 0.5f),
                myBoard.ScaleFactor * BASE_SIZE / texture.Width, SpriteEffects.None, 0);
        }
    }
}
