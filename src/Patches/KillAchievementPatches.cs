using System;
using System.Collections.Generic;
using System.Reflection;
using GameNetcodeStuff;
using HarmonyLib;
using LethalLegends.Tracking;
using UnityEngine;

namespace LethalLegends.Patches
{
    /// <summary>
    /// Detects monster kills for achievement tracking by patching EVERY
    /// EnemyAI subclass's HitEnemy override — including modded mobs whose
    /// own HitEnemy overrides don't call base.HitEnemy. A base-class patch
    /// alone would silently miss those mobs.
    ///
    /// The prefix opens a hit on the kill resolver; the finalizer confirms
    /// the kill and closes the hit when the resolver asked for it.
    /// </summary>
    public static class KillAchievementPatches
    {
        /// <summary>
        /// Maps each mine to the player who last set it off, by hitting it or by stepping off it
        /// while it was activated. Entries are removed on detonation or destruction, so an entry
        /// never carries over to a later blast of another mine.
        /// </summary>
        private static readonly Dictionary<Landmine, PlayerControllerB> MineAttackers = new Dictionary<Landmine, PlayerControllerB>();

        /// <summary>
        /// Generic target-resolved patch: HarmonyX patches whatever
        /// MethodInfo TargetMethods() returns — each mob's own declared,
        /// non-abstract HitEnemy. Modded overrides that skip base.HitEnemy
        /// are still intercepted.
        /// </summary>
        [HarmonyPatch]
        private static class EnemyHitPatch
        {
            /// <summary>
            /// Types in every assembly loaded when the patches are applied are scanned, so modded
            /// mobs loaded before this plug-in are included.
            /// </summary>
            private static IEnumerable<MethodBase> TargetMethods()
            {
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    // An assembly whose references are missing still gives the types that did load.
                    try { types = assembly.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { types = e.Types; }
                    foreach (Type t in types)
                    {
                        // IsSubclassOf is false for EnemyAI itself, so the base HitEnemy is never
                        // returned here; EnemyBaseStealthHitPatch covers it instead.
                        if (t == null || !t.IsSubclassOf(typeof(EnemyAI))) continue;

                        // DeclaredOnly with the exact (int, PlayerControllerB, bool, int) signature
                        // returns only an override declared on this type. Types that inherit HitEnemy
                        // unchanged yield null, so no method is yielded twice.
                        MethodInfo m = t.GetMethod(
                            "HitEnemy",
                            BindingFlags.Public | BindingFlags.NonPublic |
                            BindingFlags.Instance | BindingFlags.DeclaredOnly,
                            null,
                            new[] { typeof(int), typeof(PlayerControllerB), typeof(bool), typeof(int) },
                            null);

                        // An abstract method has no body for Harmony to patch.
                        if (m != null && !m.IsAbstract)
                            yield return m;
                    }
                }
            }

            // __state is the resolver's answer: true when the finalizer
            // must confirm the kill and close the hit.
            private static void Prefix(EnemyAI __instance, PlayerControllerB playerWhoHit, int hitID, out bool __state)
            {
                // playerWhoHit is null for hits not made by a player, and only the local player's
                // hits count as weapon use.
                if (playerWhoHit != null && playerWhoHit == GameNetworkManager.Instance?.localPlayerController)
                    LegendaryDayTracker.RecordWeaponUse();

                FunStealthTracker.RecordAttack(__instance, playerWhoHit);
                // BeginHit's answer travels to the Finalizer through __state; false means the
                // Finalizer does nothing.
                __state = KillResolver.BeginHit(__instance, playerWhoHit, hitID);
            }

            /// <summary>
            /// Finalizers run even when HitEnemy throws, so an opened hit is always closed. The
            /// finally closes it even if ConfirmKill throws. Returning __exception rethrows the
            /// original exception unchanged, and returns null when there was none.
            /// </summary>
            private static Exception Finalizer(EnemyAI __instance, bool __state, Exception __exception)
            {
                if (__state)
                {
                    try { KillResolver.ConfirmKill(__instance); }
                    finally { KillResolver.EndHit(__instance); }
                }

                return __exception;
            }
        }

        /// <summary>
        /// The base-class patch records weapon use and stealth attacks for
        /// mobs that reach EnemyAI.HitEnemy.
        /// </summary>
        [HarmonyPatch(typeof(EnemyAI), "HitEnemy", new[] { typeof(int), typeof(PlayerControllerB), typeof(bool), typeof(int) })]
        private static class EnemyBaseStealthHitPatch
        {
            private static void Prefix(EnemyAI __instance, PlayerControllerB playerWhoHit)
            {
                if (playerWhoHit != null && playerWhoHit == GameNetworkManager.Instance?.localPlayerController)
                    LegendaryDayTracker.RecordWeaponUse();

                FunStealthTracker.RecordAttack(__instance, playerWhoHit);
            }
        }

