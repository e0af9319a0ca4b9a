using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Chronobot {
	/* <summary>
	 * Entire purpose of this class is to scale mouse positions correctly so
	 * buttons will be clicked at the right places.  Remember, the game 
	 * calculates the positions of pixels of the screen on an 800x600 screen,
	 * not whatever the actual screen dimensions are. This class scales those back
	 * out.
	 * </summary>
	 */
	class MouseMapped {

		//The last state gotten from Mouse.GetState()
		private static MouseState lastState;

		//Get the actual state of the mouse.
		public static MouseState GetState() {
			return lastState;
		}

		/* Update the mouse state so the state given will be 
		 * Scaled based on actual screen, not the 800x600 screen
		 */
		public static void Update() {
			// Divides by the scale so a raw position maps back to 800x600 design space; at ScaleX
			// 1.6 a raw X of 800 becomes 500.
			MouseState raw = Mouse.GetState();
			lastState = new MouseState(
				(int) (raw.X / GameEngine.ScaleX),
				(int) (raw.Y / GameEngine.ScaleY),
				raw.ScrollWheelValue,
				raw.LeftButton,
				raw.MiddleButton,
				raw.RightButton,
				raw.XButton1,
				raw.XButton2
				);
		}


		/// <summary>
		/// Takes design-space coordinates and multiplies by the scale, the inverse of Update, so
		/// SetPosition(500, y) at ScaleX 1.6 moves the real cursor to 800.
		/// </summary>
		public static void SetPosition( float x, float y) {
			Mouse.SetPosition((int) (x * GameEngine.ScaleX), (int) (y * GameEngine.ScaleY));
		}

	}
}
