/*
 * Player-controlled ship: each frame it reads its controller, steers toward the controller's
 * destination at a fixed speed, regains bomb charge, and may buy and place the selected bomb type
 * on its current tile. Draw renders the planned route as dotted waypoints, then a shadow, the hull
 * and two spinning propellers, and fades the hull in while the ship is invincible. Damage flows
 * through UpdateHealth into Kill, which spends a life, grants timed invincibility, and either
 * destroys the ship or respawns it at a random base. Static LoadContent must run before any Draw,
 * and Update does nothing until a Controller is assigned.
 */
using System;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Chronobot.Screens;

namespace Chronobot
{
    class Robot : GameObject
    {
      
        //Graphics
      
        public const float SHADOW_OFFSET = 20f;
        public const int TARGET_SIZE = 19;
        public const float DEFAULT_THRUST_FACTOR = 4;
        public const float THRUST_FACTOR = 4;
        /// <summary>
        /// Offset from the hull centre to each propeller hub, in unscaled texture units; Draw
        /// shrinks it by the hull scale.
        /// </summary>
        private const int PROPELLER_DST_TO_CENTER = 51;
        /// <summary>
        /// Propeller spin angle in radians, advanced by 5 on each Update and applied with opposite
        /// signs to the two propellers.
        /// </summary>
        private float propellerRot;
        
        
      
        private static Texture2D shipTexture;
        private static Texture2D propeller;

        private static Texture2D chronoHealth;
        /// <summary>
        /// Debris sprites; Kill emits one particle for each texture in this array.
        /// </summary>
        internal static Texture2D[] chronoTextures;

        public static Color DEFAULT_NORMAL_TINT = Color.LightGray;
        public static Color INVINC_FLASH_TINT = new Color(1f, 0.5f, 0.5f, 0.5f);
      

        private static Texture2D targetTexture;
        private static Texture2D wayTexture;

        private Color shadowColor;

        public const int MAX_HEALTH = 200;

        

        
        //Gameplay
        
        public const float MAX_BOMB_CAPACITY = 3f;
        public const float BOMBS_EQUIPPED_PER_FRAME = 0.05f;
        public const int COOLDOWN_PERIOD = 15;
        public const float ACCEPTABLE_DIST_FROM_GOAL = 3;
        public const int INVINC_FLASH_FREQ = 30;
        public const int INVINCIBLE_TIME = 180;

        /// <summary>
        /// Fractional bomb charge, capped at MAX_BOMB_CAPACITY and refilled by
        /// BOMBS_EQUIPPED_PER_FRAME on each Update; a drop spends one whole unit.
        /// </summary>
        private float bombs_left;
        public const float SHADOW_SCALE = .5f;
        /// <summary>
        /// Frames until another drop is allowed; it keeps decreasing below zero, and only values of
        /// zero or less allow a drop.
        /// </summary>
        private int cooldown_period;

        public Chronobot.Screens.Money Money { get { return money; } }
        public const int MAX_SMOKE = 4;
        public const int SHIP_RADIUS = 40;
        public const int START_MONEY = 40000;
             
        private Chronobot.Screens.Money money;
        /// <summary>
        /// Frames of invincibility left; Kill sets it to INVINCIBLE_TIME, and each Update
        /// decrements it without a floor, so only values above zero count.
        /// </summary>
        private int invincibleTimer;

        /// <summary>
        /// Must be a Bomb subtype with a public constructor taking a Vector2 and the board's
        /// runtime type, because Update builds it through reflection.
        /// </summary>
        private Type currentBomb;
        public Type CurrentBomb {
            get { return currentBomb; }
            set { currentBomb = value; }
        }

        private const int MAX_LIVES = 3;
        /// <summary>
        /// Heading from the last frame with nonzero velocity, so a stopped ship keeps facing the
        /// same way.
        /// </summary>
        private float lastRotate;
        private RobotController robots_controller;

        public Robot(float x, float y, float angle, Board b)
        {
            propellerRot = 0f;
            MyBoard = b;
            Position = new Vector2(x,y);
            Velocity = Vector2.Zero;

            shadowColor = new Color(0, 0, 0, 128);

            bombs_left = MAX_BOMB_CAPACITY;
            cooldown_period = 0;
            invincibleTimer = 0;

            
            currentBomb = typeof(CountdownBomb);
            
            MyHealth = new Chronobot.Screens.Health(MAX_HEALTH, MAX_LIVES);
            money = new Chronobot.Screens.Money();
            money.Amount = START_MONEY;
        }