        [HarmonyPatch(typeof(ShotgunItem), "ShootGun")]
        private static class ShotgunKillPatch
        {
            // Opens a shotgun weapon context for the holder; the finalizer
            // closes it once the shot has been resolved.
            private static void Prefix(ShotgunItem __instance, out (PlayerControllerB player, string weapon) __state)
            {
                // The shooter stays null when the gun is on the ground or held by an enemy; the
                // context is then opened with an empty weapon name.
                PlayerControllerB shooter = null;
                if (__instance.isHeld && !__instance.isHeldByEnemy)
                    shooter = __instance.playerHeldBy;

                if (shooter != null && shooter == GameNetworkManager.Instance?.localPlayerController)
                    LegendaryDayTracker.RecordWeaponUse();

                __state = KillResolver.BeginWeaponContext(shooter, shooter != null ? "shotgun" : string.Empty);
            }

            private static Exception Finalizer(
                (PlayerControllerB player, string weapon) __state,
                Exception __exception)
            {
                // Ends exactly the context returned by BeginWeaponContext, also when ShootGun
                // threw.
                KillResolver.EndWeaponContext(__state);
                return __exception;
            }
        }

        [HarmonyPatch(typeof(StunGrenadeItem), "ExplodeStunGrenade")]
        private static class EasterEggKillPatch
        {
            /// <summary>
            /// ___playerThrownBy is the grenade's private field, injected by Harmony. The thrower
            /// is taken only for an unexploded grenade that spawns a damaging shockwave and
            /// explodes on collision, so a repeated explode call on a spent grenade opens a context
            /// with no player.
            /// </summary>
            private static void Prefix(StunGrenadeItem __instance, PlayerControllerB ___playerThrownBy, out (PlayerControllerB player, string weapon) __state)
            {
                PlayerControllerB thrower = null;
                if (!__instance.hasExploded &&
                    __instance.spawnDamagingShockwave &&
                    __instance.explodeOnCollision)
                {
                    thrower = ___playerThrownBy;
                }

                __state = KillResolver.BeginWeaponContext(thrower, thrower != null ? "easter_egg" : string.Empty);
            }

            private static Exception Finalizer(
                (PlayerControllerB player, string weapon) __state,
                Exception __exception)
            {
                KillResolver.EndWeaponContext(__state);
                return __exception;
            }
        }

        [HarmonyPatch(typeof(EnemyAI), "KillEnemy")]
        private static class EnemyDeathPatch
        {
            // Capture the pre-kill state: KillEnemy may run twice (once on
            // the server, once via ClientRpc), and only the actual
            // transition from "alive" should trigger unlocks.
            private static void Prefix(EnemyAI __instance, out bool __state)
            {
                // True only when the enemy was alive before this call.
                __state = !__instance.isEnemyDead;
            }

            private static void Postfix(EnemyAI __instance, bool __state)
            {
                // HitEnemy owns the common path; this postfix is the fallback
                // for kills that do not resolve through HitEnemy.
                if (!__state || !__instance.isEnemyDead)
                    return;

                KillResolver.ConfirmKill(__instance);
            }
        }

        [HarmonyPatch]
        private static class LandmineHitPatch
        {
            private static MethodBase TargetMethod()
            {
                // An explicit interface implementation is named with its interface prefix, so a
                // plain "Hit" lookup would not find it.
                return AccessTools.Method(typeof(Landmine), "IHittable.Hit");
            }

            private static void Prefix(Landmine __instance, PlayerControllerB playerWhoHit)
            {
                // An exploded mine, or a hit with no player, leaves the current attacker as it
                // was.
                if (__instance.hasExploded || playerWhoHit == null)
                    return;

                MineAttackers[__instance] = playerWhoHit;
            }
        }

        [HarmonyPatch(typeof(Landmine), "Detonate")]
        private static class LandmineDetonatePatch
        {
            private static void Prefix(Landmine __instance, out (PlayerControllerB player, string weapon) __state)
            {
                // attacker stays null when no entry exists. The entry is removed before
                // detonation, so a second Detonate on the same mine gets no attacker.
                MineAttackers.TryGetValue(__instance, out PlayerControllerB attacker);
                _ = MineAttackers.Remove(__instance);

                __state = KillResolver.BeginWeaponContext(attacker, attacker != null ? "landmine" : string.Empty);
            }

            private static Exception Finalizer(
                (PlayerControllerB player, string weapon) __state,
                Exception __exception)
            {
                KillResolver.EndWeaponContext(__state);
                return __exception;
            }
        }

        [HarmonyPatch(typeof(Landmine), "OnDestroy")]
        private static class LandmineCleanupPatch
        {
            private static void Prefix(Landmine __instance)
            {
                // Keeps the static map from holding mines destroyed without detonating.
                _ = MineAttackers.Remove(__instance);
            }
        }

        [HarmonyPatch(typeof(Landmine), "OnTriggerExit")]
        private static class LandmineExitPatch
        {
            private static void Prefix(Landmine __instance, Collider other, bool ___mineActivated)
            {
                // Only the living local player stepping off an activated, unexploded mine becomes
                // its attacker.
                if (__instance.hasExploded || !___mineActivated)
                    return;

                if (!other.CompareTag("Player"))
                    return;

                PlayerControllerB player = other.gameObject.GetComponent<PlayerControllerB>();
                if (player == null ||
                    player.isPlayerDead ||
                    player != GameNetworkManager.Instance?.localPlayerController)
                {
                    return;
                }

                // Overwrites any earlier attacker, so the last trigger wins.
                MineAttackers[__instance] = player;
            }
        }
    }
}
