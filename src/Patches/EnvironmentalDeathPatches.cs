/*
 * Awards death achievements for the local player by wrapping game methods that can kill with
 * Harmony prefix/postfix pairs. Before the original runs, each prefix checks that the local player
 * is alive and, where needed, picks an achievement id from the call's arguments or the object's
 * state. It hands that id to the postfix of the same patch class through Harmony's __state. The
 * postfix unlocks only if the player is dead once the original returns, so the death must happen
 * inside that call. Every unlock goes through Unlock, which reports most ids to DeathResolver, and
 * the inverse teleporter pair shares one static timestamp.
 */
using GameNetcodeStuff;
using HarmonyLib;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using LethalLegends.Achievements;
using LethalLegends.Tracking;

namespace LethalLegends.Patches
{
    public static class EnvironmentalDeathPatches
    {
        // ---------------------------------------------------------
        // HELPER
        // ---------------------------------------------------------
        private static PlayerControllerB LocalPlayer => GameNetworkManager.Instance?.localPlayerController;

        /// <summary>
        /// True only when the given controller is the same object as the local one and is not yet
        /// dead. Every prefix uses it, so deaths of other players, and further deaths of an already
        /// dead local player, are never counted.
        /// </summary>
        private static bool IsLocalPlayerAlive(PlayerControllerB player)
        {
            return player == LocalPlayer && !player.isPlayerDead;
        }

        private static void Unlock(string achievementId)
        {
            // The inverse teleporter death is unlocked without a DeathResolver report; every other
            // id is reported first and then unlocked.
            if (achievementId != "death_erreur_404")
            {
                // death_aveugle is reported with 10 and every other reported id with 100; for
                // example, death_myope gives 100.
                int timesUsed = achievementId == "death_aveugle" ? 10 : 100;
                DeathResolver.ReportDeathType(achievementId, timesUsed);
            }

            AchievementManager.Unlock(achievementId);
        }

        // ---------------------------------------------------------
        // 1. Chute mortelle (Fall Damage)
        // ---------------------------------------------------------
        [HarmonyPatch(typeof(PlayerControllerB), "PlayerHitGroundEffects")]
        public static class FallDamagePatch
        {
            [HarmonyPrefix]
            private static void Prefix(PlayerControllerB __instance, out bool __state)
            {
                // Captures whether the player was alive before the landing effects run, so a
                // player who was already dead before the call is not credited with a fall.
                __state = IsLocalPlayerAlive(__instance);
            }

            [HarmonyPostfix]
            private static void Postfix(PlayerControllerB __instance, bool __state)
            {
                // Le joueur vient de mourir, il était vivant avant, et c'est une chute
                if (__state && __instance.isPlayerDead && __instance.causeOfDeath == CauseOfDeath.Gravity) 
                {
                    Unlock("death_aveugle");
                }
            }
        }

        // ---------------------------------------------------------
        // 2. Trigger Mortels (Pit, Kill Trigger)
        // ---------------------------------------------------------
        [HarmonyPatch(typeof(KillLocalPlayer), "KillPlayer")]
        public static class KillTriggerDeathPatch
        {
            [HarmonyPrefix]
            private static void Prefix(KillLocalPlayer __instance, PlayerControllerB playerWhoTriggered, out string __state)
            {
                // Null means no achievement; the postfix unlocks only when one of the branches
                // below set an id.
                __state = null;
                if (!IsLocalPlayerAlive(playerWhoTriggered)) return;

                // Priorité: colis livraison
                if (__instance.GetComponentInParent<ItemDropship>() != null)
                {
                    // Checked before the cause, so a kill trigger under an ItemDropship gives
                    // death_colis_piege whatever its causeOfDeath is, Gravity included.
                    __state = "death_colis_piege";
                    return;
                }
                
                // Any other trigger counts only when its own configured cause is Gravity; other
                // causes leave __state null.
                if (__instance.causeOfDeath == CauseOfDeath.Gravity)
                {
                    __state = "death_myope";
                }
            }

