/*
 * Turns mouse and keyboard state into movement orders for one Robot, once per ReadInput call. By
 * default the destination follows the mouse, clamped to an inset rectangle. Clicks queue tile
 * centres as waypoints, and while any remain the first one overrides the mouse as the destination.
 * Reaching the first waypoint consumes it and raises droppedBomb for that call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Chronobot
{
    internal class RobotController
    {
        public List<Vector2> WayPoints { get { return wayPoints; } set { wayPoints = value; } }

        private Rectangle bounds;
        private List<Vector2> wayPoints;
        internal Board board;

        internal bool droppedBomb;
        private Robot bot;
        private MouseState lastState;
        internal Vector2 destination;

        internal MapTile activeTile;

        public RobotController(Rectangle bounds, Board board, Robot bot)
        {
            // Insets 40 pixels on each side from a fixed origin, ignoring the passed rectangle's X
            // and Y; an 800 by 600 bounds gives a clamp range of 40 to 760 horizontally and 40 to
            // 560 vertically.
            this.bounds = new Rectangle(40, 40, bounds.Width - 80, bounds.Height - 80);

            destination = new Vector2(MouseMapped.GetState().X, MouseMapped.GetState().Y);
            wayPoints = new List<Vector2>();
            this.board = board;
            this.bot = bot;
            activeTile = null;
        }

        public void ReadInput()
        {
            MouseState mouseState = MouseMapped.GetState();
            ButtonState left = mouseState.LeftButton;

            // Reset on every call, so droppedBomb is true only for the call in which a waypoint
            // was consumed.
            droppedBomb = false;

            MapTile mouseTile = board.TileAtPosition(MouseMapped.GetState().X, MouseMapped.GetState().Y);
            if (!(mouseTile != null && mouseTile.IsPassable))
            {
                activeTile = null;
            }
            else
            {
                activeTile = mouseTile;
            }

            // tell it where to go
            float destX = MathHelper.Clamp(mouseState.X, bounds.Left, bounds.Right);
            float destY = MathHelper.Clamp(mouseState.Y, bounds.Top, bounds.Bottom);
            destination.X = destX;
            destination.Y = destY;


            KeyboardState aKeyState = Keyboard.GetState();

            // R takes precedence over U and Space; because held keys are checked every call,
            // holding U removes one waypoint per call until the list is empty.
            if (aKeyState.GetPressedKeys().Contains(Keys.R))
            {
                wayPoints.Clear();
            }
            else if (aKeyState.GetPressedKeys().Contains(Keys.U) ||
                aKeyState.GetPressedKeys().Contains(Keys.Space))
            {
                if (wayPoints.Count > 0)
                    wayPoints.RemoveAt(wayPoints.Count - 1);
            }

            // add a waypoint if clicked
            if (mouseState.LeftButton == ButtonState.Pressed)
            {
                MapTile mTile = activeTile;
                // Checks the held button state rather than a click edge, so dragging adds each new
                // tile passed over; the Contains check stops the same tile from being queued again
                // on later calls.
                if (mTile != null && mTile.IsPassable && !mTile.HasLiveBomb() && !wayPoints.Contains(mTile.Center))
                {
                    Vector2 newWayPoint = mTile.Center;
                    wayPoints.Add(newWayPoint);
                }
            }

            // check if close to point
            if (wayPoints.Count != 0)
            {
                Vector2 wayPoint = wayPoints[0];
                float distance = Vector2.Distance(bot.Position, wayPoint);
                // A waypoint within reach is kept until the bot can drop a bomb, so the bot waits
                // there rather than moving on.
                if (distance < Robot.ACCEPTABLE_DIST_FROM_GOAL && bot.CanDropBomb())
                {
                    droppedBomb = true;
                    wayPoints.RemoveAt(0);
                }

                // Runs after the removal above, so the destination jumps straight to the next
                // queued waypoint; the mouse position only steers the bot once the list is empty.
                if (wayPoints.Count != 0)
                    destination = wayPoints[0];
            }

            lastState = mouseState;
        }
    }
}
