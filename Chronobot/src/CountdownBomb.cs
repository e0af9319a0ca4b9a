/*
 * A timed mine counts down 300 frames and then blows, damaging nearby enemies that are not immune,
 * killing the bot if it is in range, and setting off other bombs in range. An enemy able to disarm
 * it that gets within half a tile ends the countdown with no damage. Either way it then lingers as
 * fading rubble for 900 frames before it is flagged Destroyed. LoadContent must run before Draw or
 * iconicTexture, because the textures are static.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Chronobot
{
    public class CountdownBomb : Bomb
    {
        const int COST = 500; 
        static int COUNT_DAMAGE = 100;
        public const int TIMER_FRAMES = 300; 
        public const int EXPLODING_FRAMES = 900; 
        public const int EXPLOSION_SCREEN_SIZE = 70;
        public const float TILES_RADIUS_COVERS = 1.5f;

        int explodingFrames;

        internal static Texture2D[] mineTextures;
		
        public CountdownBomb(Vector2 pos, Board b) : base(pos, b) 
        {
			// Blast radius scales with tile size: a 40-unit tile gives a radius of 60.
			radius = b.TileWidth * TILES_RADIUS_COVERS;
            timer = TIMER_FRAMES;
            explodingFrames = EXPLODING_FRAMES;
        }
        
        public static void LoadContent(ContentManager manager)
        {
            // Index 0 is left empty and slots 1 to 9 are filled, so Draw can index by seconds
            // remaining, counted from 1.
            mineTextures = new Texture2D[10];
            for (int i = 1; i < 10; i++)
            {
                mineTextures[i]  = manager.Load<Texture2D>("images\\mineBevel_0" + i);   
            }

            circleTex = manager.Load<Texture2D>("images\\circle");
            rubbleTex = manager.Load<Texture2D>("images\\damagedGround");
        }

        public override void Update(GameTime t, Board b, SoundBank sb)
        {
            // The disarm check runs before the timer, and the first qualifying enemy ends the
            // loop. This path sets exploded without calling DoEffect, so nothing takes damage, but
            // the rubble phase still plays.
            foreach (Enemy e in myBoard.enemies)
            {
                // An enemy that comes close enough and can disarm it sets it off harmlessly
                if (InRange(e, myBoard.TileWidth / 2) && e.canDisarm(GetType()))
                {
                    AI.NotifyBombBlow();
                    exploded = true;
                    break;
                }
            }
            if (exploded)
            {
                // explodingFrames counts down from 900, and Destroyed is set on the update after
                // it reaches 0.
                if (explodingFrames == 0)
                    Destroyed = true;
                else
                    explodingFrames--;
            }
            else
            {
                // Starting at 300, the timer reaches 0 on the 300th update. DoEffect then sets
                // exploded, so later updates take the branch above.
                timer--;
                if (timer < 1)
                {
                    DoEffect(sb);
                }
            }
        }

        static Texture2D circleTex;
        static Texture2D rubbleTex;

        public override void Draw(SpriteBatch spriteBatch)
        {
            if (!exploded)
            {
                // Picks the frame as the ceiling of timer/60: timer 300 gives 5, 241 gives 5, and
                // 240 gives 4. While this branch runs, timer stays between 1 and 300, so the index
                // stays within 1 to 5.
                int myImageFrame = (timer / 60) + (timer % 60 == 0 ? 0: 1);
                Texture2D myImageTexture = mineTextures[myImageFrame];
		
			    spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None, GameEngine.ScaleMatrix);
			    spriteBatch.Draw(myImageTexture, Position, null, Color.White, 0, new Vector2(myImageTexture.Width * 0.5f, myImageTexture.Height * 0.5f),
			        myBoard.ScaleFactor, SpriteEffects.None, 0);
			    spriteBatch.End();

                spriteBatch.Begin(SpriteBlendMode.Additive, SpriteSortMode.Deferred, SaveStateMode.None, GameEngine.ScaleMatrix);
                Vector2 center = new Vector2(circleTex.Width * 0.5f, circleTex.Height * 0.5f);
                // Drawn additively and scaled so the circle's diameter equals 2 * radius, showing
                // the area the blast covers.
                float scale = 2 * radius / circleTex.Width;
                Color col = new Color(0.2f, 0.2f, 0);
                spriteBatch.Draw(
                    circleTex,
                    Position,
                    null,
                    col,
                    0,
                    center,
                    scale,
                    SpriteEffects.None,
                    0);
                spriteBatch.End();
            }
            else
            {
                spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None, GameEngine.ScaleMatrix);
                Vector2 myOrigin = new Vector2(rubbleTex.Width * 0.5f, rubbleTex.Height * 0.5f);
                float myScale = this.myBoard.ScaleFactor * CountdownBomb.EXPLOSION_SCREEN_SIZE / rubbleTex.Width;
                Color col = Color.White;
                // Fades out with the remaining frames, using integer arithmetic: 900 left gives
                // 255, and 450 left gives 255*450/900 = 127.
                col.A = (byte)(255 * this.explodingFrames / CountdownBomb.EXPLODING_FRAMES);
                spriteBatch.Draw(rubbleTex, Position, null, col, 0, myOrigin, myScale, SpriteEffects.None, 1.0f);
                spriteBatch.End();
            }
        }

        public override void DoEffect(SoundBank sb) 
        {
            AI.NotifyBombBlow();
            exploded = true;
            
            // closeEnemies supplies the candidates, and InRange filters them again before the
            // fixed 100 damage is applied.
            List<Enemy> affectedEnemies = closeEnemies(radius);
            foreach (Enemy e in affectedEnemies)
            {
                if (InRange(e, radius) && !e.ImmuneTo(GetType()))
                {
                    e.takeDamage(COUNT_DAMAGE, this);
                }
            }
            if (InRange(myBoard.bot, radius))
            {
                myBoard.bot.Kill(); 
            }

            foreach (Bomb b in myBoard.bombs)
            {
                // Each bomb is marked Exploded before its own DoEffect runs. A chained countdown
                // bomb's loop therefore skips bombs already marked, which stops chains from firing
                // twice. Decoys are left out. Magnetic and teleporting bombs are marked and
                // counted, but their effect is not run.
                if (!(b is Decoy) && InRange(b, radius) && !b.Exploded)
                {
                    b.Exploded = true;
                    myBoard.statPack.bombsDestroyedByChain++;
                    if (!(b is MagneticBomb || b is TeleportingBomb)) // too complicated 
                    {
                        b.DoEffect(sb);
                    }
                }
            }

            // A failure while playing the sound is swallowed, so the explosion visuals still run.
            try 
            {
                sb.PlayCue("explode"); 
            }
            catch (Exception)
            {
            }

            makeGenericExplosion();
        }

        public override int getCost()
        {
            return COST;
        }

        /// <summary>
        /// Static twin of getCost, so callers can read the price without an instance.
        /// </summary>
        public static int Cost()
        {
            return COST;
        }

        public static Texture2D iconicTexture()
        {
            // Frame 5 is the one Draw shows at the start of the countdown, when timer is 300.
            return mineTextures[5];
        }
    }
}
