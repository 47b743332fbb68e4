/*
 * Unlocks one achievement whenever any boombox starts, and another once a boombox is still playing
 * 300 seconds after its latest start. Each started boombox gets a timer coroutine hosted on
 * StartOfRound.Instance and recorded in ActiveBoomboxes, so RecordStop can cancel it. When the
 * wait ends, the coroutine checks that the music is still playing. Reset stops and forgets all
 * timers.
 */
using System.Collections;
using System.Collections.Generic;
using LethalLegends.Achievements;
using UnityEngine;

namespace LethalLegends.Tracking;

internal static class FunBoomboxTracker
{
    private const float RequiredDuration = 300f;
    /// <summary>
    /// One wait instance is shared by every timer coroutine.
    /// </summary>
    private static readonly WaitForSeconds MusicDuration = new(RequiredDuration);
    private static readonly Dictionary<BoomboxItem, Coroutine> ActiveBoomboxes = new();

    public static void RecordStart(BoomboxItem boombox)
    {
        if (!AchievementManager.IsUnlocked("fun_just_dance"))
            AchievementManager.Unlock("fun_just_dance");

        // Timers start only while the long-play achievement is still locked and a round object
        // exists to host the coroutine.
        if (AchievementManager.IsUnlocked("fun_spotify") || boombox == null || StartOfRound.Instance == null)
            return;

        // Starting the same boombox again cancels its earlier timer, so the 300 seconds count from
        // the latest start.
        RecordStop(boombox);
        ActiveBoomboxes[boombox] = StartOfRound.Instance.StartCoroutine(TrackMusic(boombox));
    }

    public static void RecordStop(BoomboxItem boombox)
    {
        if (!ActiveBoomboxes.TryGetValue(boombox, out Coroutine coroutine))
            return;

        ActiveBoomboxes.Remove(boombox);
        if (StartOfRound.Instance != null)
            StartOfRound.Instance.StopCoroutine(coroutine);
    }

    private static IEnumerator TrackMusic(BoomboxItem boombox)
    {
        yield return MusicDuration;
        // The entry is removed before the checks, so a finished timer never stays in the
        // dictionary whether or not it unlocks.
        ActiveBoomboxes.Remove(boombox);

        // Only the state at the 300-second mark is checked, so music interrupted in between counts
        // only if RecordStop cancelled the timer.
        if (boombox == null || !boombox.isPlayingMusic || boombox.boomboxAudio == null || !boombox.boomboxAudio.isPlaying)
            yield break;

        AchievementManager.Unlock("fun_spotify");
        // After the unlock, the remaining timers are stopped; this coroutine's own entry was
        // already removed.
        Reset();
    }

    public static void Reset()
    {
        StartOfRound round = StartOfRound.Instance;

        if (round != null)
        {
            foreach (Coroutine coroutine in ActiveBoomboxes.Values)
                round.StopCoroutine(coroutine);
        }

        ActiveBoomboxes.Clear();
    }
}
