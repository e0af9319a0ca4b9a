using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Chronobot
{
    /// <summary>
    /// Anything that stands or moves on a board: the robot, enemies, bombs, bullets and bases.
    /// Positions are in pixels, velocities in pixels per frame at the fixed 60 Hz update.
    /// </summary>
    public abstract class GameObject
    {
        public const float FRAMES_PER_SECOND = 60f;

        /// <summary>
        /// The four grid steps a ground object can take from a tile; there are no diagonal moves.
        /// </summary>
        private static readonly Vector2[] STEPS = { Vector2.UnitX, -Vector2.UnitX, Vector2.UnitY, -Vector2.UnitY };

        // One slot each; the arrays exist before LoadContent so that effects made without
        // content (as in the tests) only hold null textures that are never drawn.
        private static Texture2D[] fireTextures = new Texture2D[1];
        private static Texture2D[] smokeTextures = new Texture2D[1];
        private static Texture2D[] flashTextures = new Texture2D[1];

        protected Board myBoard;
        private Vector2 position;
        private Vector2 velocity;
        private Chronobot.Screens.Health myHealth;
        private bool destroyed;

        public Board MyBoard
        {
            get { return myBoard; }
            set { myBoard = value; }
        }

        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        /// <summary>
        /// Movement per frame; for a ground object it also gives the heading the path search
        /// starts from.
        /// </summary>
        public Vector2 Velocity
        {
            get { return velocity; }
            set { velocity = value; }
        }

        public Chronobot.Screens.Health MyHealth
        {
            get { return myHealth; }
            set { myHealth = value; }
        }

        /// <summary>
        /// Once set, the board drops the object from its lists at the next update.
        /// </summary>
        public bool Destroyed
        {
            get { return destroyed; }
            set { destroyed = value; }
        }

        /// <summary>
        /// Loads the particle textures the generic effects use.
        /// </summary>
        public static void LoadContent(ContentManager manager)
        {
            fireTextures[0] = manager.Load<Texture2D>("images\\explosion");
            smokeTextures[0] = manager.Load<Texture2D>("images\\smoke");
            flashTextures[0] = manager.Load<Texture2D>("images\\flash");
        }

        public abstract void Update(GameTime t, Board b, SoundBank sb);

        public abstract void Draw(SpriteBatch spriteBatch);

        /// <summary>
        /// The passable tiles one step from tile that a ground object heading dir may drive to. It
        /// does not turn back the way it came unless the tile is a dead end. A zero dir excludes
        /// nothing.
        /// </summary>
        public List<MapTile> WalkableTilesFrom(MapTile tile, Vector2 dir)
        {
            List<MapTile> tiles = new List<MapTile>();
            MapTile back = null;
            foreach (Vector2 step in STEPS)
            {
                MapTile next = myBoard.TileAtIndex(tile.X + (int)step.X, tile.Y + (int)step.Y);
                if (next != null && next.IsPassable)
                {
                    if (step == -dir)
                        back = next;
                    else
                        tiles.Add(next);
                }
            }
            if (tiles.Count == 0 && back != null)
                tiles.Add(back);
            return tiles;
        }

        /// <summary>
        /// Seconds to cover tileDelta tiles in a straight line at the object's current speed. For
        /// example, 3 tiles of 40 pixels at 2 pixels per frame take 1 second.
        /// </summary>
        public virtual float TravelTime(Vector2 tileDelta, int tileWidth, int tileHeight)
        {
            float pixels = (tileDelta * new Vector2(tileWidth, tileHeight)).Length();
            return pixels / (Velocity.Length() * FRAMES_PER_SECOND);
        }

        /// <summary>
        /// True when other's position is at most radius pixels from this one.
        /// </summary>
        public bool InRange(GameObject other, float radius)
        {
            return Vector2.Distance(Position, other.Position) <= radius;
        }

        #region Effects
        /// <summary>
        /// A burst of fire with some smoke, about a tile across.
        /// </summary>
        protected void makeGenericExplosion()
        {
            float scale = myBoard.ScaleFactor;
            myBoard.particleEngine.addParticles(15, fireTextures, Position, 20 * scale, Vector2.Zero, 80 * scale,
                Color.White, Color.OrangeRed, 0.5f * scale, 0.2f * scale, 1f * scale, 0.3f * scale,
                0, MathHelper.TwoPi, 0, MathHelper.Pi, 0.6f, 0.3f, true);
            myBoard.particleEngine.addParticles(8, smokeTextures, Position, 20 * scale, new Vector2(0, -20 * scale), 40 * scale,
                Color.Gray, Color.Black, 0.5f * scale, 0.2f * scale, 1.2f * scale, 0.4f * scale,
                0, MathHelper.TwoPi, 0, MathHelper.PiOver2, 1.2f, 0.4f, true);
        }

        /// <summary>
        /// The explosion of something large, such as the robot: more, bigger and longer-lived
        /// particles than makeGenericExplosion.
        /// </summary>
        protected void makeGenericBigExplosion()
        {
            float scale = myBoard.ScaleFactor;
            myBoard.particleEngine.addParticles(40, fireTextures, Position, 50 * scale, Vector2.Zero, 160 * scale,
                Color.White, Color.OrangeRed, 1f * scale, 0.4f * scale, 2f * scale, 0.6f * scale,
                0, MathHelper.TwoPi, 0, MathHelper.Pi, 1f, 0.4f, true);
            myBoard.particleEngine.addParticles(20, smokeTextures, Position, 50 * scale, new Vector2(0, -20 * scale), 80 * scale,
                Color.Gray, Color.Black, 1f * scale, 0.4f * scale, 2.5f * scale, 0.6f * scale,
                0, MathHelper.TwoPi, 0, MathHelper.PiOver2, 2f, 0.6f, true);
        }

        /// <summary>
        /// A bright flash that grows and fades where the object appears.
        /// </summary>
        protected void makeRespawnFlash()
        {
            float scale = myBoard.ScaleFactor;
            myBoard.particleEngine.addParticles(3, flashTextures, Position, 0, Vector2.Zero, 0,
                Color.White, Color.LightBlue, 0.5f * scale, 0.2f * scale, 3f * scale, 0.5f * scale,
                0, MathHelper.TwoPi, 0, MathHelper.Pi, 0.8f, 0.2f, true);
        }

        /// <summary>
        /// Smoke for damage taken, share being the part of health lost (0 to 1): up to maxSmoke
        /// puffs a frame, so a share of 0.5 with maxSmoke 4 gives 2 puffs.
        /// </summary>
        protected void makeGenericHurtSmoke(float share, int maxSmoke, Vector2 offset)
        {
            makeGenericSmoke((int)(share * maxSmoke), offset);
        }

        /// <summary>
        /// count puffs of smoke rising from Position + offset.
        /// </summary>
        protected void makeGenericSmoke(int count, Vector2 offset)
        {
            float scale = myBoard.ScaleFactor;
            myBoard.particleEngine.addParticles(count, smokeTextures, Position + offset, 10 * scale, new Vector2(0, -30 * scale), 20 * scale,
                Color.DarkGray, Color.Black, 0.3f * scale, 0.1f * scale, 0.8f * scale, 0.2f * scale,
                0, MathHelper.TwoPi, 0, MathHelper.PiOver2, 1f, 0.4f, true);
        }
        #endregion
    }
}