            [HarmonyPostfix]
            private static void Postfix(PlayerControllerB playerWhoTriggered, string __state)
            {
                // Uses the player argument rather than LocalPlayer, because the prefix already
                // tied that argument to the local player.
                if (__state != null && playerWhoTriggered.isPlayerDead)
                {
                    Unlock(__state);
                }
            }
        }

        // ---------------------------------------------------------
        // 3. Suffocation / Noyade (Petit Gregory & Sarlacc)
        // ---------------------------------------------------------
        [HarmonyPatch(typeof(PlayerControllerB), "KillPlayer")]
        public static class SuffocationDeathPatch
        {
            [HarmonyPrefix]
            private static void Prefix(PlayerControllerB __instance, CauseOfDeath causeOfDeath, out string __state)
            {
                __state = null;
                if (!IsLocalPlayerAlive(__instance)) return;

                // The cause is read from the KillPlayer argument, because the prefix runs before
                // the original method body.
                if (causeOfDeath == CauseOfDeath.Drowning)
                {
                    __state = "death_petit_gregory";
                }
                else if (causeOfDeath == CauseOfDeath.Suffocation && __instance.isSinking)
                {
                    // Suffocation counts only while isSinking is set; suffocation without sinking
                    // gives no id.
                    __state = "death_sarlacc";
                }
            }

            [HarmonyPostfix]
            private static void Postfix(PlayerControllerB __instance, string __state)
            {
                // Checking isPlayerDead after the call means a KillPlayer call that leaves the
                // player alive unlocks nothing.
                if (__state != null && __instance.isPlayerDead)
                {
                    Unlock(__state);
                }
            }
        }

        // ---------------------------------------------------------
        // 4. Explosions & Radiation (Macron, Claude, Kinder, Buzz, GTA, T-Rex)
        // ---------------------------------------------------------
        [HarmonyPatch(typeof(Landmine), "SpawnExplosion")]
        public static class ExplosionDeathPatch
        {
            [HarmonyPrefix]
            private static void Prefix(float killRange, float physicsForce, out string __state)
            {
                __state = null;
                var local = LocalPlayer;
                // An explosion carries no player argument, so the local player is taken from
                // GameNetworkManager and checked for null first.
                if (local == null || !IsLocalPlayerAlive(local)) return;

                // Identification mathématique très rigoureuse des différents engins
                if (killRange == 5.7f && physicsForce == 0f)
                {
                    // Pairs are compared with exact float equality, top to bottom, and the first
                    // match wins. For example, killRange 6 with physicsForce 200 gives
                    // death_gta_vi, while any other call with physicsForce 50 reaches death_t_rex
                    // whatever its killRange; an unmatched pair leaves __state null.
                    __state = "death_macron_explosion";
                }
                else if (killRange == 2.4f && physicsForce == 0f)
                {
                    __state = "death_claude_francois";
                }
                else if (killRange == 0.5f && physicsForce == 45f)
                {
                    __state = "death_kinder_surprise";
                }
                else if (killRange == 5f && physicsForce == 0f)
                {
                    __state = "death_buzz_l_eclair";
                }
                else if (killRange == 6f && physicsForce == 200f)
                {
                    __state = "death_gta_vi"; // Cruiser Explosion
                }
                else if (physicsForce == 50f)
                {
                    __state = "death_t_rex";
                }
            }

            [HarmonyPostfix]
            private static void Postfix(string __state)
            {
                // The explosion does not say who died, so any local death raised during this
                // SpawnExplosion call is credited to the id chosen from its parameters.
                if (__state != null && LocalPlayer != null && LocalPlayer.isPlayerDead)
                {
                    Unlock(__state);
                }
            }
        }

