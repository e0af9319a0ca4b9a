using System;
using System.Collections.Generic;

namespace Chronobot
{
    /// <summary>
    /// A group of enemies of one type that Level queues at a given second of play. The immunity
    /// and disable lists are handed to each Boss the wave brings.
    /// </summary>
    public class EnemyWave : ISaveable
    {
        /// <summary>
        /// The whole second of play at which the wave is queued.
        /// </summary>
        public int SpawnTimes { get; set; }
        public int WaveSize { get; set; }
        /// <summary>
        /// Enemy class to build; it needs the constructor Level builds enemies with.
        /// </summary>
        public Type TroopType { get; set; }
        public List<Type> Immunities { get; set; }
        public List<Type> CanDisableTypes { get; set; }

        public EnemyWave()
        {
            Immunities = new List<Type>();
            CanDisableTypes = new List<Type>();
        }

        /// <summary>
        /// LoadState reads the fields in this same order.
        /// </summary>
        public void SaveState(Writer w)
        {
            w.Write(SpawnTimes);
            w.Write(WaveSize);
            w.WriteType(TroopType);
            w.WriteTypeList(Immunities);
            w.WriteTypeList(CanDisableTypes);
        }

        public void LoadState(Reader r)
        {
            SpawnTimes = r.ReadInt32();
            WaveSize = r.ReadInt32();
            TroopType = r.ReadType();
            r.ReadTypeList(Immunities);
            r.ReadTypeList(CanDisableTypes);
        }
    }
}