        public RobotController Controller
        {
            get { return robots_controller; }
            set { robots_controller = value; }
        }

        public static void LoadContent(ContentManager manager)
        {
            //Load robot textures
            shipTexture = manager.Load<Texture2D>(@"images\chronobotNEW");
            targetTexture = manager.Load<Texture2D>(@"images\target");
            wayTexture = manager.Load<Texture2D>(@"images\waypoint");
            propeller = manager.Load<Texture2D>(@"images\propeller");
            chronoHealth = manager.Load<Texture2D>(@"images\chronoHealth");
            chronoTextures = new Texture2D[]{
                manager.Load<Texture2D>(@"images\chronoParts\chronoPart01"),
            
                manager.Load<Texture2D>(@"images\chronoParts\chronoPart02"),
                manager.Load<Texture2D>(@"images\chronoParts\chronoPart03"),
                manager.Load<Texture2D>(@"images\chronoParts\chronoPart04"),
                manager.Load<Texture2D>(@"images\chronoParts\chronoPart05"),
                manager.Load<Texture2D>(@"images\chronoParts\chronoPart06"),
                manager.Load<Texture2D>(@"images\chronoParts\chronoPart07"),
                manager.Load<Texture2D>(@"images\chronoParts\chronoPart08"),
                manager.Load<Texture2D>(@"images\chronoParts\chronoPart09")};

        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin(SpriteBlendMode.Additive, SpriteSortMode.Deferred, SaveStateMode.None, GameEngine.ScaleMatrix);

            // Draw way points.

            Vector2 wayTextureOrigin = new Vector2(0.5f * wayTexture.Width);
            float wayScale = 0.70f;
            // Route dots appear only while the ship is moving.
            if (Controller.WayPoints.Count > 0 && Velocity.Length() > 0)
            {
                // Segments chain from the ship's current position through each waypoint in order;
                // each segment starts where the previous one ended.
                Vector2 src = Position;
                foreach (Vector2 dst in Controller.WayPoints)
                {
                    // The direction points from the waypoint back toward the segment start, so
                    // dots are laid from the far end back toward src.
                    Vector2 delta = (src - dst);
                    float dist = delta.Length();
                    delta.Normalize();

                    // Dot spacing grows with speed and never drops below 1; at the fixed speed of
                    // 4 it is 0.4 times FRAMES_PER_SECOND.
                    float wayStep = Math.Max(1f, Velocity.Length() * 0.1f * FRAMES_PER_SECOND);
                    Vector2 deltaStep = wayStep * delta;
                    Vector2 pos = dst;
                    // Draws ceil(dist / wayStep) dots, and the last one may land slightly past
                    // src.
                    while (dist > 0)
                    {
                        spriteBatch.Draw(wayTexture, pos, null, Color.White, 0f, wayTextureOrigin, wayScale, 0, 0);

                        pos = pos + deltaStep;

                        dist -= wayStep;
                    }

                    src = dst;
                }
                // Redraws the final waypoint, which its segment already marked, so under additive
                // blending it shows brighter.
                spriteBatch.Draw(wayTexture, Controller.WayPoints[Controller.WayPoints.Count - 1], null, Color.White, 0f, wayTextureOrigin, wayScale, 0, 0);
            }
            spriteBatch.End();

            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None, GameEngine.ScaleMatrix);

            Vector2 shipTextureOrigin = new Vector2(0.5f * shipTexture.Width);
            // Scale that makes the hull 2 * SHIP_RADIUS = 80 units wide, whatever the texture's
            // width.
            float scale = (float)(SHIP_RADIUS * 2) / shipTexture.Width;

            // Atan2 gives the velocity heading, and the quarter-turn offset lines the texture up
            // with that heading.
            float rotation = Velocity == Vector2.Zero ? lastRotate : (float)Math.Atan2(Velocity.Y, Velocity.X) - MathHelper.PiOver2;
            lastRotate = rotation;
            
            // The shadow is drawn first, 20 units right and down, at half size and in
            // half-transparent black, so the hull covers it.
            Vector2 shadowPosition = Position + new Vector2(SHADOW_OFFSET);

