/*
 * Wraps a Chronobot.Board sized to the editor's world area and turns pixel positions into tile
 * edits through TileAtPosition, while forwarding drawing and resetting straight to the board.
 * GetMapPath hands out the board's path only when it has a base and a spawn point. Resize builds a
 * board with a new horizontal tile count and copies the current path's properties onto it.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace LevelEditor
{
    class DemoLevel
    {
        private Chronobot.Board b;
        private Editor editor;

        public DemoLevel(Editor editor)
        {
            b = new Chronobot.Board(editor.NumTilesX, new Microsoft.Xna.Framework.Rectangle(0, 0, editor.WorldWidth, editor.WorldHeight));
            this.editor = editor;
        }

        public void Draw()
        {
            b.Draw(GameGraphics.Instance.SpriteBatch, ContentHolder.GameContent.Instance.Tiles, ContentHolder.GameContent.Instance.EntryLight, ContentHolder.GameContent.Instance.BaseSprite);
        }

        public void Reset()
        {
            b.Reset();
        }

        public void AddBase(int x, int y)
        {
            // The pixel position is mapped to its tile twice, once for each coordinate passed to
            // the board.
            b.SetBase(b.TileAtPosition(x, y).X, b.TileAtPosition(x, y).Y);
        }

        public void AddTile(int x, int y)
        {
            b.SetPassable(b.TileAtPosition(x, y).X, b.TileAtPosition(x, y).Y);
        }

        public void AddSpawnPoint(int x, int y)
        {
            b.SetSpawnPoint(b.TileAtPosition(x, y).X, b.TileAtPosition(x, y).Y);
        }

        public Chronobot.MapPath GetMapPath()
        {
            Chronobot.MapPath path = b.GetPath();
            // Throws instead of returning a partial path, so callers must catch it; a board with
            // bases but no spawn points passes the first check and fails the second.
            if (path.NumBases() < 1)
            {
                throw new Exception("You need to specify at least one base!");
            }
            if (path.NumSpawnPoints() < 1)
            {
                throw new Exception("You need to specify at least one spawn point!");
            }
            return path;
        }

        public void SetBoard(Chronobot.Board b) {
            this.b = b;
        }

        public void TryRemoveTileAt(int x, int y)
        {
            b.TryRemoveAt(b.TileAtPosition(x, y).X, b.TileAtPosition(x, y).Y);
        }

        public void Resize(int newNumTilesX)
        {
            // The new board takes the editor's current world size, and the old board's contents
            // carry over only through what its path holds.
            Chronobot.Board newB = new Chronobot.Board(newNumTilesX, new Rectangle(0, 0, editor.WorldWidth, editor.WorldHeight));
            newB.SetProperties(b.GetPath());
            b = newB;
        }

        public void IsValid()
        { 
        }
    }
}
