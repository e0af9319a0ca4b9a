/*
 * Shows a text message word-wrapped and centred inside a rectangle, and reports when the player
 * clicks to close it. The constructor does all layout once: it splits the text into lines that fit
 * the width, then stores a top-left position for each line. Draw only replays those lines and
 * positions, and Update only watches the mouse. GameEngine.font must be loaded before any instance
 * is built, since layout measures text with it.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Chronobot.Screens
{
    class MessageScreen : IExitableScreen
    {
        /// <summary>
        /// Horizontal margin taken from the usable width: with bounds 400 wide, a line wraps once
        /// its scaled width would pass 360.
        /// </summary>
        private const int PADDING_SPACE = 40;
        private const int LINE_SPACING = 10;
        private static Texture2D messageBackground;

        private bool exited;
        private String[] outputMessages;
        private Rectangle bounds;
        private Vector2[] positions;
        private int lineHeight;
        private Color color;
        private float scale;

        public MessageScreen(String message, Rectangle bounds, Color color, float scale)
        {
            this.color = color;
            this.bounds = bounds;
            this.scale = scale;
            exited = false;
            String[] inputWords = message.Split();
            String line = "";
            //Convert space seperated string into array of one line strings and get line height;
            lineHeight = (int)(GameEngine.font.MeasureString("t").Y * scale);
            List<String> separateLines = new List<string>();
            List<Vector2> linePositions = new List<Vector2>();
            foreach (String word in inputWords)
            {
                // The current line is flushed before the word that would overflow it, so that word
                // starts the next line.
                if(GameEngine.font.MeasureString(line + " " + word).X * scale > bounds.Width - PADDING_SPACE)
                {
                    separateLines.Add(line);
                    line = "";
                }
                if (line.Equals("")) line += word;
                else line += " " + word;
            }
            // Keeps the last partial line; a message with no words gives no lines at all.
            if (!line.Equals(""))
            {
                separateLines.Add(line);
            }
            // Counts the gaps between lines, which is 0 for zero or one line.
            int spacing = separateLines.Count < 2 ? 0 : separateLines.Count - 1;
            // Vertical centring in the bounds: total block height is lineHeight per line plus
            // LINE_SPACING between lines. Example: 3 lines of height 20 in a 300-high area give
            // 300/2 - (60 + 20)/2 = 110 below its top for the first line.
            int h = bounds.Y + bounds.Height / 2 - (lineHeight * separateLines.Count + spacing * LINE_SPACING) / 2;
            foreach (String lineToDraw in separateLines)
            {
                Console.WriteLine(lineToDraw);
                int x_position = bounds.X + bounds.Width / 2 - (int)(GameEngine.font.MeasureString(lineToDraw).X * scale / 2);
                linePositions.Add(new Vector2(x_position, h));
                h += (lineHeight + LINE_SPACING);
            }
            outputMessages = separateLines.ToArray();
            positions = linePositions.ToArray();
        }

        public void Update(GameTime t, SoundBank sb)
        {
            // Reads the held button state rather than a new press, so a button already down exits
            // on the first Update.
            if(Mouse.GetState().LeftButton == ButtonState.Pressed)
            {
                exited = true;
            }
        }

        public void Draw(SpriteBatch sb)
        {
            sb.Begin();
            for(int i = 0; i < outputMessages.Length; i++)
            {
                sb.DrawString(GameEngine.font, outputMessages[i], positions[i], color, 0f, Vector2.Zero, scale, SpriteEffects.None, 0f);
            }
            sb.End();
        }

        public static void LoadContent(ContentManager manager)
        {
            // Static, so one load serves every instance.
            messageBackground = manager.Load<Texture2D>("images\\messageBackground");
        }

        /// <summary>
        /// The caller polls this after Update to know when to leave the screen.
        /// </summary>
        public bool Exited()
        {
            return exited;
        }
    }
}
