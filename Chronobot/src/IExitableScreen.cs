/*
 * Extends the screen contract with a check telling the owner the screen has finished.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace Chronobot
{
    interface IExitableScreen : IScreen
    {
        bool Exited();
    }
}
