/*
 * Handles two dance achievements. When emote id 1 is recorded for a dancing player, a coroutine
 * checks every quarter second whether every controlled player is dancing. The nightclub
 * achievement unlocks at once if at least two dancers are all in the ship room. The death dance
 * only sets a flag, and only when every day-start player dances outside the factory, elevator and
 * ship during an eclipse. That flag pays out in CaptureDayResult only if every day-start player is
 * alive in the ship. A death among day-start players cancels the death dance for that day.
 */
using System.Collections;
using System.Collections.Generic;
using LethalLegends.Achievements;
using UnityEngine;

namespace LethalLegends.Tracking
{
    /// <summary>Tracks the team-dance fun achievements across one rest-to-rest day.</summary>
    internal static class FunTeamEmoteTracker
    {
        private const string NightclubId = "fun_boite_de_nuit";
        private const string DeathDanceId = "fun_danse_de_la_mort";
        private static readonly WaitForSeconds CheckInterval = new WaitForSeconds(0.25f);
        /// <summary>
        /// Client ids of players who were alive and controlled when the day began. The death dance
        /// requires exactly this group.
        /// </summary>
        private static readonly HashSet<ulong> DayPlayers = new HashSet<ulong>();
        private static StartOfRound coroutineOwner;
        private static Coroutine trackingCoroutine;
        private static bool dayActive;
        private static bool deathDanceQualified;

        public static void BeginDay(SelectableLevel level)
        {
            ResetDay();

            bool deathDanceUnlocked = AchievementManager.IsUnlocked(DeathDanceId);
            // Returning here leaves dayActive false, which disables the death dance for the day
            // while nightclub tracking still works.
            if (deathDanceUnlocked || level == null || !level.planetHasTime || !level.spawnEnemiesAndScrap)
                return;

            StartOfRound round = StartOfRound.Instance;
            if (round == null || round.allPlayerScripts == null)
                return;

            foreach (GameNetcodeStuff.PlayerControllerB player in round.allPlayerScripts)
            {
                if (player == null || !player.isPlayerControlled || player.isPlayerDead)
                    continue;

                DayPlayers.Add(player.playerClientId);
            }

            // A solo day cannot qualify, since the dance needs at least two participants.
            dayActive = DayPlayers.Count >= 2;
        }

        public static void RecordEmote(GameNetcodeStuff.PlayerControllerB player, int emoteId)
        {
            // Any new emote replaces the running check, so at most one coroutine exists at a time.
            StopTracking();

            if (emoteId != 1 || !IsDancing(player) || !HasPendingAchievement())
                return;

            StartOfRound round = StartOfRound.Instance;
            if (round == null)
                return;

            coroutineOwner = round;
            trackingCoroutine = round.StartCoroutine(TrackTeamDance(player, round));
        }

        private static bool HasPendingAchievement()
        {
            // The nightclub achievement has no day or weather conditions, so while it is locked,
            // tracking always continues.
            if (!AchievementManager.IsUnlocked(NightclubId))
                return true;

            StartOfRound round = StartOfRound.Instance;
            return dayActive
                && !deathDanceQualified
                && !AchievementManager.IsUnlocked(DeathDanceId)
                && round != null
                && !round.inShipPhase
                && !round.shipIsLeaving
                && round.currentLevel != null
                && round.currentLevel.currentWeather == LevelWeatherType.Eclipsed;
        }

        private static IEnumerator TrackTeamDance(GameNetcodeStuff.PlayerControllerB localPlayer, StartOfRound round)
        {
            yield return CheckInterval;

            // The loop ends when the tracked player stops dancing or both achievements are out of
            // reach. Clearing the fields afterwards lets StopTracking skip a coroutine that has
            // already finished.
            while (round != null && IsDancing(localPlayer) && HasPendingAchievement())
            {
                CheckTeamDance(round);

                if (!HasPendingAchievement())
                    break;

                yield return CheckInterval;
            }

            trackingCoroutine = null;
            coroutineOwner = null;
        }

