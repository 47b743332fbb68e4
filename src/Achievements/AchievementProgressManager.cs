/*
 * Stores achievement progress in persisted config entries bound through AchievementStorage. Each
 * key is bound lazily on first use as either a long counter or a string value, never both. Counter
 * writes clamp at zero, and increments saturate at long.MaxValue. String values also hold
 * comma-separated collections of distinct items. All writes go through SetCounter or SetValue: an
 * unchanged value is skipped, and any change calls AchievementStorage.SaveProgress.
 */
using System;
using System.Collections.Generic;
using BepInEx.Configuration;

using LethalLegends.Persistence;

using System.Runtime.CompilerServices;

namespace LethalLegends.Achievements
{
    public static class AchievementProgressManager
    {
        /// <summary>
        /// Cache of bound counter entries. A key present here cannot also appear in Values.
        /// </summary>
        private static readonly Dictionary<string, ConfigEntry<long>> Counters =
            new Dictionary<string, ConfigEntry<long>>();

        private static readonly Dictionary<string, ConfigEntry<string>> Values =
            new Dictionary<string, ConfigEntry<string>>();

        /// <summary>
        /// On first use, binds the key with default 0 and caches the entry. If the key is already
        /// bound as a string, it throws InvalidOperationException instead.
        /// </summary>
        private static ConfigEntry<long> GetCounterEntry(string key)
        {
            if (Values.ContainsKey(key))
            {
                throw new InvalidOperationException(
                    $"Progress key already registered as string: {key}"
                );
            }

            if (!Counters.TryGetValue(key, out ConfigEntry<long> entry))
            {
                entry = AchievementStorage.BindProgress(key, 0L);
                Counters.Add(key, entry);
            }

            return entry;
        }

        /// <summary>
        /// Mirror of GetCounterEntry with an empty-string default. It throws if the key is already
        /// a counter.
        /// </summary>
        private static ConfigEntry<string> GetValueEntry(string key)
        {
            if (Counters.ContainsKey(key))
            {
                throw new InvalidOperationException(
                    $"Progress key already registered as counter: {key}"
                );
            }

            if (!Values.TryGetValue(key, out ConfigEntry<string> entry))
            {
                entry = AchievementStorage.BindProgress(key, string.Empty);
                Values.Add(key, entry);
            }

            return entry;
        }
        public static long GetCounter(string key)
        {
            return GetCounterEntry(key).Value;
        }

        public static void SetCounter(string key, long value)
        {
            ConfigEntry<long> entry = GetCounterEntry(key);
            // Negative values are stored as 0, so SetCounter(key, -5) stores 0.
            value = Math.Max(0, value);

            // An unchanged value returns here and triggers no save.
            if (entry.Value == value)
            {
                return;
            }

            entry.Value = value;
            AchievementStorage.SaveProgress();
        }

        /// <summary>
        /// Rejects negative amounts and returns the value it stored. A sum past the limit stops at
        /// long.MaxValue: current long.MaxValue - 2 plus 5 gives long.MaxValue.
        /// </summary>
        public static long Increment(string key, long amount = 1)
        {
            if (amount < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(amount));
            }

            long currentValue = GetCounter(key);
            long newValue = currentValue > long.MaxValue - amount
                ? long.MaxValue
                : currentValue + amount;

            SetCounter(key, newValue);
            return newValue;
        }

        public static void ResetCounter(string key)
        {
            SetCounter(key, 0);
        }

        /// <summary>
        /// Keeps the highest value seen. With current 7, candidate 12 stores and returns 12, while
        /// candidate 5 stores nothing and returns 7.
        /// </summary>
        public static long UpdateRecord(string key, long candidate)
        {
            long currentValue = GetCounter(key);

            if (candidate > currentValue)
            {
                SetCounter(key, candidate);
                return candidate;
            }

            return currentValue;
        }

        public static string GetValue(string key)
        {
            return GetValueEntry(key).Value;
        }

        public static void SetValue(string key, string value)
        {
            ConfigEntry<string> entry = GetValueEntry(key);

            // Uses ordinal string equality. An unchanged value skips the save.
            if (entry.Value == value)
            {
                return;
            }

            entry.Value = value;
            AchievementStorage.SaveProgress();
        }

        /// <summary>
        /// Splits the stored string on commas and drops empty pieces: "" gives an empty set and
        /// "a,,b" gives {a, b}. Matching is ordinal, so case matters. Each call builds a new set,
        /// so changing it persists nothing.
        /// </summary>
        public static HashSet<string> GetCollection(string key)
        {
            return new HashSet<string>(
                GetValue(key)
                    .Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries),
                StringComparer.Ordinal
            );
        }

        public static bool AddToCollection(string key, string value)
        {
            // A comma would split the value into several entries on the next read, so such values
            // are rejected along with blank ones.
            if (string.IsNullOrWhiteSpace(value) || value.Contains(","))
            {
                throw new ArgumentException("Invalid collection value.", nameof(value));
            }

            HashSet<string> collection = GetCollection(key);

            // A value already present returns false with no write.
            if (!collection.Add(value))
            {
                return false;
            }

            // Rewrites the whole list from the set. HashSet enumeration order is unspecified, so
            // the stored order may differ from the order items were added.
            SetValue(key, string.Join(",", collection));
            return true;
        }

        /// <summary>
        /// Counts distinct non-empty entries. AchievementManager.Initialize uses it to reset the
        /// moon count counters.
        /// </summary>
        public static int GetCollectionCount(string key)
        {
            return GetCollection(key).Count;
        }
    }
}
