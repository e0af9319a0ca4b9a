/*
 * Models a timed magnetic bomb that holds enemies within a two-tile radius by setting their
 * StoppedByEM flag, and frees them when it blows. Each Update steps the animation, counts the
 * timer down and calls DoEffect. The bomb blows when the timer runs out, or when an enemy that can
 * disarm it comes within half a tile. LoadContent must run before any bomb is drawn or shown as an
 * icon, since the textures are static.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace Chronobot {
	public class MagneticBomb : Bomb {
		const int COST = 1000;
		public const float TILES_RADIUS_COVERS = 2;
		public const int TIMER_FRAMES = 600;
		private static Texture2D[] mineTextures;
		private static Texture2D circleTex;
		private int index;

		public MagneticBomb( Vector2 pos, Board b) : base (pos, b) {
			index = 0;
			// With a tile width of 40, for example, the radius is 80.
			radius = b.TileWidth * TILES_RADIUS_COVERS;
			timer = MagneticBomb.TIMER_FRAMES;
		}

		public static void LoadContent(ContentManager manager) {
			MagneticBomb.mineTextures = new Texture2D[6];
			// Loads six animation frames into slots 0 to 5, which the index in Update cycles
			// through.
			for (int i = 1; i < 7; i++) {
				mineTextures[i - 1] = manager.Load<Texture2D>("images\\EM0" + i);
			}
			MagneticBomb.circleTex = manager.Load<Texture2D>("images\\circle");
		}


		public override void Update(GameTime t, Board b, SoundBank sb) {
			index = (index + 1) % 6;
			// An explosion marks the bomb destroyed one update later, so the final Draw is
			// skipped, and releases the enemies in range, also when a chain set it off.
			if (exploded) {
				Destroyed = true;
				ReleaseEnemies();
			} else {
				timer--;
				// Counting down from 600, the timer reaches 0 on the 600th update, which blows the
				// bomb.
				if (timer < 1) {
					exploded = true;
					AI.NotifyBombBlow();
					ReleaseEnemies();
				} else {
					DoEffect(sb);
				}
			}
		}

		public override void Draw(SpriteBatch spriteBatch) {
			if (!exploded) {
				Texture2D mineToDraw = mineTextures[index];
				
				spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None, GameEngine.ScaleMatrix);
				spriteBatch.Draw(mineToDraw, Position, null, Color.White, 0, new Vector2(mineToDraw.Width * .5f, mineToDraw.Height * .5f), myBoard.ScaleFactor, SpriteEffects.None, 0);
				spriteBatch.End();
				
				spriteBatch.Begin(SpriteBlendMode.Additive, SpriteSortMode.Deferred, SaveStateMode.None, GameEngine.ScaleMatrix);
				
				Vector2 center = new Vector2(MagneticBomb.circleTex.Width * .5f, MagneticBomb.circleTex.Height * .5f);
				// Scales the circle so its drawn width equals the diameter; a 160-wide texture
				// with radius 80 gives a scale of 1.
				float scale = 2 * radius / (circleTex.Width);
				Color color = new Color(.2f,.2f,0);

				spriteBatch.Draw(MagneticBomb.circleTex, Position, null, color, 0, center, scale, SpriteEffects.None, 0);
				spriteBatch.End();
			}
		}

		public override void DoEffect(SoundBank sb) {
			if (!exploded) {
				List<Enemy> closeEnemies = this.closeEnemies(radius);
				foreach ( Enemy e in closeEnemies) {
					// A disarming enemy blows the bomb at once, so the loop stops and everyone in
					// range is freed below.
					if( InRange(e, myBoard.TileWidth/2) && e.canDisarm(this.GetType()) ) {
						this.exploded = true;
						AI.NotifyBombBlow();
						break;
					}
					if(InRange(e, radius) && !e.ImmuneTo(this.GetType()))
						e.StoppedByEM = true;
				}
				if (exploded) {
					ReleaseEnemies();
				}
			}
		}

		/// <summary>
		/// Lets go of every enemy within the bomb's radius.
		/// </summary>
		private void ReleaseEnemies() {
			foreach (Enemy e in myBoard.enemies)
				if (InRange(e, radius))
					e.StoppedByEM = false;
		}

		public override int getCost() {
			return COST;
		}

		/// <summary>
		/// Static twin of getCost, so the price can be read without an instance.
		/// </summary>
		public static int Cost() {
			return COST;
		}

		public static Texture2D iconicTexture() {
			return MagneticBomb.mineTextures[0];
		}
	}
}
