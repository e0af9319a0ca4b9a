using System;
using System.Collections.Generic;
using System.IO;

namespace Chronobot
{
    /// <summary>
    /// Writes levels, their parts and the progress list to a binary stream. Items are written with
    /// the full name of their class, so Reader can make each one again as its own class.
    /// </summary>
    public class Writer : BinaryWriter
    {
        public Writer(Stream output)
            : base(output)
        {
        }

        /// <summary>
        /// Writes a type by its full name, which Reader resolves in the assembly holding Level.
        /// </summary>
        public void WriteType(Type t)
        {
            Write(t.FullName);
        }

        /// <summary>
        /// Writes the item's class, then the item's own state.
        /// </summary>
        public void WriteItem<T>(T item) where T : ISaveable
        {
            WriteType(item.GetType());
            item.SaveState(this);
        }

        /// <summary>
        /// Writes the count, then each item with its class.
        /// </summary>
        public void WriteList<T>(List<T> list) where T : ISaveable
        {
            Write(list.Count);
            foreach (T item in list)
                WriteItem(item);
        }

        public void WriteTypeList(List<Type> list)
        {
            Write(list.Count);
            foreach (Type t in list)
                WriteType(t);
        }

        public void WriteStringList(List<string> list)
        {
            Write(list.Count);
            foreach (string s in list)
                Write(s);
        }
    }
}
