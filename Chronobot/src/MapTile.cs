/*
 * Represents one cell of a grid board: its passability, spawn and base flags, the game objects
 * standing on it, the state a path search keeps for it, and how it draws itself. Textures are
 * shared by all tiles, so the static LoadContent must run before any tile is drawn. Update rolls a
 * random flicker flag that Draw then uses to show or hide the spawn lights. Danger checks ask the
 * owning board for the eight neighbouring tiles and look for unexploded bombs on each.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


namespace Chronobot
{
    public class MapTile
    {

        /// <summary>
        /// Extra multiplier on the arrow sprite only, applied on top of the tile scale and the
        /// board's scale factor.
        /// </summary>
        internal static float ARROW_SCALE = 2f;
        /// <summary>
        /// Chance per Update call that the spawn light is hidden, so at 0.05 it disappears in about
        /// one frame out of twenty.
        /// </summary>
        internal static float LIGHT_FLICKER_PROB = .05f;
        private List<GameObject> objs;
        private Board board;
        private int x, y;
        internal bool visited;
        private static Random rand = new Random();


        //Texture stuff
        internal static float scale = .66f;
        internal static Texture2D[] textures;
        internal static Texture2D spawnLight;
        internal static Texture2D spawnArrow;
        private bool renderLight;
        internal static Vector2 spawnLightCenter;
        internal static Vector2 spawnArrowCenter;



        private bool isPassable, isSpawnPoint, isBase;
        public bool IsPassable
        {
            get { return isPassable; }
            set { isPassable = value; }
        }
        public bool IsSpawnPoint
        {
            get { return isSpawnPoint; }
            set { isSpawnPoint = value; } 
        }
        public bool IsBase
        {
            get { return isBase; }
            set { isBase = value; }
        }


        public List<GameObject> Objs
        {
            get { return objs; }
        }
        public int X
        {
            get { return x; }
        }
        public int Y
        {
            get { return y; }
        }
        public Vector2 boardIndex {
            get { return new Vector2(x, y); }
        }


        /// <summary>
        /// Index into the shared textures array; the constructor starts it at 10, which LoadContent
        /// fills with the "center" image.
        /// </summary>
        int tex;
        Texture2D texture;
        private Vector2 pos;
        private Vector2 center;
        /// <summary>
        /// Pixel centre of the tile, worked out on first read and reused after that. With a tile
        /// width of 32 and x = 3, pos.X is 96, so Center.X is 96 + 16 = 112.
        /// </summary>
        public Vector2 Center
        {
            get {
                if (center == Vector2.Zero)
                    center = new Vector2(pos.X + board.TileWidth / 2, pos.Y + board.TileHeight / 2);
                
                return center;
            }
        }

        /// <summary>
        /// Search bookkeeping: the tile this one was reached from, and the best cost found so far
        /// to get here.
        /// </summary>
        internal MapTile previous;
        internal float costToPoint;

        public float lastCost = 0;
        public int ticksSinceUpdate = 0;

        /// <summary>
        /// Must be called on every tile before a new search. An infinite cost lets the first real
        /// cost found always replace it.
        /// </summary>
        public void ClearPathfinding()
        {
            visited = false;
            previous = null;
            costToPoint = float.PositiveInfinity;
        }
        public MapTile(Board b, int i, int j)
        {
            isSpawnPoint = false;
            isBase = false;
            isPassable = false;
            // Starts on the "center" image until SetTexture picks a shape for this tile.
            tex = 10;
            texture = null;
            center = Vector2.Zero;
            objs = new List<GameObject>();
            board = b;
            x = i;
            y = j;
            // Top-left pixel corner of the tile, taken from its grid column and row.
            pos = new Vector2(board.TileWidth * x, board.TileHeight * y);
            renderLight = true;

        }

        /// <summary>
        /// Clears the flags and the object list. The texture index and the search state are left as
        /// they are.
        /// </summary>
        public void Reset()
        {
            isPassable = false;
            isSpawnPoint = false;
            isBase = false;
            objs.Clear();
        }
        public void RemoveObj(GameObject o)
        {
            objs.Remove(o);
        }
        public void AddObj(GameObject o)
        {
            objs.Add(o);
        }


        public  void Update()
        {
            // Lights show only when the roll is above the flicker chance, so they blink at random
            // and each tile rolls on its own.
            renderLight = rand.NextDouble() > LIGHT_FLICKER_PROB;
        }
        public void Draw(SpriteBatch spriteBatch)
        {
            // Impassable tiles draw nothing at all, not even a background.
            if (isPassable)
            {
            Texture2D t = textures[tex];
                Vector2 origin = new Vector2(t.Width / 2, t.Height / 2);
                Color c = Color.White;
                spriteBatch.Draw(t, Center, null, c, 0, origin, scale*board.ScaleFactor, 0, 0);
                // Draws an arrow, and a light unless it is flickered off, toward each passable
                // side of a spawn tile. Right uses a rotation of 3π/2, left π/2, down none, and up
                // none with a vertical flip.
                if (isSpawnPoint)
                {
                    if (board.TilePassable(x + 1, y)) {

                        spriteBatch.Draw(spawnArrow, Center, null, c, (float)Math.PI*3/2, spawnArrowCenter,ARROW_SCALE*scale*board.ScaleFactor, 0, 0);
                        if(renderLight)
                        spriteBatch.Draw(spawnLight, Center, null, c, (float)Math.PI * 3 / 2, spawnLightCenter, scale * board.ScaleFactor, 0, 0);
                    }
                    if (board.TilePassable(x - 1, y))
                    {
                        spriteBatch.Draw(spawnArrow, Center, null, c, (float)Math.PI * 1 / 2, spawnArrowCenter, ARROW_SCALE * scale * board.ScaleFactor, 0, 0);
                        if (renderLight)
                            spriteBatch.Draw(spawnLight, Center, null, c, (float)Math.PI * 1 / 2, spawnLightCenter, scale * board.ScaleFactor, 0, 0);
                    }
                    if (board.TilePassable(x, y + 1))
                    {
                        spriteBatch.Draw(spawnArrow, Center, null, c, (float)Math.PI * 0, spawnArrowCenter, ARROW_SCALE * scale * board.ScaleFactor, 0, 0);
                        if (renderLight)
                            spriteBatch.Draw(spawnLight, Center, null, c, (float)Math.PI * 0, spawnLightCenter, scale * board.ScaleFactor, 0, 0);
                    }
                    if (board.TilePassable(x, y - 1))
                    {
                        spriteBatch.Draw(spawnArrow, Center, null, c, (float)Math.PI * 0, spawnArrowCenter, ARROW_SCALE * scale * board.ScaleFactor, SpriteEffects.FlipVertically, 0);
                        if (renderLight)
                            spriteBatch.Draw(spawnLight, Center, null, c, (float)Math.PI * 0, spawnLightCenter, scale * board.ScaleFactor, SpriteEffects.FlipVertically, 0);
                    }
                }
            }
        }
        /// <summary>
        /// True only for a Bomb that has not yet exploded. Other objects and spent bombs are
        /// ignored.
        /// </summary>
        public bool HasLiveBomb()
        {
            foreach (GameObject g in objs)
            {
                if (g is Bomb && !((Bomb)g).Exploded)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Scans the 3×3 block centred on this tile, the tile itself included, and skips cells
        /// outside the board. A live bomb anywhere in that block counts as danger.
        /// </summary>
        public bool inDanger()
        {
            Vector2 index = boardIndex;
            Board b = board;
            for (int i = -1; i < 2; i++)
            {
                for (int j = -1; j < 2; j++)
                {

                    // These locals hide the x and y fields inside the loop.
                    int x = (int)index.X + i;
                    int y = (int)index.Y + j;
                    if (x >= 0 && y >= 0 && x < board.NumTileX && y < board.NumTileY)
                    {

                        if (b[x, y].HasLiveBomb())
                            return true;
                    }

                }
            }
            return false;
        }
        public bool hasEnemies()
        {
            foreach (GameObject g in objs)
            {
                if (g is Enemy)
                    return true;
            }
            return false;
        }


        /// <summary>
        /// Chooses one of the 16 shapes loaded in LoadContent. The value is not range-checked here,
        /// so Draw fails on an index outside 0 to 15.
        /// </summary>
        public void SetTexture(int tex)
        {
            this.tex = tex;
        }
        public void SetTexture(Texture2D texture)
        {
            this.texture = texture;
        }

        public static void LoadContent(ContentManager manager)
        {

            textures = new Texture2D[16];
            textures[0] = manager.Load<Texture2D>("images\\bottom");
            textures[1] = manager.Load<Texture2D>("images\\bottomLeft");
            textures[2] = manager.Load<Texture2D>("images\\bottomRight");
            textures[3] = manager.Load<Texture2D>("images\\left");
            textures[4] = manager.Load<Texture2D>("images\\leftRight");
            textures[5] = manager.Load<Texture2D>("images\\right");
            textures[6] = manager.Load<Texture2D>("images\\top");
            textures[7] = manager.Load<Texture2D>("images\\topBottom");
            textures[8] = manager.Load<Texture2D>("images\\topLeft");
            textures[9] = manager.Load<Texture2D>("images\\topRight");
            textures[10] = manager.Load<Texture2D>("images\\center");
            textures[11] = manager.Load<Texture2D>("images\\leftRightTop");
            textures[12] = manager.Load<Texture2D>("images\\topBottomRight");
            textures[13] = manager.Load<Texture2D>("images\\topBottomLeft");
            textures[14] = manager.Load<Texture2D>("images\\leftRightBottom");
            textures[15] = manager.Load<Texture2D>("images\\island");
            spawnLight = manager.Load<Texture2D>("images\\entryLight");
            spawnArrow = manager.Load<Texture2D>("images\\entryArrow");
            // Half the image size, used as the origin so the sprites rotate about their centre,
            // where they are placed on the tile.
            spawnLightCenter = .5f * new Vector2(spawnLight.Width, spawnLight.Height);
            spawnArrowCenter = .5f * new Vector2(spawnArrow.Width, spawnArrow.Height);
        }
    }
}
