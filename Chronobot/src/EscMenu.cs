/*
 * Shows a pause overlay with a Return button and a Quit button, and turns mouse clicks on them
 * into exit signals. LoadContent must run before any Draw, because the textures are static and
 * shared by every instance. Each Update hit-tests the mouse against two fixed rectangles and
 * stores the hovered button in activeIndex, which Draw then highlights. A button acts when the
 * left button is released after being held over it. Return sets shouldExit, which Exited reports,
 * and Quit sets ParentShouldExit for the owner to read.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace Chronobot {
    /// <summary>
    /// Handles any code that deals with the Escape Screen
    /// </summary>
    public class EscMenu : IExitableScreen {

        #region Constants
        private const int BUTTONS = 2;

        /// <summary>
        /// Button geometry is in unscaled game coordinates, and Rectangle.Contains excludes the
        /// right and bottom edges. Return therefore covers x 96 to 381 and y 513 to 568, and Quit
        /// covers x 416 to 701.
        /// </summary>
        private const int BUTTON_TOP = 513;
        private const int BUTTON_HEIGHT = 56;
        private const int BUTTON_WIDTH = 286;
        /// <summary>
        /// These indices double as slots in the overlay arrays and in bounds, so every array must
        /// keep this order.
        /// </summary>
        private const int RETURN_INDEX = 0;
        private const int RETURN_LEFT = 96;
        private const int QUIT_INDEX = 1;
        private const int QUIT_LEFT = 416;
        /// <summary>
        /// Means the mouse is over neither button.
        /// </summary>
        private const int INVALID_INDEX = -1;
        #endregion

        #region Fields
        private static Texture2D main;
        static Texture2D[] overlayNonselected = new Texture2D[BUTTONS];
        static Texture2D[] overlaySelected = new Texture2D[BUTTONS];
        static Rectangle returnBounds = new Rectangle(
                RETURN_LEFT, BUTTON_TOP, BUTTON_WIDTH, BUTTON_HEIGHT);
        static Rectangle quitBounds = new Rectangle(QUIT_LEFT, BUTTON_TOP,
                BUTTON_WIDTH, BUTTON_HEIGHT);
        /// <summary>
        /// Static initializers run in textual order, so both rectangles are already set when their
        /// struct values are copied in here.
        /// </summary>
        static Rectangle[] bounds = new Rectangle[BUTTONS] { returnBounds,
                quitBounds };
        static Rectangle entireScreen = new Rectangle(0, 0, GameEngine.GAME_SCREEN_WIDTH, GameEngine.GAME_SCREEN_HEIGHT);

        /// <summary>
        /// Set by every Update and read by Draw to choose the highlighted overlay.
        /// </summary>
        private int activeIndex = INVALID_INDEX;
        /// <summary>
        /// True once the left button is seen pressed over a button, so the action fires on release
        /// rather than on press.
        /// </summary>
        private bool mouseWasDown = false;
        public bool shouldExit;

        bool parentShouldExit;
        /// <summary>
        /// Because levels can't access any members of the GameEngine
        /// instance, levels communicate to the GameEngine via these
        /// ParentShouldExit variables, instead of ShouldExit
        /// </summary>
        public bool ParentShouldExit { get { return parentShouldExit; } private set { parentShouldExit = value; } }
        #endregion

        #region Constructor
        public EscMenu() {
            shouldExit = false;
            ParentShouldExit = false;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Slot 0 gets the Return images and slot 1 the Quit images, matching RETURN_INDEX and
        /// QUIT_INDEX.
        /// </summary>
        public static void LoadContent(ContentManager manager) {
            main = manager.Load<Texture2D>("images/EscMenu/escMenu");
            overlayNonselected[0] = manager.Load<Texture2D>("images/EscMenu/returnGameNS");
            overlayNonselected[1] = manager.Load<Texture2D>("images/EscMenu/quitMenuNS");

            overlaySelected[0] = manager.Load<Texture2D>("images/EscMenu/returnGameS");
            overlaySelected[1] = manager.Load<Texture2D>("images/EscMenu/quitMenuS");
        }
        public void Update(GameTime t, SoundBank sb) {
            MouseState mouse = MouseMapped.GetState();
            Point p = new Point(mouse.X, mouse.Y);
            // The two rectangles do not overlap, since 381 is less than 416, so the order of these
            // tests does not change the result.
            if (returnBounds.Contains(p))
                activeIndex = RETURN_INDEX;
            else if (quitBounds.Contains(p))
                activeIndex = QUIT_INDEX;
            else
                activeIndex = INVALID_INDEX;

            if (activeIndex != INVALID_INDEX) {
                // A press only arms the click; the action runs on a later frame when the button is
                // released while still over a button.
                if (mouse.LeftButton == ButtonState.Pressed)
                    mouseWasDown = true;
                else if (mouseWasDown) {
                    mouseWasDown = false;
                    switch (activeIndex) {
                        case RETURN_INDEX:
                            shouldExit = true;
                            break;
                        case QUIT_INDEX:
                            ParentShouldExit = true;
                            break;
                        default:
                            // In this branch activeIndex can only be 0 or 1, so this case is not
                            // reached with the current constants.
                            throw new Exception("Clicked a button that didn't " +
                                    "correspond to any index?");
                    }
                }
            }
            // Clears the armed click when the release happens off both buttons, so a press that
            // drifts away does not fire later.
            if (mouse.LeftButton == ButtonState.Released)
                mouseWasDown = false;
        }
        public void Draw(SpriteBatch sb) {
            // ScaleMatrix maps the fixed game coordinates onto the actual output size.
            sb.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None, GameEngine.ScaleMatrix);

            // The background is drawn first, so with Deferred sorting the button overlays land on
            // top of it.
            sb.Draw(main, entireScreen, Color.White);
            for (int i = 0; i < BUTTONS; i++)
                if (i == activeIndex)
                    sb.Draw(overlaySelected[i], bounds[i], Color.White);
                else
                    sb.Draw(overlayNonselected[i], bounds[i], Color.White);

            sb.End();
        }
        /// <summary>
        /// Is the Escape Menu at its exit point
        /// </summary>
        public bool Exited() {
            // Only Return is reported here; Quit is signalled through ParentShouldExit instead.
            return shouldExit;
        }
        #endregion
    }
}
