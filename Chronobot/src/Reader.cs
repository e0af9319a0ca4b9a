using System;
using System.Collections.Generic;
using System.IO;

namespace Chronobot
{
    /// <summary>
    /// Reads what Writer wrote, in the same order. Items are made as the class written before
    /// them, through its parameterless constructor (public or not), and then load their state.
    /// </summary>
    public class Reader : BinaryReader
    {
        public Reader(Stream input)
            : base(input)
        {
        }

        /// <summary>
        /// Type names are resolved in the assembly that holds the game's classes, which is the game
        /// itself or the level editor that compiles the same sources.
        /// </summary>
        public Type ReadType()
        {
            return typeof(Level).Assembly.GetType(ReadString(), true);
        }

        public T Read<T>() where T : ISaveable
        {
            T item = (T)Activator.CreateInstance(ReadType(), true);
            item.LoadState(this);
            return item;
        }

        /// <summary>
        /// Adds the items read to the end of list.
        /// </summary>
        public void ReadList<T>(List<T> list) where T : ISaveable
        {
            int count = ReadInt32();
            for (int i = 0; i < count; i++)
                list.Add(Read<T>());
        }

        public void ReadTypeList(List<Type> list)
        {
            int count = ReadInt32();
            for (int i = 0; i < count; i++)
                list.Add(ReadType());
        }

        public void ReadStringList(List<string> list)
        {
            int count = ReadInt32();
            for (int i = 0; i < count; i++)
                list.Add(ReadString());
        }
    }
}
