/*
 * Each method passes straight to the PlayerPrefs call of the same name. The getters without a
 * default return PlayerPrefs' own default for a missing key: 0 for an int, an empty string for a
 * string.
 */
using UnityEngine;

namespace Common.Base
{
    /// <summary>
    /// The saved key/value data of the player, kept in PlayerPrefs.
    /// </summary>
    public static class LocalDataManager
    {
        public static bool HasKey(string key)
        {
            return PlayerPrefs.HasKey(key);
        }

        public static int GetInt(string key)
        {
            return PlayerPrefs.GetInt(key);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        public static string GetString(string key)
        {
            return PlayerPrefs.GetString(key);
        }

        public static string GetString(string key, string defaultValue)
        {
            return PlayerPrefs.GetString(key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }

        /// <summary>
        /// Set values live in memory until this writes them to disk, or until Unity does so when
        /// the application quits.
        /// </summary>
        public static void Save()
        {
            PlayerPrefs.Save();
        }
    }
}
