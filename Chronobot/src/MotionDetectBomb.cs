/*
 * Makes a proximity mine. On each update before it goes off, DoEffect checks the board's enemies
 * against a half-tile trigger radius; once set off, it applies the blast in the same call to
 * enemies and bombs within one tile. After that, Update only counts down 300 frames while Draw
 * fades a rubble texture, then marks the bomb destroyed. A disarm sets the exploded state and
 * returns before the blast, and Update never calls DoEffect again, so Update never runs that
 * bomb's blast.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Chronobot
{
    /// <summary>
    /// Bomb that an enemy able to disarm it sets off harmlessly within half a tile, and that blows
    /// up when an enemy touches it while the bot is outside the blast radius.
    /// </summary>
    public class MotionDetectBomb : Bomb
    {
        private static int MOTION_DAMAGE = 100;
        public const float DAM_RAD_TILES = 1.0f;
        private const int COST = 2000;
        public const int EXPLODING_FRAMES = 300;
        private int explodingFrames;
        private float damageRadius;

        private static Texture2D texture;
        private static Texture2D light;
        private static Texture2D circleTex;
        private static Texture2D rubbleTex;


        public MotionDetectBomb(Vector2 pos, Board b)
            : base(pos,b)
        {
            // Trigger radius is half a tile and blast radius a whole tile, so with 64-unit tiles
            // an enemy within 32 sets it off and everything within 64 is hit.
            radius = myBoard.TileWidth / 2;
            damageRadius = myBoard.TileWidth * DAM_RAD_TILES;
            explodingFrames = EXPLODING_FRAMES;
        }

        public static void LoadContent(ContentManager manager)
        {
            texture = manager.Load<Texture2D>("images\\PX");
            light = manager.Load<Texture2D>("images\\PXlight");
            circleTex = manager.Load<Texture2D>("images\\circle");
            rubbleTex = manager.Load<Texture2D>("images\\damagedGround");
        }

        public override void Update( GameTime t, Board b, SoundBank sb)
        {
            // After the blast the counter runs down one per update, and the bomb is destroyed on
            // the update that finds it at 0, the 301st update after the one that set it off.
            if (exploded)
            {
                if (explodingFrames == 0)
                    Destroyed = true;
                else explodingFrames--;
            }
            else DoEffect(sb);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            if (!exploded)
            {

                spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None, GameEngine.ScaleMatrix);

                spriteBatch.Draw(texture, Position, null, Color.White, 0,
                    new Vector2(texture.Width * 0.5f, texture.Height * 0.5f),
                    myBoard.ScaleFactor , SpriteEffects.None, 0);
                spriteBatch.End();

                spriteBatch.Begin(SpriteBlendMode.Additive, SpriteSortMode.Deferred,SaveStateMode.None, GameEngine.ScaleMatrix);
                Vector2 origin = new Vector2(circleTex.Width * 0.5f, circleTex.Height * 0.5f);
                // Scaling the circle to a diameter of twice the blast radius shows the area the
                // blast will reach; additive blending with a dark yellow makes it a faint glow.
                float texScale = damageRadius * 2 / circleTex.Width;
                Color transl = new Color(0.2f,0.2f,0);
                spriteBatch.Draw(circleTex, Position, null, transl, 0f, origin, texScale, SpriteEffects.None, 1.0f);

                

                // Switches on and off 3.5 times a second: at 0.2 s, 0.7 truncates to 0 and the
                // light is drawn; at 0.5 s, 1.75 truncates to 1 and it is hidden. It shows only
                // while the bot is outside the blast radius, when a touch can set the bomb off.
                if ((int) (myBoard.SecondsPassed * 3.5f) %2 == 0 && !InRange(myBoard.bot, damageRadius))
                    spriteBatch.Draw(light, Position,null, Color.White,0, new Vector2(0.5f*light.Width,0.5f*light.Height), myBoard.ScaleFactor * 0.4f, SpriteEffects.None, 0); 


                spriteBatch.End();
            }
            else
            {
                spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None, GameEngine.ScaleMatrix);
                Vector2 origin = new Vector2(rubbleTex.Width * 0.5f, rubbleTex.Height * 0.5f);
                float texScale = (myBoard.ScaleFactor*CountdownBomb.EXPLOSION_SCREEN_SIZE) / rubbleTex.Width;
                Color transl = Color.White;
                // Alpha falls with the remaining frames in integer math: 150 of 300 left gives 255
                // * 150 / 300 = 127.
                transl.A = (byte) ( 255 * explodingFrames / EXPLODING_FRAMES);
                spriteBatch.Draw(rubbleTex, Position, null, transl , 0f, origin, texScale, SpriteEffects.None, 1.0f);
                spriteBatch.End();
            }
        }

        public override void DoEffect(SoundBank sb)
        {
            if (!exploded)
            {
                foreach (Enemy e in myBoard.enemies)
                {
                    // The first enemy that triggers the bomb decides: a disarm spends it without
                    // a blast, and once the else branch has set exploded a later disarm no longer
                    // counts.
                    if (!exploded && InRange(e,myBoard.TileWidth/2) && e.canDisarm(this.GetType()))
                    {
                        exploded = true;
                        AI.NotifyBombBlow();
                        return;
                    }
                    else if (!InRange(myBoard.bot, damageRadius) && InRange(e, this.radius))
                        exploded = true;
                }
            }

            // The blast runs in the same call that sets exploded, since Update stops calling
            // DoEffect after that.
            if (exploded)
            {
                AI.NotifyBombBlow();
                foreach (Enemy e in myBoard.enemies)
                {
                    if (InRange(e, damageRadius) && !e.ImmuneTo(this.GetType()))
                    {
                        e.takeDamage(MOTION_DAMAGE,this);
                    }
                }
                foreach (Bomb b in myBoard.bombs)
                {
                    // Decoys are never chained; countdown and proximity bombs are set off at once,
                    // other bombs act on their own next update.
                    if ( !(b is Decoy) && InRange(b,damageRadius) && !b.Exploded)
                    {
                        b.Exploded = true;
                        if ( b is CountdownBomb || b is MotionDetectBomb)
                            b.DoEffect(sb);
                    }
                }
                // The blast, chaining and explosion effect go on even if playing the cue throws.
                try
                {
                    sb.PlayCue("explode");
                }
                catch (Exception) { }

                makeGenericExplosion();
            }
        }

        public override int getCost()
        {
            return MotionDetectBomb.COST;
        }

        public static int Cost()
        {
            return MotionDetectBomb.COST;
        }

        public static Texture2D iconicTexture()
        {
            return texture;
        }
    }
}
