/*
 * Radial bomb picker shown while the right mouse button is held: five buttons ring a centre point,
 * and the cursor's direction from that centre selects one. While the button is up the centre
 * follows the mouse, and Tab or the keys 1 to 5 change the selection from the keyboard instead.
 * ActiveIndex exposes the chosen slot, whose type sits at the same index in the static bombs
 * array. LoadContent fills that array along with the textures, so it must run before Draw or any
 * lookup.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
namespace Chronobot.Screens
{
    public class BombSelector : IScreen
    {
        #region Textures

        public const int NUM_BUTTONS = 5;
        public const float MIN_RADIUS = 30;
        public const float IMAGE_DISTANCE = 70;
        public const int IMAGE_SIZE = 115;

        private static Texture2D[] normalButtons = new Texture2D[NUM_BUTTONS];
        private static Texture2D[] hoverButtons = new Texture2D[NUM_BUTTONS];
        private static Texture2D disabledButton;
        /// <summary>
        /// Slot order here matches the textures, enabled flags, number keys and ring position.
        /// </summary>
        internal static Type[] bombs = new Type[NUM_BUTTONS];

        // Loading Content.
        public static void LoadContent(ContentManager manager)
        {
            disabledButton = manager.Load<Texture2D>(@"images\BombSelector\inactive");
            bombs[0]=typeof(CountdownBomb);
            normalButtons[0] = manager.Load<Texture2D>(@"images\BombSelector\fiveSecondNS");
            hoverButtons[0] = manager.Load<Texture2D>(@"images\BombSelector\fiveSecondS");

            bombs[1] = typeof(MotionDetectBomb);
            normalButtons[1] = manager.Load<Texture2D>(@"images\BombSelector\proximityNS");
            hoverButtons[1] = manager.Load<Texture2D>(@"images\BombSelector\proximityS");

            bombs[2] = typeof(MagneticBomb);
            normalButtons[2] = manager.Load<Texture2D>(@"images\BombSelector\electromagneticNS");
            hoverButtons[2] = manager.Load<Texture2D>(@"images\BombSelector\electromagneticS");

            bombs[3] = typeof(TeleportingBomb);
            normalButtons[3] = manager.Load<Texture2D>(@"images\BombSelector\teleportNS");
            hoverButtons[3] = manager.Load<Texture2D>(@"images\BombSelector\teleportS");

            bombs[4] = typeof(Decoy);
            normalButtons[4] = manager.Load<Texture2D>(@"images\BombSelector\targetcloneNS");
            hoverButtons[4] = manager.Load<Texture2D>(@"images\BombSelector\targetCloneS");
        }

        #endregion
        /// <summary>
        /// One flag per slot; disabled slots show the inactive texture and cannot be chosen by
        /// cursor, Tab or number key.
        /// </summary>
        private bool[] buttonEnabled;
        private Vector2 center;
        private Rectangle centerBounds;

        /// <summary>
        /// True while the right button is up, so the first frame it is held can be detected to warp
        /// the cursor and play the opening cue once.
        /// </summary>
        private bool previouslyUnpaused;

        public int ActiveIndex { get { return activeIndex; } }
        private int activeIndex = 0;

        public BombSelector(params bool[] enabled)
        {
            // Exactly NUM_BUTTONS flags are required, matched by position to bombs.
            if (enabled.Length != NUM_BUTTONS)
                throw new ArgumentException();

            buttonEnabled = enabled;

            center = 0.5f * new Vector2(GameEngine.GAME_SCREEN_WIDTH, GameEngine.GAME_SCREEN_HEIGHT);
            // 127 equals IMAGE_DISTANCE plus half of IMAGE_SIZE (70 + 57.5, truncated), the reach
            // of the ring from its centre.
            int border = 127;
            centerBounds = new Rectangle(border, border, GameEngine.GAME_SCREEN_WIDTH - 2 * border, GameEngine.GAME_SCREEN_HEIGHT - 2 * border);
            previouslyUnpaused = true;
            lastState = Keyboard.GetState();
        }
        KeyboardState lastState;


        public void Update(GameTime t, Microsoft.Xna.Framework.Audio.SoundBank sb)
        {

            MouseState mouse = MouseMapped.GetState();
            if (mouse.RightButton != ButtonState.Pressed)
            {
                GetKeyInput();
                // The centre tracks the mouse but stays within centerBounds.
                center.X = MathHelper.Clamp(mouse.X, centerBounds.Left, centerBounds.Right);
                center.Y = MathHelper.Clamp(mouse.Y, centerBounds.Top, centerBounds.Bottom);
                previouslyUnpaused = true;
            }
            else
            {
                if (previouslyUnpaused)
                {
                    
                    // The cursor jumps to the ring centre, so the selection starts from a zero
                    // offset.
                    MouseMapped.SetPosition((int)center.X, (int)center.Y);
                    
                    try { sb.PlayCue("bombSelectOpen"); } catch (Exception) {}
                }
                previouslyUnpaused = false;

                Vector2 arrow = new Vector2(mouse.X, mouse.Y);
                arrow = arrow - center;

                // Y is negated because screen Y grows downward, making the angle counterclockwise
                // from the right; dividing by 2π gives a fraction of a turn in (-0.5, 0.5].
                float arrowAngle = (float)Math.Atan2(-arrow.Y, arrow.X) / MathHelper.TwoPi;

                arrowAngle -= 0.25f; // shift cursor postiion by a quarter.
                // After the shift, 0 is straight up, and negative values are wrapped into [0, 1).
                if (arrowAngle < 0f)
                {
                    arrowAngle += 1f;
                }
                // Rounds to the nearest 72-degree slot, with 5 folding back to 0. A cursor
                // straight left gives 0.5 - 0.25 = 0.25, and 0.25 times 5 is 1.25, so slot 1.
                int arrowButtonIndex = (int)(Math.Round(arrowAngle * NUM_BUTTONS)) % NUM_BUTTONS;
                // Inside MIN_RADIUS or over a disabled slot, the selection falls back to slot 0,
                // even if slot 0 is disabled.
                if (arrow.Length() > MIN_RADIUS && buttonEnabled[arrowButtonIndex])
                {
                    activeIndex = arrowButtonIndex;
                }
                else
                {
                    activeIndex = 0;
                }
                
            }

        }
        
      

        public void GetKeyInput()
        {
            KeyboardState kbState = Keyboard.GetState();
            // Keys act on release: up now and down in the previous call. Because of the else-if
            // chain, only one key is handled per call.
            if (kbState.IsKeyUp(Keys.Tab) && lastState.IsKeyDown(Keys.Tab))
            {
                // Tab moves to the next enabled slot and wraps around; the search ends only if
                // some slot is enabled.
                int newIndex = (activeIndex + 1) % NUM_BUTTONS;
                while (!buttonEnabled[newIndex])
                    newIndex = (newIndex + 1) % NUM_BUTTONS;
                    activeIndex = newIndex;
            }
                
            else if (kbState.IsKeyUp(Keys.D1) && lastState.IsKeyDown(Keys.D1))
           {
               if (buttonEnabled[0]) activeIndex = 0;
           }
           else if (kbState.IsKeyUp(Keys.D2) && lastState.IsKeyDown(Keys.D2))
           {
               if (buttonEnabled[1]) activeIndex = 1;
           }
           else if (kbState.IsKeyUp(Keys.D3) && lastState.IsKeyDown(Keys.D3))
           {
               if (buttonEnabled[2]) activeIndex = 2;
           }
           else if (kbState.IsKeyUp(Keys.D4) && lastState.IsKeyDown(Keys.D4))
           {
               if (buttonEnabled[3]) activeIndex = 3;
           }
           else if (kbState.IsKeyUp(Keys.D5) && lastState.IsKeyDown(Keys.D5))
           {
               if (buttonEnabled[4]) activeIndex = 4;
           }
            // Stored on every call for release detection, but Update calls this only while the
            // menu is closed, so it is not refreshed while the menu is open.
            lastState = kbState;
        }
        public void Draw(SpriteBatch sb)
        {
            MouseState mouse = MouseMapped.GetState();
            if (mouse.RightButton != ButtonState.Pressed)
                return;

            sb.Begin();

            // Draw buttons.
            
            float angle = 0; // 0 is straight up and positive is ccw
            for (int i = 0; i < NUM_BUTTONS; ++i)
            {
                // The centre is converted to screen space with ScaleX and ScaleY, then offset 70
                // along the slot angle; slot 1 at 72 degrees sits about 66.6 left and 21.6 up.
                Rectangle imageBox = new Rectangle((int)(center.X * GameEngine.ScaleX - IMAGE_DISTANCE * Math.Sin(angle) - IMAGE_SIZE / 2.0f), (int)(center.Y * GameEngine.ScaleY - IMAGE_DISTANCE * Math.Cos(angle) - IMAGE_SIZE / 2.0f), IMAGE_SIZE, IMAGE_SIZE);
                Texture2D texture;
                // scale 10%
                float scaleFactor = 1.1f;
                // The active slot takes precedence over the disabled check and grows 10% in width
                // and height only, so it expands right and down from its top-left corner.
                if (activeIndex == i)
                {
                    texture = hoverButtons[i];
                    imageBox.Width = (int)(imageBox.Width * scaleFactor);
                    imageBox.Height = (int)(imageBox.Height * scaleFactor);

                }
                else if (!buttonEnabled[i])
                    texture = disabledButton;
                else
                    texture = normalButtons[i];

                sb.Draw(texture, imageBox, Color.White);
                angle += MathHelper.TwoPi / NUM_BUTTONS; // every iteration rotates counterclockwise by 72 degrees

            }

            sb.End();

        }
      
    }
}
