/*
 * Makes a decoy bomb that never explodes and only soaks up enemy hits. On each update, every enemy
 * standing on its tile damages it, a Boss only when its attack has recharged. Once its health of 2
 * reaches zero it is marked destroyed.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace Chronobot
{
    public class Decoy : Bomb
    {
        private const int DECOY_COST = 2000;
        private const int DECOY_HEALTH = 2;
        private int health;

        public Decoy(Vector2 pos, Board b)
            : base(pos, b)
        {
            health = DECOY_HEALTH;
        }

        private static Texture2D decoyTex;

        /// <summary>
        /// Left empty, so a decoy has no blast and ends only through takeDamage.
        /// </summary>
        public override void DoEffect(SoundBank sb)
        {

        }

        public static void LoadContent(ContentManager manager)
        {
            decoyTex = manager.Load<Texture2D>("images\\DC");
        }

        public override void Draw(SpriteBatch sb)
        {
            sb.Draw(decoyTex, Position, null, Color.White, 0,
                new Vector2(decoyTex.Width * 0.5f, decoyTex.Height * 0.5f),
                myBoard.ScaleFactor, SpriteEffects.None, 0);

        }

        public override void Update(GameTime t, Board b, SoundBank sb)
        {
            if (Destroyed)
                return;
            List<GameObject> objs = myBoard.TileAtPosition( this.Position).Objs;
            foreach (GameObject o in objs)
            {
                if (o is Enemy)
                {
                    // A Boss hits only when CanAttackNow allows it, at most once every 61 calls;
                    // its damage of 20 is above the decoy's 2 health, so one boss hit destroys it.
                    if (o is Boss)
                    {
                        Boss bo = (Boss)o;
                        if (bo.CanAttackNow())
                            takeDamage(bo.GetDamage());
                    }
                    else takeDamage(((Enemy)o).GetDamage());
                }
            }
        }

        /// <summary>
        /// Hits after destruction are ignored; a hit of 20 leaves health at -18, which also counts
        /// as destroyed.
        /// </summary>
        public void takeDamage(int d)
        {
            if (!Destroyed)
            {
                health -= d;
                if (health <= 0)
                    Destroyed = true;
            }
        }

        public override int getCost()
        {
            return Decoy.DECOY_COST;
        }

        public static int Cost()
        {
            return Decoy.DECOY_COST;
        }

        public static Texture2D iconicTexture()
        {
            return decoyTex;
        }
    }
}
