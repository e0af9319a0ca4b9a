using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace Chronobot.Screens
{
    /// <summary>
    /// The in-level display of the robot's health, lives and money, along the bottom of the
    /// screen.
    /// </summary>
    public class InGameMenu : IScreen
    {
        private static Vector2 TEXT_POSITION = new Vector2(10, 570);

        private Board board;
        private string text;

        public InGameMenu(Board board)
        {
            this.board = board;
            text = "";
        }

        /// <summary>
        /// The text drawn, as of the last Update.
        /// </summary>
        internal string Text
        {
            get { return text; }
        }

        /// <summary>
        /// Reads the board's current robot, which LevelView may replace between levels.
        /// </summary>
        public void Update(GameTime t, SoundBank sb)
        {
            Robot bot = board.bot;
            text = "Health: " + bot.MyHealth.CurrentHealth + "   Lives: " + bot.MyHealth.Lives
                + "   Money: $" + bot.Money.Amount;
        }

        /// <summary>
        /// Draws inside the batch Board has already begun.
        /// </summary>
        public void Draw(SpriteBatch sb)
        {
            sb.DrawString(GameEngine.font, text, TEXT_POSITION, Color.White, 0, GameEngine.FONT_ORIGIN, GameEngine.FONT_SCALE, SpriteEffects.None, 0);
        }
    }
}
