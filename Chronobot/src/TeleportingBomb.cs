using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Chronobot
{
    /// <summary>
    /// Mine that goes off when an enemy comes onto it (within half a tile) and sends every enemy
    /// within 1.5 tiles that is not immune to it back to a spawn point. An enemy that can disarm
    /// it sets it off harmlessly. Either way it is spent.
    /// </summary>
    public class TeleportingBomb : Bomb
    {
        private const int COST = 1500;
        public const float TILES_RADIUS_COVERS = 1.5f;

        private static Texture2D texture;
        private static Texture2D circleTex;
        private static Random rand = new Random();

        public TeleportingBomb(Vector2 pos, Board b)
            : base(pos, b)
        {
            // With 40-pixel tiles the teleport reaches 60 pixels.
            radius = b.TileWidth * TILES_RADIUS_COVERS;
        }

        public static new void LoadContent(ContentManager manager)
        {
            texture = manager.Load<Texture2D>("images\\TP");
            circleTex = manager.Load<Texture2D>("images\\circle");
        }

        public override void Update(GameTime t, Board b, SoundBank sb)
        {
            // Spent bombs, including those a neighbour's blast has flagged, go at the next update.
            if (exploded)
                Destroyed = true;
            else
                DoEffect(sb);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            if (!exploded)
            {
                spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None, GameEngine.ScaleMatrix);
                spriteBatch.Draw(texture, Position, null, Color.White, 0,
                    new Vector2(texture.Width * 0.5f, texture.Height * 0.5f),
                    myBoard.ScaleFactor, SpriteEffects.None, 0);
                spriteBatch.End();

                spriteBatch.Begin(SpriteBlendMode.Additive, SpriteSortMode.Deferred, SaveStateMode.None, GameEngine.ScaleMatrix);
                // The circle's width is scaled to the teleport's diameter.
                float scale = 2 * radius / circleTex.Width;
                spriteBatch.Draw(circleTex, Position, null, new Color(0.2f, 0.2f, 0), 0,
                    new Vector2(circleTex.Width * 0.5f, circleTex.Height * 0.5f), scale, SpriteEffects.None, 0);
                spriteBatch.End();
            }
        }

        public override void DoEffect(SoundBank sb)
        {
            if (exploded)
                return;

            foreach (Enemy e in myBoard.enemies)
            {
                if (InRange(e, myBoard.TileWidth / 2))
                {
                    exploded = true;
                    AI.NotifyBombBlow();
                    // A disarming enemy spends the bomb without teleporting anyone.
                    if (e.canDisarm(GetType()))
                        return;
                    break;
                }
            }
            if (!exploded)
                return;

            foreach (Enemy e in closeEnemies(radius))
            {
                if (!e.ImmuneTo(GetType()))
                {
                    MapPoint spawn = myBoard.spawnPoints[rand.Next(myBoard.spawnPoints.Count)];
                    e.Teleport(myBoard[spawn.X, spawn.Y].Center);
                    myBoard.statPack.enemiesTeleported++;
                }
            }
            makeRespawnFlash();
        }

        public override int getCost()
        {
            return COST;
        }

        public static int Cost()
        {
            return COST;
        }

        public static Texture2D iconicTexture()
        {
            return texture;
        }
    }
}
