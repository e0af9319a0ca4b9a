using System;
using System.Collections.Generic;
using System.Linq; 
using System.IO;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace Chronobot {
	public class MainMenu : IExitableScreen {

		//Path to levels
		public static string LEVEL_DIR_PATH = ("Content/Levels");
		public static string TUTORIAL_DIR_PATH = ("Content/Levels/Tutorials");
		public static string PROGRESS_PATH = ("Content/Levels/progress.progress");

		#region Locations and Dimensions and Textures
		//Control of Main Menu Buttons
		private const int HORSHIFT = 3;
		private const int BUTTONS = 4;
		private const int BUTTON_TOP = 503;
		private const int BUTTON_HEIGHT = 66;

		//Constants for Start Button
		private const int START_INDEX = 0;
		private const int START_LEFT = 32;
		private const int START_WIDTH = 88;

		//Constants for Load Button
		private const int LOAD_INDEX = 1;
		private const int LOAD_LEFT = 120;
		private const int LOAD_WIDTH = 124;

		//Constants for Tutorial Button
		private const int TUTORIAL_INDEX = 2;
		private const int TUTORIAL_LEFT = 244;
		private const int TUTORIAL_WIDTH = 105;

		//Constants for Exit Button
		private const int EXIT_INDEX = 3;
		private const int EXIT_LEFT = 690;
		private const int EXIT_WIDTH = 83;

		private const int INVALID_INDEX = -1;

		//Images
		private static Texture2D mainFrame;
		private static Texture2D[] overlays = new Texture2D[4];
		private static Texture2D cursorTexture;

		//Button Bounds 
		private Rectangle startBounds = new Rectangle(START_LEFT, BUTTON_TOP, START_WIDTH, BUTTON_HEIGHT);
		private Rectangle loadBounds = new Rectangle(LOAD_LEFT, BUTTON_TOP, LOAD_WIDTH, BUTTON_HEIGHT);
		private Rectangle tutorialBounds = new Rectangle(TUTORIAL_LEFT, BUTTON_TOP, TUTORIAL_WIDTH, BUTTON_HEIGHT);
		private Rectangle exitBounds = new Rectangle(EXIT_LEFT, BUTTON_TOP, EXIT_WIDTH, BUTTON_HEIGHT);
		private Rectangle entireScreen = new Rectangle(0, 0, GameEngine.GAME_SCREEN_WIDTH, GameEngine.GAME_SCREEN_HEIGHT);
		#endregion

		//The index of the current overlay.
		private int activeIndex = INVALID_INDEX;

		//Which screen is being displayed.
		private IExitableScreen childScreen;

		//Should the game exit?
		public bool shouldExit;
		private bool mouseWasDown = false;
		private Cue cuePlayed;

		//levels
		private List<string> mainLevelPaths;
		private List<string> tutLevelPaths;
		private List<string> allLevelPaths;
		private List<string> allLevelNames;
		private static List<string> levelsProgress;

		//Gets the level progress.
		public static List<string> levelProgress {
			get {
				return MainMenu.levelsProgress;
			}
		}

		//Constructs a main menu with all the paths to the levels.
		public MainMenu() {
			mainLevelPaths = new List<string>();
			DirectoryInfo dir = new DirectoryInfo(LEVEL_DIR_PATH);
			FileInfo[] files = dir.GetFiles("*.level");
			foreach (FileInfo f in files) {
				
				mainLevelPaths.Add(LEVEL_DIR_PATH + "/" + f.Name);
			}
			mainLevelPaths.Sort();
			tutLevelPaths = new List<string>();
			dir = new DirectoryInfo(TUTORIAL_DIR_PATH);
			files = dir.GetFiles("*.level");
			foreach (FileInfo f in files) {
				tutLevelPaths.Add(TUTORIAL_DIR_PATH + "/" + f.Name);
			}
			tutLevelPaths.Sort();
			allLevelPaths = new List<string>();
			// Tutorials come first in the combined list, so load-screen order and names match
			// allLevelPaths.
			foreach (string s in tutLevelPaths) {
				allLevelPaths.Add(s);
			}
			foreach (string s in mainLevelPaths) {
				allLevelPaths.Add(s);
			}
			allLevelNames = getFileNames(allLevelPaths);
			// Progress holds completed level paths; getFileNames turns them into the names the
			// load screen compares.
			levelsProgress = LevelSerializer.LoadString(PROGRESS_PATH);
			shouldExit = false;
		}

		//Load's the textures used by the main menu.
		public static void LoadContent(ContentManager manager) {
			mainFrame = manager.Load<Texture2D>("images/MainMenu/gameMenuSingleFrame");
            overlays[START_INDEX] = manager.Load<Texture2D>("images/MainMenu/startOverlay");
            overlays[LOAD_INDEX] = manager.Load<Texture2D>("images/MainMenu/loadOverlay");
            overlays[TUTORIAL_INDEX] = manager.Load<Texture2D>("images/MainMenu/tutorialOverlay");
            overlays[EXIT_INDEX] = manager.Load<Texture2D>("images/MainMenu/exitOverlay");
            cursorTexture = manager.Load<Texture2D>("images/target");
		}

		/* Updates the main menu. IF a level is already being displayed,
		 * then the game will update the level. If a button is pressed,
		 * then it will load the corresponding screen.
		 */
		public void Update(GameTime t, SoundBank sb) {
			// Menu music starts on the first update, since a SoundBank is only available here.
			if (cuePlayed == null) {
				this.cuePlayed = sb.GetCue("menuMusic");
				this.cuePlayed.Play();
			}

			if (childScreen != null) {
				if (childScreen.Exited()) {
					childScreen = null;
					// After a child screen closes, music restarts only when it has stopped; the
					// old cue is disposed before a new one is fetched.
					if (cuePlayed == null || !cuePlayed.IsPlaying) {
						if (cuePlayed != null)
							cuePlayed.Dispose();
						cuePlayed = sb.GetCue("menuMusic");
						cuePlayed.Play();
					}
				} else
					childScreen.Update(t, sb);

			} else {

				#region Button Handling
					MouseState state = MouseMapped.GetState();
					Point mousePosition = new Point(state.X, state.Y);
					if (startBounds.Contains(mousePosition))
						activeIndex = START_INDEX;
					else if (loadBounds.Contains(mousePosition))
						activeIndex = LOAD_INDEX;
					else if (tutorialBounds.Contains(mousePosition))
						activeIndex = TUTORIAL_INDEX;
					else if (exitBounds.Contains(mousePosition))
						activeIndex = EXIT_INDEX;
					else activeIndex = INVALID_INDEX;
					// A button acts on release, and only if the press was seen while over a
					// button; releasing anywhere else clears the press.
					if (activeIndex != INVALID_INDEX) {
						if (state.LeftButton == ButtonState.Pressed)
							mouseWasDown = true;
						else if (mouseWasDown) {
							mouseWasDown = false;
							switch (activeIndex) {
								case START_INDEX:
									childScreen = new LevelView(mainLevelPaths, 0, false, sb);
									break;
								case LOAD_INDEX:
									childScreen = new LoadGame(allLevelPaths, allLevelNames, getFileNames(MainMenu.levelProgress));
									break;
								case TUTORIAL_INDEX:
									childScreen = new LevelView(tutLevelPaths, 0, true, sb);
									break;
								case EXIT_INDEX:
									shouldExit = true;
									break;
								// activeIndex is only set to the four button indices here, so this
								// case is not reached.
								default: throw new Exception("Clicked a button that didn't correspond to any index?");
							}
						}
					}
					if (state.LeftButton == ButtonState.Released)
						mouseWasDown = false;
					// Lets a newly opened screen update in the same frame it was created.
					if (childScreen != null) childScreen.Update(t, sb);
				#endregion
			}
		}

		//Draws the main menu if a level isn't already being display
		public void Draw(SpriteBatch sb) {
			if (childScreen != null) childScreen.Draw(sb);
			else {
				sb.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None, GameEngine.ScaleMatrix);
				sb.Draw(mainFrame, entireScreen, Color.White);
				if (activeIndex > INVALID_INDEX)
					sb.Draw(overlays[activeIndex], entireScreen, Color.White);
				sb.End();
			}

			// The cursor is drawn additively after all menu or child content, so it stays on top
			// and centred on the mouse point.
			sb.Begin(SpriteBlendMode.Additive, SpriteSortMode.Deferred, SaveStateMode.None, GameEngine.ScaleMatrix);
			Vector2 currentMousePos;
			currentMousePos.X = MouseMapped.GetState().X;
			currentMousePos.Y = MouseMapped.GetState().Y;
			sb.Draw(cursorTexture, currentMousePos, null, Color.SkyBlue, 0, .5f * new Vector2(cursorTexture.Width, cursorTexture.Height), 1, SpriteEffects.None, 0);
			sb.End();
		}

		//Returns whether the game is asking the game exit after game menu closed itself.
		public bool Exited() {
			return this.shouldExit;
		}

		//Updates all the levels that were completed for when the game needs to display them.
		public static void UpdateProg() {
			MainMenu.levelsProgress = LevelSerializer.LoadString(PROGRESS_PATH);
		}

		//Cleans a list of file names from a list of file paths.
		private static List<string> getFileNames(List<string> filenames) {
			List<string> names = new List<string>();
			foreach (string s in filenames) {
				// Strips the 6-character ".level" extension, then the first 15 characters, which
				// is the length of "Content/Levels/".
				string t = s.Substring(0, s.Length - 6);
				t = t.Substring(15);
				names.Add(t);
			}
			return names;
		}
	}
}
