/*
 * Loads a fixed set of textures through a ContentManager into one shared GameContent instance and
 * records each texture with its asset name in two dictionaries, so callers can map a texture to
 * its name and back. Initialize must run before Instance is read, or Instance returns null. Each
 * load goes through LoadTexture, which keeps both dictionaries in step.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using System;

namespace ContentHolder
{
    public class GameContent
    {
        /// <summary>
        /// Null until Initialize runs; each Initialize call replaces it with a new object holding
        /// new, empty dictionaries.
        /// </summary>
        private static GameContent instance = default;
        /// <summary>
        /// Maps a loaded texture to the asset name it came from; GetSource reads it.
        /// </summary>
        private Dictionary<object, string> sourceLookup 
            = new Dictionary<object, string>();
        /// <summary>
        /// Inverse of sourceLookup, from asset name to texture; GetContent reads it.
        /// </summary>
        private Dictionary<string, object> reverseSourceLookup
            = new Dictionary<string, object>();

        /// <summary>
        /// Sixteen tile textures, one per slot, filled in Initialize.
        /// </summary>
        public Texture2D[] Tiles { get; private set; }
        public Texture2D Background { get; private set; }
        public Texture2D EntryLight { get; private set; }
        public Texture2D EntryArrow { get; private set; }

        public Texture2D BaseSprite { get; private set; }

        private GameContent()
        {
        }

        public static GameContent Instance
        {
            get
            {
                return instance;
            }
        }


        public object GetContent(string source)
        {
            // Throws KeyNotFoundException for a name never loaded by LoadTexture.
            return reverseSourceLookup[source];
        }
        public string GetSource(object content)
        {
            // Throws KeyNotFoundException for an object not returned by LoadTexture.
            return sourceLookup[content];
        }


        public static void Initialize(ContentManager content)
        {
            instance = new GameContent();

        
            instance.Tiles = new Texture2D[16];
            // Prints the process's working directory before any asset loads.
            Console.WriteLine(System.IO.Directory.GetCurrentDirectory());



            instance.Background = instance.LoadTexture(content, 
                                                       "background");
            // Each index gets one fixed texture here, so reordering these lines changes what that
            // index returns.
            instance.Tiles[0] = instance.LoadTexture(content, "bottom");
            instance.Tiles[1] = instance.LoadTexture(content, "bottomLeft");
            instance.Tiles[2] = instance.LoadTexture(content, "bottomRight");
            instance.Tiles[3] = instance.LoadTexture(content, "left");
            instance.Tiles[4] = instance.LoadTexture(content, "leftRight");
            instance.Tiles[5] = instance.LoadTexture(content, "right");
            instance.Tiles[6] = instance.LoadTexture(content, "top");
            instance.Tiles[7] = instance.LoadTexture(content, "topBottom");
            instance.Tiles[8] = instance.LoadTexture(content, "topLeft");
            instance.Tiles[9] = instance.LoadTexture(content, "topRight");
            instance.Tiles[10] = instance.LoadTexture(content, "center");
            instance.Tiles[11] = instance.LoadTexture(content,
                                                      "leftRightTop");
            instance.Tiles[12] = instance.LoadTexture(content,
                                                      "topBottomRight");
            instance.Tiles[13] = instance.LoadTexture(content,
                                                      "topBottomLeft");
            instance.Tiles[14] = instance.LoadTexture(content,
                                                      "leftRightbottom");
            instance.Tiles[15] = instance.LoadTexture(content, "island");

            instance.BaseSprite = instance.LoadTexture(content, "base");
            instance.EntryLight = instance.LoadTexture(content, "entryLight");
            instance.EntryArrow = instance.LoadTexture(content, "entryArrow");
        }

        private Texture2D LoadTexture(ContentManager content, 
                                      string source)
        {
            Texture2D value = content.Load<Texture2D>(source);
            // Dictionary.Add throws ArgumentException on a duplicate key, so each name may load
            // only once per instance.
            sourceLookup.Add(value, source);
            reverseSourceLookup.Add(source, value);
            return value;
        }

    }
}
