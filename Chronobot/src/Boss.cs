/*
 * Makes the boss enemy, a ShootingEnemy with 300 health. Its immunities and the bomb types it can
 * disarm come from lists passed in. Its gun cools down in 60 frames instead of 300, and its
 * bullets are built with -20 instead of -5. CanAttackNow gates a separate close attack that Decoy
 * applies through GetDamage, and Update adds smoke that grows as health falls before running the
 * shooting logic.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace Chronobot
{
    public class Boss : ShootingEnemy
    {
        public const int BOSS_HEALTH = 300;
        private const int BOSS_BASE_DAMAGE = 20;
        private List<Type> immunities;
        private List<Type> disarms;
        private const int RECHARGE = 60;
        private const int GUN_COOLDOWN = 60;
        private int attackRecharge;
        private const int BOSS_BULLET_DAMAGE = -20;
        private const int MAX_SMOKE = 3;

        private static Texture2D bossimage1,bossimage2;


        public Boss(Vector2 pos, Vector2 direction, Rectangle b, Board bd, List<Type> immunities, List<Type> disarms)
            : base(pos, direction, b, bd)
        {
            ai = new AI(new List<MapTile>(), this);
            this.immunities = immunities;
            this.disarms = disarms;
            health = BOSS_HEALTH;
            damage = BOSS_BULLET_DAMAGE;
            attackRecharge = 0;
        }

        public override bool ImmuneTo(Type t)
        {
            return immunities.Contains(t);
        }

        public override bool canDisarm(Type t)
        {
            return disarms.Contains(t);
        }

        /// <summary>
        /// Each call counts down the recharge, so after a true the next 60 calls return false and
        /// the 62nd returns true again; calls while stopped by EM return false without counting.
        /// </summary>
        public bool CanAttackNow()
        {
            if (StoppedByEM)
                return false;
            else if (attackRecharge > 0)
            {
                attackRecharge--;
                return false;
            }
            else
            {
                attackRecharge = RECHARGE;
                return true;
            }
        }

        public static void LoadContent(ContentManager manager)
        {
             bossimage1 = manager.Load<Texture2D>("images//bossTank01");
             bossimage2= manager.Load<Texture2D>("images//bossTank02");
        }

        public int GetDamage()
        {
            return Boss.BOSS_BASE_DAMAGE;
        }

        public override void Update(GameTime t, Board b, SoundBank sb)
        {
            // Smoke count is 3 times the fraction of health lost, truncated: 300 health gives 0,
            // 200 gives 1, 100 gives 2 and 0 gives 3.
            makeGenericSmoke((int)((float)MAX_SMOKE * (BOSS_HEALTH - health) / BOSS_HEALTH),Vector2.Zero);
            base.Update(t, b, sb);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
           Texture2D body = firstTex ? bossimage1 : bossimage2;
            Draw(spriteBatch, body);
            origin = new Vector2(1150f / body.Width, turret.Height / 2);
            spriteBatch.Draw(turret, Position, null, Color.White, turretRotation, origin, 0.1f * myBoard.ScaleFactor, SpriteEffects.None, 0f);
        }
      /// <summary>
      /// ShootingEnemy.Update reloads its shot counter from this after each shot.
      /// </summary>
      public override int CooldownTime()
      {
          return GUN_COOLDOWN;
      }
    }
}
