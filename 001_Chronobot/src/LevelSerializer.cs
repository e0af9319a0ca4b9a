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
            // The stream is closed only when the read succeeds; an exception leaves it open and
            // passes to the caller.
            FileStream fs = File.OpenRead(path);
            Reader r = new Reader(fs);
            Level l = r.Read<Level>();
            fs.Close();
            return l;
        }

        /// <summary>
        /// Any failure, such as a missing file, gives back an empty list instead of an error.
        /// </summary>
        public static List<string> LoadString(string path)
        {
            List<string> list = new List<string>();
            try
            {
                FileStream fs = File.OpenRead(path);
                Reader r = new Reader(fs);
                r.ReadStringList(list);
                fs.Close();
            }
            catch (Exception) { }
            return list;
        }

        public static void Save(Level level, string path)
        {
            // OpenWrite does not truncate, so writing less data than the file already holds leaves
            // old bytes at the end.
            FileStream fs = File.OpenWrite(path);
            Writer w = new Writer(fs);
            w.WriteItem<Level>(level);
            fs.Close();
        }

        public static void SaveProgress(List<string> prog, string path)
        {
            FileStream fs = File.OpenWrite(path);
            Writer w = new Writer(fs);
            w.WriteStringList(prog);
            fs.Close();
        }
    }
}