        private static bool IsDancing(GameNetcodeStuff.PlayerControllerB player)
        {
            Animator animator = player?.playerBodyAnimator;
            // Both performingEmote and an animator emoteNumber of 1 are required, so other emotes
            // do not count.
            return player != null
                && player.isPlayerControlled
                && !player.isPlayerDead
                && player.performingEmote
                && animator != null
                && animator.GetInteger("emoteNumber") == 1;
        }

        private static void CheckTeamDance(StartOfRound round)
        {
            if (round.allPlayerScripts == null)
                return;

            bool lobbyStillPending = !AchievementManager.IsUnlocked(NightclubId);
            bool deathDanceStillPending = dayActive
                && !deathDanceQualified
                && !AchievementManager.IsUnlocked(DeathDanceId)
                && !round.inShipPhase
                && !round.shipIsLeaving
                && round.currentLevel != null
                && round.currentLevel.currentWeather == LevelWeatherType.Eclipsed;
            int players = 0;

            foreach (GameNetcodeStuff.PlayerControllerB player in round.allPlayerScripts)
            {
                if (player == null)
                    continue;

                bool startedTogether = DayPlayers.Contains(player.playerClientId);
                // Uncontrolled slots are skipped. A dead one blocks the nightclub achievement, and
                // a missing day-start player blocks the death dance.
                if (!player.isPlayerControlled)
                {
                    if (player.isPlayerDead)
                        lobbyStillPending = false;
                    if (startedTogether)
                        deathDanceStillPending = false;
                    continue;
                }

                // A single controlled player who is not dancing ends this check with no result.
                if (!IsDancing(player))
                    return;

                players++;
                if (!player.isInHangarShipRoom)
                    lobbyStillPending = false;
                if (!startedTogether || player.isInsideFactory || player.isInElevator || player.isInHangarShipRoom)
                    deathDanceStillPending = false;

                // Exits early once neither achievement can still be granted on this tick.
                if (!lobbyStillPending && !deathDanceStillPending)
                    return;
            }

            if (players < 2)
                return;

            if (lobbyStillPending)
                AchievementManager.Unlock(NightclubId);
            // Any dancer outside the day-start group already cleared the pending flag, so equal
            // counts mean every day-start player is dancing. For example, a three-player start
            // needs three dancers, not two.
            if (deathDanceStillPending && players == DayPlayers.Count)
                deathDanceQualified = true;
        }

        public static void CaptureDayResult()
        {
            if (dayActive && deathDanceQualified
                && !AchievementManager.IsUnlocked(DeathDanceId)
                && HasTeamSurvived())
            {
                AchievementManager.Unlock(DeathDanceId);
            }

            ResetDay();
        }

        private static bool HasTeamSurvived()
        {
            StartOfRound round = StartOfRound.Instance;
            if (round == null || round.allPlayerScripts == null || DayPlayers.Count < 2)
                return false;

            int survivors = 0;
            foreach (GameNetcodeStuff.PlayerControllerB player in round.allPlayerScripts)
            {
                if (player == null)
                    continue;

                // Any controlled player who was not present at day start fails the team check.
                if (!DayPlayers.Contains(player.playerClientId))
                {
                    if (player.isPlayerControlled)
                        return false;
                    continue;
                }

                if (!player.isPlayerControlled || player.isPlayerDead || !player.isInHangarShipRoom)
                    return false;

                survivors++;
            }

            // Every day-start player must be found alive in the ship room; a missing one leaves
            // the count short.
            return survivors == DayPlayers.Count;
        }

        public static void RecordDeath(GameNetcodeStuff.PlayerControllerB player)
        {
            if (dayActive && player != null && DayPlayers.Contains(player.playerClientId))
            {
                dayActive = false;
                deathDanceQualified = false;
            }

            // Only the local player's death stops the running dance check.
            if (player == GameNetworkManager.Instance?.localPlayerController)
                StopTracking();
        }

        private static void StopTracking()
        {
            if (coroutineOwner != null && trackingCoroutine != null)
                coroutineOwner.StopCoroutine(trackingCoroutine);

            trackingCoroutine = null;
            coroutineOwner = null;
        }

        public static void ResetDay()
        {
            StopTracking();
            dayActive = false;
            deathDanceQualified = false;
            DayPlayers.Clear();
        }
    }
}
