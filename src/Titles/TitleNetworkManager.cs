/*
 * Holds the in-memory map from network client id to that player's title string, written by the
 * network sync handlers and read by the per-player display. A missing player reads as an empty
 * string, which the display treats as no title. The map lives for the process and is emptied by
 * Clear when sync shuts down.
 */
using System.Collections.Generic;

namespace LethalLegends.Titles
{
    public static class TitleNetworkManager
    {
        private static readonly Dictionary<ulong, string> PlayerTitles = new Dictionary<ulong, string>();

        public static void SetPlayerTitle(ulong playerId, string title)
        {
            // A null title is stored as empty so readers never get null; an existing entry is
            // overwritten.
            PlayerTitles[playerId] = title ?? "";

            LethalLegendsPlugin.Log.LogInfo(
                $"Titre enregistré pour le joueur {playerId} : {title}"
            );
        }

        public static string GetPlayerTitle(ulong playerId)
        {
            return PlayerTitles.TryGetValue(playerId, out string title)
                ? title
                : "";
        }

        public static void RemovePlayer(ulong playerId)
        {
            PlayerTitles.Remove(playerId);
        }

        public static void Clear()
        {
            PlayerTitles.Clear();

            LethalLegendsPlugin.Log.LogInfo(
                "Titres multijoueurs réinitialisés."
            );
        }

        /// <summary>
        /// Records the local selection under the given id only, without any network message.
        /// </summary>
        public static void SetLocalTitle(ulong playerId)
        {
            string title = TitleManager.GetSelectedTitle();

            SetPlayerTitle(playerId, title);
        }

        public static Dictionary<ulong, string> GetAllPlayerTitles()
        {
            // Returns a new dictionary, so callers can iterate it while handlers change the map.
            return new Dictionary<ulong, string>(PlayerTitles);
        }
    }
}
