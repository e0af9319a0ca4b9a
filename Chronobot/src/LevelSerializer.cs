using System;
using System.Collections.Generic;
using System.IO;

namespace Chronobot
{
/// <summary>
/// used to easily save and load the levels and the progress list. takes care of opening, creating, saving, loading,
/// closing the files.
/// </summary>
    public class LevelSerializer
    {
        /// <summary>
        /// open level and load the contents of level stored in path
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static Level Load(string path)
        {
            // The stream is closed also when the read fails; the exception passes to the caller.
            using (FileStream fs = File.OpenRead(path))
            {
                Reader r = new Reader(fs);
                return r.Read<Level>();
            }
        }

        /// <summary>
        /// Any failure, such as a missing file, gives back an empty list instead of an error.
        /// </summary>
        public static List<string> LoadString(string path)
        {
            List<string> list = new List<string>();
            try
            {
                using (FileStream fs = File.OpenRead(path))
                {
                    Reader r = new Reader(fs);
                    r.ReadStringList(list);
                }
            }
            catch (Exception) { }
            return list;
        }

        public static void Save(Level level, string path)
        {
            // Create truncates, so no old bytes are left after a shorter level.
            FileStream fs = File.Create(path);
            Writer w = new Writer(fs);
            w.WriteItem<Level>(level);
            fs.Close();
        }

        public static void SaveProgress(List<string> prog, string path)
        {
            FileStream fs = File.Create(path);
            Writer w = new Writer(fs);
            w.WriteStringList(prog);
            fs.Close();
        }
    }
}
