/*
 * Harmony patches that tell how the local player died in combat and unlock the matching death
 * achievements. PlayerDeathPatch registers each alive-to-dead transition of the local player with
 * DeathResolver. The shotgun and friendly-fire patches work in two steps: a prefix snapshots the
 * situation while the victim is still alive, and a postfix reads isPlayerDead and causeOfDeath to
 * decide whether that call killed them and which achievement applies. Unlock is the shared route
 * to AchievementManager.
 */
using GameNetcodeStuff;
using HarmonyLib;
using LethalLegends.Achievements;
using LethalLegends.Tracking;

namespace LethalLegends.Patches
{
    public static class PlayerCombatDeathPatches
    {
        private static PlayerControllerB LocalPlayer
        {
            get => GameNetworkManager.Instance?.localPlayerController;
        }

        /// <summary>
        /// Every id except the group-victim one is first reported to DeathResolver as a death type
        /// with value 100. The group-victim id is only unlocked, and it can be unlocked on top of a
        /// more specific id for the same death.
        /// </summary>
        private static void Unlock(string achievementId)
        {
            if (achievementId != "death_victime_du_groupe")
                DeathResolver.ReportDeathType(achievementId, 100);
            AchievementManager.Unlock(achievementId);
        }

        // "Passoire" = shot to death. Captured in prefix, before the shot
        // resolves, while the local player is still alive.
        [HarmonyPatch(typeof(ShotgunItem), "ShootGun")]
        public static class ShotgunDeathPatch
        {
            [HarmonyPrefix]
            private static void Prefix(ShotgunItem __instance, out (bool shotLocalPlayer, bool shotOtherHeldPlayer) __state)
            {
                var localPlayer = LocalPlayer;
                // shotLocalPlayer does not test whether the shot hits. It only says the local
                // player was alive and no enemy held the gun, so a death from an enemy-held
                // shotgun never counts. The postfix decides the hit from the death state.
                __state = (
                    localPlayer != null &&
                    !localPlayer.isPlayerDead &&
                    !__instance.isHeldByEnemy,
                    __instance.isHeld &&
                    __instance.playerHeldBy != null &&
                    __instance.playerHeldBy != localPlayer
                );
            }

            [HarmonyPostfix]
            private static void Postfix((bool shotLocalPlayer, bool shotOtherHeldPlayer) __state)
            {
                var player = LocalPlayer;
                // Passes only when this ShootGun call moved the local player from alive to dead by
                // Gunshots. A player who was already dead was excluded by the prefix.
                if (!__state.shotLocalPlayer ||
                    player == null ||
                    !player.isPlayerDead ||
                    player.causeOfDeath != CauseOfDeath.Gunshots)
                    return;

                Unlock("death_passoire");

                // Shot by a shotgun another player was holding.
                if (__state.shotOtherHeldPlayer)
                    Unlock("death_victime_du_groupe");
            }
        }

        [HarmonyPatch(typeof(PlayerControllerB), "DamagePlayerFromOtherClientClientRpc")]
        public static class FriendlyFireDeathPatch
        {
            [HarmonyPrefix]
            private static void Prefix(PlayerControllerB __instance, int playerWhoHit, out (bool applyBunOrFries, string bunOrFriesItem) __state)
            {
                __state = (false, null);

                // Only a hit on the local player, taken while alive, can unlock here.
                if (__instance != LocalPlayer || __instance.isPlayerDead)
                    return;

                var players = StartOfRound.Instance?.allPlayerScripts;
                // playerWhoHit is used as an index into allPlayerScripts. An out-of-range index
                // leaves the state as (false, null), so the postfix does nothing.
                if (players == null ||
                    playerWhoHit < 0 ||
                    playerWhoHit >= players.Length)
                {
                    return;
                }

                var damageSource = players[playerWhoHit];
                // Self-inflicted hits are not friendly fire.
                if (damageSource == null || damageSource == __instance)
                    return;

                // Capture the held item now: nothing guarantees it stays held
                // through the death event.
                var itemName = damageSource.currentlyHeldObjectServer?.itemProperties?.itemName;
                __state = (true, itemName);
            }

            [HarmonyPostfix]
            private static void Postfix(PlayerControllerB __instance, (bool applyBunOrFries, string bunOrFriesItem) __state)
            {
                // The local player must have died inside this RPC, and by Bludgeoning.
                if (!__state.applyBunOrFries ||
                    !__instance.isPlayerDead ||
                    __instance.causeOfDeath != CauseOfDeath.Bludgeoning)
                    return;

                Unlock("death_victime_du_groupe");
                // The item name must match exactly. Any other name, or null, unlocks only the
                // group-victim achievement.
                switch (__state.bunOrFriesItem)
                {
                    case "Shovel": Unlock("death_bonked"); return;
                    case "Stop sign": Unlock("death_bavure_policiere"); return;
                }
            }
        }
    }

    [HarmonyPatch(typeof(PlayerControllerB), "KillPlayer")]
    public static class PlayerDeathPatch
    {
        [HarmonyPrefix]
        private static void Prefix(PlayerControllerB __instance, out bool __state)
        {
            // True only for the local player while still alive, so a repeated KillPlayer call on a
            // dead player is ignored.
            __state = __instance == GameNetworkManager.Instance?.localPlayerController
                && !__instance.isPlayerDead;
        }

        /// <summary>
        /// Priority.First runs this postfix before lower-priority postfixes on KillPlayer, so
        /// DeathResolver has the death before they run.
        /// </summary>
        [HarmonyPostfix]
        [HarmonyPriority(Priority.First)]
        private static void Postfix(PlayerControllerB __instance, CauseOfDeath causeOfDeath, bool __state)
        {
            // Only on the local player's transition from alive to dead.
            if (!__state || !__instance.isPlayerDead)
                return;

            DeathResolver.RegisterDeath(causeOfDeath);
        }
    }
}