            float scaleFactor = scale * SHADOW_SCALE;
                    // Draw chronobot.
            spriteBatch.Draw(shipTexture, shadowPosition, null, shadowColor, rotation, shipTextureOrigin, scaleFactor, 0, 0);

            Color drawColor = DEFAULT_NORMAL_TINT;
            if (invincibleTimer > 0)
            {
                // Alpha rises as the timer runs out: 180 gives 0, 90 gives 127 and 1 gives 253, so
                // the hull fades back in after a respawn.
                drawColor.A = (byte) ((1f*(INVINCIBLE_TIME - invincibleTimer)/(INVINCIBLE_TIME))*255);
            }

            spriteBatch.Draw(shipTexture, Position, null, drawColor, rotation, shipTextureOrigin, scale, 0, 0);


            // Draw propellers

            Vector2 relPropellerPosLeft = new Vector2(Position.X - PROPELLER_DST_TO_CENTER, Position.Y - 9);
            Vector2 relPropellerPosRight = new Vector2(Position.X + PROPELLER_DST_TO_CENTER, Position.Y - 9);

            // Hub points sit at (±51, -9) from the centre; they are rotated about the centre by
            // the heading and moved back, and then their offset is shrunk by the hull scale to
            // match the drawn hull.
            relPropellerPosLeft = Vector2.Transform(relPropellerPosLeft - Position, Matrix.CreateRotationZ(rotation));
            relPropellerPosRight = Vector2.Transform(relPropellerPosRight - Position, Matrix.CreateRotationZ(rotation));

            relPropellerPosLeft += Position;
            relPropellerPosRight += Position;

            relPropellerPosLeft = (relPropellerPosLeft - Position)*scale + Position;
            relPropellerPosRight = (relPropellerPosRight - Position)*scale + Position;
            spriteBatch.Draw(propeller, relPropellerPosLeft, null, drawColor, propellerRot, new Vector2(propeller.Width/2, propeller.Height/2), scale, 0, 0);
            // The right propeller uses the negated angle, so the pair counter-rotate.
            spriteBatch.Draw(propeller, relPropellerPosRight, null, drawColor, -propellerRot, new Vector2(propeller.Width/2, propeller.Height/2), scale, 0, 0);


            spriteBatch.End();
        }

