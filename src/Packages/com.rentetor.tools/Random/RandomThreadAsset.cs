using System;
using UnityEngine;

namespace Rentetor.Tools
{
    /// <summary>
    /// A seeded random sequence of its own (map, rewards...), saved with the run so that a loaded run draws the same
    /// numbers. Unseeded (new or cleared), it seeds itself from UnityEngine.Random on first use.
    /// </summary>
    [CreateAssetMenu(fileName = "RandomThreadAsset", menuName = "Rentetor/Random/RandomThreadAsset")]
    public class RandomThreadAsset : RentetorScriptableObject, ISaveable
    {
        [Serializable]
        private class Data
        {
            public bool seeded;
            public int state;
            public int previousState;
        }

        [NonSerialized] private Data _data;

        private Data SaveData => _data ??= new Data();

        public void InitSeed(int seed)
        {
            SaveData.seeded = true;
            SaveData.state = seed == 0 ? unchecked((int)0x9E3779B9u) : seed;
            SaveData.previousState = SaveData.state;
        }

        /// <summary>Draws the next number of the sequence, to seed a generation.</summary>
        public int GetRandomSeed()
        {
            if (!SaveData.seeded) InitSeed(UnityEngine.Random.Range(int.MinValue, int.MaxValue));
            SaveData.previousState = SaveData.state;
            SaveData.state = Next(SaveData.state);
            return SaveData.state;
        }

        /// <summary>The number last drawn by <see cref="GetRandomSeed"/>, drawn again from the state before it, without moving on.</summary>
        public int GetRandomSeedPreviousWithPreviousState()
        {
            if (!SaveData.seeded) InitSeed(UnityEngine.Random.Range(int.MinValue, int.MaxValue));
            return Next(SaveData.previousState);
        }

        // xorshift32: never reaches 0 from a non-zero state.
        private static int Next(int state)
        {
            uint x = unchecked((uint)state);
            x ^= x << 13;
            x ^= x >> 17;
            x ^= x << 5;
            return unchecked((int)x);
        }

        #region ISaveable

        public void Clear() => _data = null;

        public string Serialize() => JsonUtility.ToJson(SaveData);

        public void Deserialize(string json)
        {
            _data = string.IsNullOrEmpty(json) ? null : JsonUtility.FromJson<Data>(json);
        }

        #endregion
    }
}