        /// <summary>
        /// The attribute names no method, so the targets come from TargetMethods, and the same
        /// prefix and postfix wrap both DestroyCar and DamagePlayerInVehicle.
        /// </summary>
        [HarmonyPatch(typeof(VehicleController))]
        public static class CruiserDeathPatch
        {
            [HarmonyTargetMethods]
            static IEnumerable<MethodBase> TargetMethods()
            {
                yield return AccessTools.Method(typeof(VehicleController), "DestroyCar");
                yield return AccessTools.Method(typeof(VehicleController), "DamagePlayerInVehicle");
            }

            [HarmonyPrefix]
            private static void Prefix(out bool __state)
            {
                var local = LocalPlayer;
                // There is no cause check: any local death raised while either method runs gives
                // death_gta_vi, the same id a landmine explosion with the 6/200 pair gives.
                __state = local != null && IsLocalPlayerAlive(local);
            }

            [HarmonyPostfix]
            private static void Postfix(bool __state)
            {
                if (__state && LocalPlayer != null && LocalPlayer.isPlayerDead)
                {
                    Unlock("death_gta_vi");
                }
            }
        }

        [HarmonyPatch(typeof(Turret), "Update")]
        public static class TurretDeathPatch
        {
            [HarmonyPrefix]
            private static void Prefix(out bool __state)
            {
                // Update runs for every active turret each frame, so this pair wraps a very
                // frequent call; any local death inside a turret's Update gives death_ratatatata
                // without checking the cause.
                var local = LocalPlayer;
                __state = local != null && IsLocalPlayerAlive(local);
            }

            [HarmonyPostfix]
            private static void Postfix(bool __state)
            {
                if (__state && LocalPlayer != null && LocalPlayer.isPlayerDead)
                {
                    Unlock("death_ratatatata");
                }
            }
        }

        [HarmonyPatch(typeof(SpikeRoofTrap), "OnTriggerStay")]
        public static class SpikeTrapDeathPatch
        {
            [HarmonyPrefix]
            private static void Prefix(Collider other, out bool __state)
            {
                // Only a collider with a PlayerControllerB on the same object can qualify; any
                // other collider gives false.
                var player = other.GetComponent<PlayerControllerB>();
                __state = player != null && IsLocalPlayerAlive(player);
            }

            [HarmonyPostfix]
            private static void Postfix(bool __state)
            {
                // The postfix has no collider, so it rechecks through LocalPlayer; the prefix
                // already matched that collider to the local player.
                if (__state && LocalPlayer != null && LocalPlayer.isPlayerDead)
                {
                    Unlock("death_herisson");
                }
            }
        }

        [HarmonyPatch(typeof(JetpackItem), "Update")]
        public static class JetpackDeathPatch
        {
            [HarmonyPrefix]
            private static void Prefix(JetpackItem __instance, out PlayerControllerB __state)
            {
                __state = null;
                var holder = __instance.playerHeldBy;
                // Eligible only when the jetpack is held by the local, living player and this
                // client owns the item.
                if (holder == null || !IsLocalPlayerAlive(holder) || !__instance.IsOwner)
                    return;
                // Also needs jetpackControls on and streamlineJetpack off; the holder is kept as
                // state, so the postfix checks that same player.
                if (!holder.jetpackControls || __instance.streamlineJetpack)
                    return;
                __state = holder;
            }

            [HarmonyPostfix]
            private static void Postfix(PlayerControllerB __state)
            {
                // Requires a Gravity death, so a local death raised in this Update with another
                // cause gives nothing.
                if (__state != null && __state.isPlayerDead && __state.causeOfDeath == CauseOfDeath.Gravity)
                {
                    Unlock("death_buzz_l_eclair");
                }
            }
        }

