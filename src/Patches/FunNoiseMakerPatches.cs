using HarmonyLib;
using GameNetcodeStuff;
using System;
using LethalLegends.Achievements;
using LethalLegends.Tracking;

namespace LethalLegends.Patches
{
    /// <summary>
    /// Marks a local noisemaker activation by the living local player as the
    /// current noise while vanilla runs, then records the use. The Finalizer
    /// ends the noise even if vanilla throws.
    /// </summary>
    [HarmonyPatch(typeof(NoisemakerProp), nameof(NoisemakerProp.ItemActivate))]
    internal static class FunNoiseMakerPatch
    {
        private static void Prefix(NoisemakerProp __instance, bool buttonDown, out bool __state)
        {
            // Defaults to false, so the Postfix and Finalizer do nothing for calls that were never
            // marked.
            __state = false;
            if (!buttonDown || !__instance.IsOwner)
            {
                return;
            }

            PlayerControllerB player = GameNetworkManager.Instance?.localPlayerController;
            if (player == null ||
                player.isPlayerDead ||
                !player.isPlayerControlled ||
                __instance.playerHeldBy != player)
            {
                return;
            }

            __state = true;
            // Begun before vanilla runs, so a dog enraged during the activation is seen while the
            // noise is active.
            FunNoiseTracker.BeginNoise();
        }

        private static void Postfix(bool __state)
        {
            if (!__state)
            {
                return;
            }

            FunNoiseTracker.EndNoise();
            FunNoiseTracker.RecordNoiseMakerUse();
        }

        /// <summary>
        /// Runs after the Postfix whether or not vanilla threw, so EndNoise can be called twice and
        /// must tolerate that. Returning __exception keeps the original error unchanged.
        /// </summary>
        private static Exception Finalizer(Exception __exception, bool __state)
        {
            if (__state)
            {
                FunNoiseTracker.EndNoise();
            }

            return __exception;
        }
    }

    /// <summary>
    /// Records a living dog being enraged on this client while the local
    /// noise is active.
    /// </summary>
    [HarmonyPatch(typeof(MouthDogAI), nameof(MouthDogAI.EnrageDogOnLocalClient))]
    internal static class FunNoiseDogReactionPatch
    {
        private static void Postfix(MouthDogAI __instance)
        {
            // Outside a local noisemaker activation, nothing is recorded.
            if (!FunNoiseTracker.IsLocalNoiseActive)
            {
                return;
            }

            if (__instance.isEnemyDead)
            {
                return;
            }

            FunNoiseTracker.RecordDogReaction();
        }
    }
}
