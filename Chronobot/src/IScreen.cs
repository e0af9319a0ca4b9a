/*
 * Defines the per-frame screen contract: update with time and a sound bank, then draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace Chronobot {
    interface IScreen
    {
        void Update(GameTime t, SoundBank sb);
        void Draw(SpriteBatch sb);
    }
}