        public override void Update(GameTime t, Board bd, SoundBank sb)
        {
            // With no controller the ship is frozen: no input, movement, recharge or timer
            // countdown.
            if (Controller == null) return;

            Controller.ReadInput();
            
            // Update emitter
            float perc = (float) (MAX_HEALTH - MyHealth.CurrentHealth)/MAX_HEALTH;

            makeGenericHurtSmoke(perc, MAX_SMOKE, Vector2.Zero);

            Vector2 travel = Controller.destination - Position;
                        
            // Speed is always DEFAULT_THRUST_FACTOR toward the destination, with no acceleration.
            Vector2 newVelocity = Vector2.Normalize(travel);
            Velocity = Vector2.Multiply(newVelocity, DEFAULT_THRUST_FACTOR);
                            
            if (Velocity != Vector2.Zero)
            {
                // Within ACCEPTABLE_DIST_FROM_GOAL the ship stops where it is rather than snapping
                // to the goal.
                if (Vector2.Distance(Position, Controller.destination) < ACCEPTABLE_DIST_FROM_GOAL)
                    Velocity = Vector2.Zero;
            }

            // Starting full at 3, two quick drops leave 1. CanDropBomb then needs charge above 1
            // and the 15-frame cooldown to pass, during which 0.75 is regained.
            bombs_left += BOMBS_EQUIPPED_PER_FRAME;
            if (bombs_left > MAX_BOMB_CAPACITY)
                bombs_left = MAX_BOMB_CAPACITY;
            // The counters tick here, before the drop check, so a cooldown set to 15 allows the
            // next drop on the 15th following frame.
            cooldown_period--;
            invincibleTimer--;

            if (Controller.droppedBomb && CanDropBomb())
            {
                // Bombs snap to the centre of the tile under the ship and cannot be placed on
                // impassable or base tiles.
                MapTile selTile = myBoard.TileAtPosition(Position);
                if (selTile.IsPassable && !selTile.IsBase)
                {
                    ConstructorInfo cInfo = currentBomb.GetConstructor(new Type[] { Velocity.GetType(), myBoard.GetType() });
                    Bomb copyOfCurrentBomb = (Bomb)cInfo.Invoke(new object[] { selTile.Center, bd });
                    // Cost is read from a constructed instance, so an instance exists even when
                    // the drop is unaffordable and is then taken off its tile.
                    if (copyOfCurrentBomb.getCost() <= money.Amount)
                    {
                        // Decoys go to their own board list and stat counter; every other bomb
                        // type goes to bombs.
                        if (copyOfCurrentBomb.GetType() != typeof(Decoy))
                      {
                            bd.bombs.Add(copyOfCurrentBomb);
                            bd.statPack.bombsPlaced++;
                        }
                        else
                        {
                            bd.decoys.Add((Decoy)copyOfCurrentBomb);
                            bd.statPack.decoysUsed++;
                        }
                        // Charge, cooldown, money and the AI notice change only when the drop is
                        // affordable.
                        bombs_left--;
                        cooldown_period = COOLDOWN_PERIOD;
                        money.Amount -= copyOfCurrentBomb.getCost();
                        AI.NotifyBombPlace();
                        // A missing or failing sound cue is swallowed so that it cannot stop the
                        // drop.
                        try { sb.PlayCue("layBomb"); } catch (Exception) { }
                    }
                    else selTile.RemoveObj(copyOfCurrentBomb);
                }
            }

            // Snaps to the destination when it is closer than one step, which stops overshoot: at
            // 3.5 away with speed 4, 12.25 < 16, so the ship lands exactly.
            if ((Controller.destination - Position).LengthSquared() < Velocity.LengthSquared())
                Position = Controller.destination;
            else
                Position = Position + Velocity;


            propellerRot += 5;
        }
        /// <summary>
        /// Needs charge strictly above 1, not just equal to 1, and an expired cooldown.
        /// </summary>
        public bool CanDropBomb() { return bombs_left > 1 && cooldown_period <= 0; }

        public void Kill()
        {
            // Hits during invincibility, including those right after a respawn, are ignored.
            if (invincibleTimer > 0)
                return;

            makeGenericBigExplosion();

            // Make disappear burst effects.
            
            float scale = myBoard.ScaleFactor;
            for (int i = 0; i < chronoTextures.Length; ++i)
            {

                // One debris particle per part texture, launched from the ship's position at board
                // scale.
                myBoard.particleEngine.addParticles(1, new Texture2D[] { chronoTextures[i] }, Position, 60, Vector2.Zero, 70, Color.White, Color.White, scale, scale * 0.5f, scale * 0.5f, scale*0.25f, 0, MathHelper.TwoPi, 0, MathHelper.Pi, 5, 1.5f, false);
            }

            // Make invincible.
            invincibleTimer = INVINCIBLE_TIME;

            // Kill robot, respawn.
            if (MyHealth.Lives > 0)
                MyHealth.Lives--;

            // With no lives left the ship is destroyed with zero health and is not respawned;
            // invincibility was already set above even in this case.
            if (MyHealth.Lives <= 0) {
                Destroyed = true;
                MyHealth.CurrentHealth = 0;
                return;
            }

            MyHealth.CurrentHealth = MAX_HEALTH;

            // Respawn robot at a random base
            Random rand = new Random();
            // A respawn needs at least one base, and a fresh Random picks any base with equal
            // chance.
            int k = rand.Next(myBoard.bases.Count);
            Vector2 respawnPos = myBoard.bases.ElementAt(k).Position;
            Position = respawnPos;
            
            // Start effects.
            makeRespawnFlash();

          
        }

        public void UpdateHealth(int deltaHealth, SoundBank sb)
        {
            // Invincibility blocks healing as well as damage.
            if (invincibleTimer > 0)
                return;


            MyHealth.CurrentHealth += deltaHealth;

            try { if (deltaHealth < 0) sb.PlayCue("gotShot"); } catch (Exception) { }

            // Health below 1 spends a life through Kill, which refills health to MAX_HEALTH unless
            // that was the last life.
            if (MyHealth.CurrentHealth < 1)
            {
                Kill();
                return;
            }
        }
       
    }
}
