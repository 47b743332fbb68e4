/*
 * Unlocks an achievement after 20 toggles of one flashlight within a 10-second sliding window.
 * Toggle timestamps are kept in a queue. Switching to another flashlight starts over, and
 * reporting the same on/off state twice clears the run.
 */
using System.Collections.Generic;
using LethalLegends.Achievements;
using UnityEngine;

namespace LethalLegends.Tracking;

internal static class FunFlashlightTracker
{
    private const int RequiredToggles = 20;
    private const float TimeWindow = 10f;
    private static readonly Queue<float> ToggleTimes = new(RequiredToggles);
    private static FlashlightItem trackedFlashlight;
    private static bool lastState;

    public static void RecordToggle(FlashlightItem flashlight, bool isOn)
    {
        if (AchievementManager.IsUnlocked("fun_versailles"))
            return;

        // A different flashlight restarts the window from scratch.
        if (trackedFlashlight != flashlight)
        {
            Reset();
            trackedFlashlight = flashlight;
        }
        else if (lastState == isOn)
        {
            // A repeated state is not an alternation, so the run collected so far is discarded.
            ToggleTimes.Clear();
        }

        lastState = isOn;

        float now = Time.realtimeSinceStartup;
        // Timestamps older than 10 s drop off the front; 20 toggles 0.5 s apart span 9.5 s and all
        // stay in the window.
        while (ToggleTimes.Count > 0 && now - ToggleTimes.Peek() > TimeWindow)
            ToggleTimes.Dequeue();

        ToggleTimes.Enqueue(now);
        if (ToggleTimes.Count >= RequiredToggles)
        {
            AchievementManager.Unlock("fun_versailles");
            Reset();
        }
    }

    public static void Reset()
    {
        ToggleTimes.Clear();
        trackedFlashlight = null;
        lastState = false;
    }
}
