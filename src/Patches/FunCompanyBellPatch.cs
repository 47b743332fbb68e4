using GameNetcodeStuff;
using HarmonyLib;
using LethalLegends.Achievements;
using LethalLegends.Tracking;

namespace LethalLegends.Patches
{
    /// <summary>
    /// Detects the local player pressing the company desk bell. The Prefix
    /// records the ring for attack tracking before vanilla runs; the Postfix
    /// records the ring itself.
    /// </summary>
    [HarmonyPatch(typeof(AnimatedObjectTrigger), "TriggerAnimation")]
    internal static class FunCompanyBellPatch
    {
        /// <summary>
        /// Every condition must hold: a living, controlled local player triggered it on the level
        /// whose ID is 3, the trigger is a one-shot "press" that is neither a bool toggle nor
        /// chance-based, and its parent is named "BellDinger".
        /// </summary>
        private static bool IsCompanyBell(
            AnimatedObjectTrigger instance,
            PlayerControllerB playerWhoTriggered)
        {
            PlayerControllerB player = GameNetworkManager.Instance?.localPlayerController;
            if (player == null ||
                playerWhoTriggered != player ||
                player.isPlayerDead ||
                !player.isPlayerControlled)
            {
                return false;
            }

            SelectableLevel level = StartOfRound.Instance?.currentLevel;
            if (level == null || level.levelID != 3)
            {
                return false;
            }

            if (instance.animationString != "press" ||
                instance.isBool ||
                instance.triggerByChance)
            {
                return false;
            }

            // A missing parent yields null, which never equals the name, so the check fails.
            return instance.transform.parent?.name == "BellDinger";
        }

        private static void Prefix(
            AnimatedObjectTrigger __instance,
            PlayerControllerB playerWhoTriggered,
            out bool __state)
        {
            // Computed once before vanilla and handed to the Postfix, so both parts act on the
            // same answer even if vanilla changes state.
            __state = IsCompanyBell(__instance, playerWhoTriggered);
            if (__state)
            {
                // Recorded before vanilla runs, ahead of anything the trigger sets off.
                FunCompanyBellTracker.RecordRingForAttack();
            }
        }

        private static void Postfix(bool __state)
        {
            if (__state)
            {
                FunCompanyBellTracker.RecordRing();
            }
        }
    }

    /// <summary>
    /// Records an attack by the company desk only when the desk is attacking
    /// after Attack has run.
    /// </summary>
    [HarmonyPatch(typeof(DepositItemsDesk), "Attack")]
    internal static class FunCompanyAttackPatch
    {
        private static void Postfix(DepositItemsDesk __instance)
        {
            // Attack can return without attacking. Only a set attacking flag counts.
            if (!__instance.attacking)
            {
                return;
            }

            FunCompanyBellTracker.RecordAttack();
        }
    }

    /// <summary>
    /// Records the end of the company desk's kill animation.
    /// </summary>
    [HarmonyPatch(typeof(DepositItemsDesk), "FinishKillAnimation")]
    internal static class FunCompanyAttackFinishedPatch
    {
        private static void Postfix()
        {
            FunCompanyBellTracker.RecordAttackFinished();
        }
    }
}
