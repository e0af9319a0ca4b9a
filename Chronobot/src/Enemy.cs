using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Chronobot
{
    /// <summary>
    /// The plain enemy tank: drives from tile centre to tile centre along the paths its AI picks
    /// toward the bases and live decoys, until a bomb kills it or it reaches a base.
    /// </summary>
    public class Enemy : GameObject
    {
        public const int ENEMY_HEALTH = 100;
        /// <summary>
        /// Health the robot loses when this enemy reaches a base, and the hit a decoy takes.
        /// </summary>
        private const int ENEMY_DAMAGE = 10;
        /// <summary>
        /// Updates each animation frame shows while the tank drives.
        /// </summary>
        private const int ANIMATION_FRAMES = 8;

        private static Texture2D enemy1; //appears early in the animation
        private static Texture2D enemy2; //appears late in the animation
        private static Random rand = new Random();

        /// <summary>
        /// Pixels per frame.
        /// </summary>
        protected float speed;
        protected bool firstTex;
        protected int health;
        protected AI ai;

        private Path path;
        /// <summary>
        /// Index in path.Tiles of the tile being driven to; Tiles[0] is the tile the path started
        /// on.
        /// </summary>
        private int pathIndex;
        private int animationCounter;
        private bool stoppedByEM;
        private bool everStoppedByEM;

        /// <summary>
        /// Starts at position heading direction (a unit grid step), registered on its tile. bounds
        /// is the screen area Level passes to every enemy type.
        /// </summary>
        public Enemy(Vector2 position, Vector2 direction, Rectangle bounds, Board board)
        {
            myBoard = board;
            Position = position;
            // Level.ENEMY_SPEED is in tiles per second; on a 20-column board (40-pixel tiles) this
            // is 2/3 of a pixel per frame, one tile a second.
            speed = Level.ENEMY_SPEED * board.TileWidth / FRAMES_PER_SECOND;
            Velocity = direction * speed;
            health = ENEMY_HEALTH;
            firstTex = true;
            ai = new AI(GoalTiles());
            path = null;
            board.TileAtPosition(position).AddObj(this);
        }

        public static new void LoadContent(ContentManager manager)
        {
            enemy1 = manager.Load<Texture2D>("images\\enemy01");
            enemy2 = manager.Load<Texture2D>("images\\enemy02");
        }

        /// <summary>
        /// While set the enemy does not move. Setting it the first time counts the enemy in
        /// statPack.uniqueEnemiesEM and marks it EverStoppedByEM for good.
        /// </summary>
        public bool StoppedByEM
        {
            get { return stoppedByEM; }
            set
            {
                if (value && !everStoppedByEM)
                {
                    everStoppedByEM = true;
                    myBoard.statPack.uniqueEnemiesEM++;
                }
                stoppedByEM = value;
            }
        }

        public bool EverStoppedByEM
        {
            get { return everStoppedByEM; }
        }

        public virtual bool ImmuneTo(Type t)
        {
            return false;
        }

        public virtual bool canDisarm(Type t)
        {
            return false;
        }

        public int GetDamage()
        {
            return ENEMY_DAMAGE;
        }

        /// <summary>
        /// Takes damage from bomb. At no health left the enemy is destroyed and reported once as a
        /// kill, even when several blasts reach it in the same frame.
        /// </summary>
        public void takeDamage(int damage, Bomb bomb)
        {
            if (Destroyed)
                return;
            health -= damage;
            if (health <= 0)
            {
                Destroyed = true;
                myBoard.NotifyEnemyKilled(this, bomb);
                AI.NotifyDeath();
                makeGenericExplosion();
            }
        }

        /// <summary>
        /// Moves the enemy to position, for example back to a spawn point, releases any EM hold,
        /// and drops its path so it picks a new one from there.
        /// </summary>
        internal void Teleport(Vector2 position)
        {
            MoveTo(position);
            StoppedByEM = false;
            path = null;
        }

        public override float TravelTime(Vector2 tileDelta, int tileWidth, int tileHeight)
        {
            float pixels = (tileDelta * new Vector2(tileWidth, tileHeight)).Length();
            return pixels / (speed * FRAMES_PER_SECOND);
        }

        public override void Update(GameTime t, Board b, SoundBank sb)
        {
            if (StoppedByEM)
                return;

            // A new path is taken only at a tile centre, so the enemy always drives straight
            // along the grid.
            if (path == null || pathIndex >= path.Tiles.Count)
            {
                ai.Goals = GoalTiles();
                path = ai.PickPath(this, t, myBoard);
                pathIndex = 1;
            }
            // No way to any goal, or already standing on one: wait here.
            if (path == null || pathIndex >= path.Tiles.Count)
                return;

            Vector2 toNext = path.Tiles[pathIndex].Center - Position;
            if (toNext.Length() <= speed)
            {
                MoveTo(path.Tiles[pathIndex].Center);
                pathIndex++;
                if (rand.NextDouble() < AI.RefreshProb())
                    path = null;
            }
            else
            {
                Velocity = Vector2.Normalize(toNext) * speed;
                MoveTo(Position + Velocity);
            }

            animationCounter++;
            if (animationCounter % ANIMATION_FRAMES == 0)
                firstTex = !firstTex;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            Draw(spriteBatch, firstTex ? enemy1 : enemy2);
        }

        /// <summary>
        /// Draws body at the enemy's position, facing its heading and sized to one tile, inside a
        /// batch the caller has begun. The sprite faces right at zero rotation.
        /// </summary>
        protected void Draw(SpriteBatch spriteBatch, Texture2D body)
        {
            float rotation = (float)Math.Atan2(Velocity.Y, Velocity.X);
            float scale = (float)myBoard.TileWidth / body.Width;
            spriteBatch.Draw(body, Position, null, Color.White, rotation,
                new Vector2(body.Width * 0.5f, body.Height * 0.5f), scale, SpriteEffects.None, 0);
        }

        /// <summary>
        /// The AI's goals: every base tile and the tile of every live decoy.
        /// </summary>
        private List<MapTile> GoalTiles()
        {
            List<MapTile> goals = new List<MapTile>();
            foreach (Base bs in myBoard.bases)
                goals.Add(bs.MyTile);
            foreach (Decoy decoy in myBoard.decoys)
                goals.Add(myBoard.TileAtPosition(decoy.Position));
            return goals;
        }

        /// <summary>
        /// Sets the position and keeps the enemy in the Objs of the tile it stands on, where the
        /// board looks for it when removing it.
        /// </summary>
        private void MoveTo(Vector2 newPosition)
        {
            MapTile from = myBoard.TileAtPosition(Position);
            Position = newPosition;
            MapTile to = myBoard.TileAtPosition(Position);
            if (to != from)
            {
                from.RemoveObj(this);
                to.AddObj(this);
            }
        }
    }
}