        [HarmonyPatch(typeof(StunGrenadeItem), "ExplodeStunGrenade")]
        public static class GrenadeDeathPatch
        {
            [HarmonyPrefix]
            private static void Prefix(StunGrenadeItem __instance, out bool __state)
            {
                var local = LocalPlayer;
                // All of these are read before the original runs: the grenade has not exploded
                // yet, spawnDamagingShockwave is off, and the grenade is held by the living local
                // player.
                __state = local != null && IsLocalPlayerAlive(local)
                    && !__instance.hasExploded && !__instance.spawnDamagingShockwave
                    && __instance.isHeld && __instance.playerHeldBy == local;
            }

            [HarmonyPostfix]
            private static void Postfix(bool __state)
            {
                // The death also has to be caused by Blast.
                if (__state && LocalPlayer?.isPlayerDead == true
                    && LocalPlayer.causeOfDeath == CauseOfDeath.Blast)
                {
                    Unlock("death_grenada");
                }
            }
        }

        // ---------------------------------------------------------
        // 5. Erreur 404 (Inverse Teleporter + Cause de mort Unknown)
        // ---------------------------------------------------------
        // On suit le teleport inverse pour le joueur mort via un état statique qui se remet à zéro
        private static float lastInverseTeleportTime = float.NegativeInfinity;

        /// <summary>
        /// Stores the time in the class-level lastInverseTeleportTime, which
        /// InverseTeleportDeathPatch reads and clears; NegativeInfinity there means no teleport is
        /// pending.
        /// </summary>
        [HarmonyPatch(typeof(ShipTeleporter), "TeleportPlayerOutWithInverseTeleporter")]
        public static class InverseTeleportPatch
        {
            [HarmonyPrefix]
            private static void Prefix(ShipTeleporter __instance, int playerObj)
            {
                var players = StartOfRound.Instance?.allPlayerScripts;
                // Ignores the normal teleporter and any playerObj outside allPlayerScripts, so an
                // out-of-range index does not throw here.
                if (!__instance.isInverseTeleporter || players == null || playerObj < 0 || playerObj >= players.Length)
                {
                    return;
                }
                var player = players[playerObj];
                if (player == null || !IsLocalPlayerAlive(player)) return;

                // Real time since startup is used, so Time.timeScale does not affect it; a later
                // teleport overwrites the earlier timestamp.
                lastInverseTeleportTime = Time.realtimeSinceStartup;
            }
        }

        /// <summary>
        /// This is a second patch on PlayerControllerB.KillPlayer besides SuffocationDeathPatch;
        /// each keeps its own __state, so one death can unlock both a drowning id and
        /// death_erreur_404.
        /// </summary>
        [HarmonyPatch(typeof(PlayerControllerB), "KillPlayer")]
        public static class InverseTeleportDeathPatch
        {
            // The teleporter animation lasts a few seconds, so the gap between the
            // teleport and the death can legitimately exceed a single frame.
            private const float DeathThreshold = 5f;

            [HarmonyPrefix]
            private static void Prefix(PlayerControllerB __instance, out bool __state)
            {
                __state = IsLocalPlayerAlive(__instance);
            }

            [HarmonyPostfix]
            private static void Postfix(PlayerControllerB __instance, bool __state)
            {
                if (!__state || !__instance.isPlayerDead) return;

                // Le joueur est bien mort peu de temps (<= 5s) après avoir lancé le téléporteur inverse
                float timeSinceTeleport = Time.realtimeSinceStartup - lastInverseTeleportTime;
                // Cleared on every counted local death, inside the window or not, so one teleport
                // credits at most one death.
                lastInverseTeleportTime = float.NegativeInfinity; // Reset avant téléportation future

                // With no pending teleport, the gap is positive infinity and fails this test. For
                // example, a teleport at 120.0 s and a death at 123.5 s give 3.5, which is within
                // 5, so the achievement unlocks; a death at 126.0 s gives 6.0 and does not.
                if (timeSinceTeleport >= 0f && timeSinceTeleport <= DeathThreshold)
                {
                    Unlock("death_erreur_404");
                }
            }
        }
    }
}
