using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace Chronobot
{
    /// <summary>
    /// Anything the robot drops on a tile. The bomb stands in its tile's Objs from the moment it
    /// is built, so the tile shows danger (MapTile.HasLiveBomb) until the bomb has exploded.
    /// Every bomb type also has static Cost(), iconicTexture() and LoadContent members.
    /// </summary>
    public abstract class Bomb : GameObject
    {
        /// <summary>
        /// Reach of the bomb's effect, in pixels.
        /// </summary>
        protected float radius;
        /// <summary>
        /// Frames left before the bomb acts on its own.
        /// </summary>
        protected int timer;
        protected bool exploded;

        /// <summary>
        /// Set by the bomb itself, or by a neighbour's blast that chains into it.
        /// </summary>
        public bool Exploded
        {
            get { return exploded; }
            set { exploded = value; }
        }

        public Bomb(Vector2 position, Board board)
        {
            myBoard = board;
            Position = position;
            Velocity = Vector2.Zero;
            exploded = false;
            board.TileAtPosition(position).AddObj(this);
        }

        /// <summary>
        /// What the bomb does to what is around it.
        /// </summary>
        public abstract void DoEffect(SoundBank sb);

        /// <summary>
        /// The price the robot pays for this bomb.
        /// </summary>
        public abstract int getCost();

        /// <summary>
        /// The board's enemies within radius pixels of the bomb.
        /// </summary>
        protected List<Enemy> closeEnemies(float radius)
        {
            List<Enemy> close = new List<Enemy>();
            foreach (Enemy e in myBoard.enemies)
            {
                if (InRange(e, radius))
                    close.Add(e);
            }
            return close;
        }
    }
}
