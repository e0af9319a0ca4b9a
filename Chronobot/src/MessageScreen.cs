using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;

namespace Chronobot {
	class MessageScreen : IExitableScreen {
		public Color dimAmount = new Color(Color.White, 215);
		private static Texture2D messageBackground;
		private static Texture2D dimmer;
		public static SpriteFont messageFont;

		#region Constants
			private const int PADDING_SPACE = 120;
			private const int LINE_SPACING = 5;
			private const int SPRITEFONT_SIZE = 36;
			private const float SCALE_TITLE = 2f / 3;
			private const float SCALE_REGULAR = 4f / 9;

			public const string LINE_BREAK_MARK = "LINE_BREAK";
			public const string TITLE_END_MARK = ":";
		#endregion

		#region Message Parameters
			private bool exited;
			private string[] outputMessages;
			private Rectangle bounds;
			private Vector2[] positions;
			private Color color;
			private float scale;
		#endregion

		/* <summary> 
		 * Creates a message view to be displayed.
		 * </summary>
		 */
		public MessageScreen(string message, Rectangle bounds, Color color, float scale) {
			this.color = color;
			this.bounds = bounds;
			this.scale = scale;
			exited = false;

			string[] tokenMessage = message.Split();
			string currentMessage = "";
			List<string> currentOutputMessages = new List<string>();
			List<Vector2> currPositions = new List<Vector2>();

			foreach (string currentToken in tokenMessage) {
				if (currentToken.Equals(LINE_BREAK_MARK)) {
					currentOutputMessages.Add(currentMessage);
					currentMessage = "";
				} else {
					// Wraps before a word would push the line past the bounds width less 120
					// pixels of padding on each side.
					if (messageFont.MeasureString(currentMessage + " " + currentToken).X * scale * SCALE_REGULAR > (bounds.Width - PADDING_SPACE * 2)) {
						currentOutputMessages.Add(currentMessage);
						currentMessage = "";
					}
					// Avoids a leading space on a fresh line; a word wider than the box still gets
					// a line to itself.
					if(currentMessage.Equals("")) currentMessage += currentToken;
					else currentMessage += " " + currentToken;
				}
			}

			// A trailing LINE_BREAK leaves an empty current line, which is not added.
			if (!currentMessage.Equals("")) {
				currentOutputMessages.Add(currentMessage);
			}

			// Adds the height of each line plus 5 pixels of spacing, giving the block height used
			// for vertical centering.
			int heightFinder = 0;
			foreach (string s in currentOutputMessages) {
				int leftMost = PADDING_SPACE;
				currPositions.Add(new Vector2(leftMost, heightFinder));
				heightFinder += (int) (messageFont.MeasureString(s).Y * scale * SCALE_REGULAR) + LINE_SPACING;
			}

			// Offset that centers the block; a box 300 high holding 100 pixels of text starts
			// lines at 100.
			int topOffset = (int) (bounds.Height / 2f - heightFinder / 2f);
			outputMessages = currentOutputMessages.ToArray();
			positions = currPositions.ToArray();
			for (int count = 0; count < positions.Length; count++) {
				positions[count].Y += topOffset;
			}
		}
		
		/* <summary>
		 * Because there is no logic associated with this view. 
		 * Clicking an option just dismisses this view.
		 * </summary>
		 */
		public void Update(GameTime t, SoundBank sb) {
			if (MouseMapped.GetState().LeftButton == ButtonState.Pressed) {
				exited = true;
			}
		}


		/* <summary>
		 * Displays the message if this is the top view
		 * </summary>
		 */
		public void Draw(SpriteBatch sb) {
			sb.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None, GameEngine.ScaleMatrix);
			sb.Draw(dimmer, bounds, dimAmount);
			sb.Draw(messageBackground, bounds, color);
			for (int i = 0; i < outputMessages.Length; i++ ) {
				Color c = color;
				float scale = this.scale * SCALE_REGULAR;
				// A single word ending in a colon is drawn as a title, in a highlight colour at
				// 2/3 scale instead of 4/9, though its height was measured at the regular scale.
				if (!outputMessages[i].Contains(' ') && outputMessages[i].EndsWith(":")) {
					c = new Color(250, 255, 176);
					scale = this.scale * SCALE_TITLE;
				}
				sb.DrawString(messageFont, outputMessages[i], positions[i], c, 0, Vector2.Zero, scale, SpriteEffects.None, 0);  
			}
			sb.End();
		}

		/* <summary>
		 * Loads all the textures the message screen will use.
		 * </summary>
		 */
		public static void LoadContent(ContentManager manager) {
            messageBackground = manager.Load<Texture2D>("images\\messageBox");
			dimmer = manager.Load<Texture2D>("images\\blackBackground");
			messageFont = manager.Load<SpriteFont>("BankGothic");
		}

		
		/* <summary>
		 * Returns whether the message box has been exited or not. Makes sure
		 * the mouse button has been let go so a screen right underneath doesn't
		 * catch the event.
		 * </summary>
		 */
		public bool Exited() {
			// The exit only counts once the button is released, so the same click does not reach
			// the screen underneath.
			return exited && (MouseMapped.GetState().LeftButton == ButtonState.Released );
		}

		// resets the exited state of the message to false.
		public void ResetExited() {
			exited = false;
		}
	}
}
