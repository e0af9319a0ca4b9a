using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Chronobot {
	/// <summary>
	/// The level list of the main menu's Load button: every level is listed by name, and a level
	/// the player has already entered (one in the progress list) starts on a click.
	/// </summary>
	public class LoadGame : IExitableScreen {

		private const int LIST_LEFT = 100;
		private const int LIST_TOP = 80;
		private const int ROW_HEIGHT = 30;
		private const int ROW_WIDTH = 600;
		private const int INVALID_INDEX = -1;

		private static Color REACHED_COLOR = Color.White;
		private static Color LOCKED_COLOR = Color.Gray;
		private static Color ACTIVE_COLOR = Color.Yellow;

		private List<string> levelPaths;
		private List<string> levelNames;
		private List<string> reachedNames;

		//The level being played, started from this list.
		private IExitableScreen childScreen;

		//The row under the mouse; the row after the last level is the back button.
		private int activeIndex = INVALID_INDEX;
		private bool mouseWasDown = false;
		private bool exited = false;

		/// <summary>
		/// Paths and names are in the same order; reachedNames are the names of the levels in the
		/// progress list.
		/// </summary>
		public LoadGame(List<string> allLevelPaths, List<string> allLevelNames, List<string> reachedNames) {
			levelPaths = allLevelPaths;
			levelNames = allLevelNames;
			this.reachedNames = reachedNames;
		}

		private Rectangle RowBounds(int index) {
			return new Rectangle(LIST_LEFT, LIST_TOP + index * ROW_HEIGHT, ROW_WIDTH, ROW_HEIGHT);
		}

		private bool Reached(int index) {
			return reachedNames.Contains(levelNames[index]);
		}

		/// <summary>
		/// A row acts on release, as the main menu's buttons do; only reached levels start.
		/// </summary>
		public void Update(GameTime t, SoundBank sb) {
			if (childScreen != null) {
				if (childScreen.Exited()) {
					childScreen = null;
					// The level entered more levels into the progress file; list them as reached.
					MainMenu.UpdateProg();
					foreach (string path in MainMenu.levelProgress) {
						int index = levelPaths.IndexOf(path);
						if (index >= 0 && !reachedNames.Contains(levelNames[index]))
							reachedNames.Add(levelNames[index]);
					}
				} else
					childScreen.Update(t, sb);
				return;
			}

			MouseState state = MouseMapped.GetState();
			Point mousePosition = new Point(state.X, state.Y);
			activeIndex = INVALID_INDEX;
			for (int i = 0; i <= levelNames.Count; i++) {
				if (RowBounds(i).Contains(mousePosition))
					activeIndex = i;
			}
			if (activeIndex != INVALID_INDEX) {
				if (state.LeftButton == ButtonState.Pressed)
					mouseWasDown = true;
				else if (mouseWasDown) {
					mouseWasDown = false;
					if (activeIndex == levelNames.Count)
						exited = true;
					else if (Reached(activeIndex)) {
						bool tutorial = levelPaths[activeIndex].StartsWith(MainMenu.TUTORIAL_DIR_PATH);
						// As the main menu does, the level goes on into its own list alone.
						List<string> list = levelPaths.FindAll(p => p.StartsWith(MainMenu.TUTORIAL_DIR_PATH) == tutorial);
						childScreen = new LevelView(list, list.IndexOf(levelPaths[activeIndex]), tutorial, sb);
					}
				}
			}
			if (state.LeftButton == ButtonState.Released)
				mouseWasDown = false;
		}

		/// <summary>
		/// Reached levels are drawn white, the others grey, the row under the mouse yellow.
		/// </summary>
		public void Draw(SpriteBatch sb) {
			if (childScreen != null) {
				childScreen.Draw(sb);
				return;
			}
			sb.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None, GameEngine.ScaleMatrix);
			sb.Draw(LevelView.backgrounds[0], new Rectangle(0, 0, GameEngine.GAME_SCREEN_WIDTH, GameEngine.GAME_SCREEN_HEIGHT), Color.White);
			sb.DrawString(GameEngine.font, "Load a level", new Vector2(LIST_LEFT, LIST_TOP - 2 * ROW_HEIGHT), Color.White, 0, GameEngine.FONT_ORIGIN, GameEngine.FONT_SCALE, SpriteEffects.None, 0);
			for (int i = 0; i <= levelNames.Count; i++) {
				bool live = i == levelNames.Count || Reached(i);
				Color c = !live ? LOCKED_COLOR : (i == activeIndex ? ACTIVE_COLOR : REACHED_COLOR);
				string text = i == levelNames.Count ? "Back" : levelNames[i];
				Rectangle row = RowBounds(i);
				sb.DrawString(GameEngine.font, text, new Vector2(row.X, row.Y), c, 0, GameEngine.FONT_ORIGIN, GameEngine.FONT_SCALE, SpriteEffects.None, 0);
			}
			sb.End();
		}

		public bool Exited() {
			return exited;
		}
	}
}
