/*
 * Makes an enemy tank with a turret that shoots at the bot. On each update, it checks three
 * things: the bot is within five tile widths, the cooldown has run out, and the tank is not
 * stopped by EM. If all hold, it adds a Bullet aimed at the bot to the board and reloads the
 * cooldown from the virtual CooldownTime, which Boss overrides. The turret angle follows the bot,
 * and Draw puts the rotated turret over the body texture chosen by firstTex.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace Chronobot
{
    // subclass of enemy
    public class ShootingEnemy : Enemy
    {
        private const float BULLET_SPEED = 2f;
        private const int COOLDOWN_FRAMES = 300;
        private const int NUM_TILES_RANGE = 5;
        private int range;
        protected const int TURRET_VERTEX_X = 23;
        private const int TURRET_VERTEX_ON_ENEMY_X_OFFSET = -2;
        private int coolDownFrameCounter = 0;
        private const int BULLET_DAMAGE = -5;
        protected int damage;
        private float scale;
        protected Vector2 origin;
        protected float turretRotation;
        protected static Texture2D texture1, texture2, turret;

        public ShootingEnemy(Vector2 pos, Vector2 direction, Rectangle b, Board bd)
            : base(pos, direction, b, bd)
        {
            scale = 0.1f;
            turretRotation = 0f;
            range = NUM_TILES_RANGE * bd.TileWidth;
            damage = BULLET_DAMAGE;
        }


        public static void LoadContent(ContentManager manager)
        {
            texture1 = manager.Load<Texture2D>("images\\tankA01");
            texture2 = manager.Load<Texture2D>("images\\tankA02");
            turret = manager.Load<Texture2D>("images\\turret");
        }

        public override void Update(GameTime t, Board b, SoundBank sb)
        {
            // The counter is decremented in the same update that reloads it, so a 300 cooldown
            // gives one shot every 300 updates. While the bot is out of range the counter keeps
            // falling below zero, so the enemy fires at once when the bot comes back.
            if (InRange(myBoard.bot,range) && coolDownFrameCounter <= 0 && !StoppedByEM)
            {
                Vector2 relative = myBoard.bot.Position - Position;
                Vector2 barrelOffset = Vector2.Normalize(relative);
                relative.Normalize();
                relative *= BULLET_SPEED;/*bullet's speed*/
                // Starts the bullet one scaled turret width from the tank's centre along the aim,
                // with a velocity of length 2 toward the bot's position at that moment.
                barrelOffset *= scale * turret.Width;/*bullet position same of turret*/
                myBoard.bullets.Add(new Bullet(Position + barrelOffset, relative, myBoard, damage));
                coolDownFrameCounter = CooldownTime();
                try
                {
                    sb.PlayCue("shoot");
                }
                catch (Exception) { }
            }
            coolDownFrameCounter--;
            if (!StoppedByEM)
            {
                Vector2 relative = myBoard.bot.Position - Position;
                turretRotation = (float)Math.Atan2(
                    relative.Y,
                    relative.X);
            }
                base.Update(t, b, sb);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            Texture2D body = firstTex ? texture1 : texture2;
            Draw(spriteBatch, body);
            origin = new Vector2(1150f / texture1.Width, turret.Height / 2);
            spriteBatch.Draw(turret, Position, null, Color.White, turretRotation, origin, scale * myBoard.ScaleFactor, SpriteEffects.None, 0f);
        }

        public virtual int CooldownTime()
        {
            return COOLDOWN_FRAMES;
        }
    }
}
