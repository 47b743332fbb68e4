/*
 * Detects when the local player dies to a particular monster and unlocks a matching achievement,
 * using Harmony patches around game methods that can kill. Most nested patch classes pair a prefix
 * and a postfix. The prefix stores in Harmony's __state whether the local player was alive before
 * the original method ran, and the postfix checks whether that player is dead afterwards. Methods
 * that return coroutines are handled differently: a postfix replaces __result with an iterator
 * that looks for the death after each step. Every unlock goes through UnlockMonsterDeath, which
 * reports a death type to DeathResolver (except for one id) before calling
 * AchievementManager.Unlock.
 */
using GameNetcodeStuff;
using System;
using System.Collections;
using HarmonyLib;
using UnityEngine;
using LethalLegends.Achievements;
using LethalLegends.Tracking;

namespace LethalLegends.Patches;

/// <summary>
/// Patch classes are nested here so they can share the private helpers below. Each nested class
/// carries its own HarmonyPatch target, so adding a monster means adding a class that names the
/// target type and method.
/// </summary>
public static class DeathAchievementPatches
{
    /// <summary>
    /// This is null when the network manager instance or its local controller is missing. Every
    /// helper treats null as "no local player", so nothing unlocks before that controller exists.
    /// </summary>
    private static PlayerControllerB? LocalPlayer => GameNetworkManager.Instance?.localPlayerController;

    /// <summary>
    /// Used by prefixes whose patched method has no victim argument. The matching postfix therefore
    /// credits any local death during that call to the patched monster.
    /// </summary>
    private static bool IsLocalPlayerAlive()
    {
        PlayerControllerB? localPlayer = LocalPlayer;
        return localPlayer != null && !localPlayer.isPlayerDead;
    }

    /// <summary>
    /// Prefix-side check for the collision patches. It is true only when the collider belongs to
    /// the local player's controller and that player is still alive. Collisions with other players
    /// or with non-player objects give false, so the postfix ignores them.
    /// </summary>
    private static bool WasLocalPlayerAlive(Collider other)
    {
        if (other == null)
        {
            return false;
        }

        PlayerControllerB? player = other.gameObject.GetComponent<PlayerControllerB>();
        return player != null && player == LocalPlayer && !player.isPlayerDead;
    }

    /// <summary>
    /// Every unlock in this file passes through here. The id is reported as a death type with the
    /// fixed value 100 and then unlocked.
    /// </summary>
    private static void UnlockMonsterDeath(string monsterName, string achievementId)
    {
        // This id is the one BackwaterGunkfishPatch unlocks while the local player is still alive.
        // It is unlocked without a death-type report.
        if (achievementId != "death_ramasseur_de_savonnette")
        {
            DeathResolver.ReportDeathType(achievementId, 100);
        }

        AchievementManager.Unlock(achievementId);
    }

    /// <summary>
    /// Postfix half of the collision pattern. A false wasAlive covers both "not the local player"
    /// and "already dead", so a collision with an already dead player never unlocks. Only a
    /// transition from alive to dead across the patched call passes.
    /// </summary>
    private static void CheckMonsterDeath(Collider other, bool wasAlive, string monsterName, string achievementId)
    {
        if (!wasAlive || other == null)
        {
            return;
        }

        PlayerControllerB? player = other.gameObject.GetComponent<PlayerControllerB>();
        if (player != null && player.isPlayerDead)
        {
            UnlockMonsterDeath(monsterName, achievementId);
        }
    }

    /// <summary>
    /// Postfix half of the pattern with no victim argument. It unlocks only on a transition across
    /// the call: for example, wasAlive is true and isPlayerDead is now true. A player who was
    /// already dead before the call gives wasAlive false, so repeated calls after death do not
    /// unlock again.
    /// </summary>
    private static void CheckLocalPlayerDeath(bool wasAlive, string monsterName, string achievementId)
    {
        if (wasAlive && LocalPlayer != null && LocalPlayer.isPlayerDead)
        {
            UnlockMonsterDeath(monsterName, achievementId);
        }
    }

    /// <summary>
    /// Maps a player id argument to the local controller. It returns null when the id belongs to
    /// anyone else, so id-based patches ignore other players' deaths.
    /// </summary>
    private static PlayerControllerB? GetLocalPlayerById(int playerId)
    {
        PlayerControllerB? localPlayer = LocalPlayer;
        // Both sides are compared as long. For example, a local playerClientId of 2 matches
        // playerId 2, and any other id returns null.
        if (localPlayer == null || (long)localPlayer.playerClientId != playerId)
        {
            return null;
        }

        return localPlayer;
    }

    /// <summary>
    /// Wraps a coroutine returned by a kill-animation method so the death is seen on the step where
    /// it happens. getTarget runs on the first MoveNext, not when the wrapper is created, so the
    /// victim is read as the animation starts. Tracking stops after the first unlock, or as soon as
    /// the target is not the alive local player, so one animation unlocks at most once.
    /// </summary>
    private static IEnumerator TrackMonsterAnimationDeath(IEnumerator original, Func<PlayerControllerB?> getTarget, string monsterName, string achievementId)
    {
        PlayerControllerB? target = getTarget();
        bool canTrack = target != null && target == LocalPlayer && !target.isPlayerDead;

        while (true)
        {
            // Alive status is sampled before the original is advanced, and death is checked after
            // it. An unlock therefore needs the alive-to-dead transition to happen inside this one
            // step.
            bool wasAlive = canTrack && target != null && target == LocalPlayer && !target.isPlayerDead;
            // This wrapper drives the original itself. Anything the original yields, such as wait
            // instructions, is passed on to Unity unchanged through Current below.
            bool hasNext = original.MoveNext();

            if (wasAlive && target != null && target.isPlayerDead)
            {
                UnlockMonsterDeath(monsterName, achievementId);
                canTrack = false;
            }
            else if (!wasAlive)
            {
                canTrack = false;
            }

            // The death check above runs even on the final MoveNext that returns false. A death
            // set in the original's last segment therefore still unlocks before the wrapper ends.
            if (!hasNext)
            {
                yield break;
            }

            yield return original.Current;
        }
    }

    /// <summary>
    /// All the collision patches below share this shape. Only the target type and the name and id
    /// passed to CheckMonsterDeath differ.
    /// </summary>
    [HarmonyPatch(typeof(CrawlerAI), nameof(CrawlerAI.OnCollideWithPlayer))]
    public static class ThumperPatch
    {
        /// <summary>
        /// Harmony passes the out __state from this prefix to the postfix of the same class for the
        /// same call.
        /// </summary>
        [HarmonyPrefix]
        private static void Prefix(Collider other, out bool __state)
        {
            __state = WasLocalPlayerAlive(other);
        }

        [HarmonyPostfix]
        private static void Postfix(Collider other, bool __state)
        {
            CheckMonsterDeath(other, __state, "Thumper", "death_skill_issue");
        }
    }

    [HarmonyPatch(typeof(BaboonBirdAI), nameof(BaboonBirdAI.OnCollideWithPlayer))]
    public static class BaboonHawkPatch
    {
        [HarmonyPrefix]
        private static void Prefix(Collider other, out bool __state)
        {
            __state = WasLocalPlayerAlive(other);
        }

        [HarmonyPostfix]
        private static void Postfix(Collider other, bool __state)
        {
            CheckMonsterDeath(other, __state, "Baboon Hawk", "death_pigeon");
        }
    }

    [HarmonyPatch(typeof(SandSpiderAI), nameof(SandSpiderAI.OnCollideWithPlayer))]
    public static class BunkerSpiderPatch
    {
        [HarmonyPrefix]
        private static void Prefix(Collider other, out bool __state)
        {
            __state = WasLocalPlayerAlive(other);
        }

        [HarmonyPostfix]
        private static void Postfix(Collider other, bool __state)
        {
            CheckMonsterDeath(other, __state, "Bunker Spider", "death_arachnophobe");
        }
    }

    [HarmonyPatch(typeof(HoarderBugAI), nameof(HoarderBugAI.OnCollideWithPlayer))]
    public static class HoardingBugPatch
    {
        [HarmonyPrefix]
        private static void Prefix(Collider other, out bool __state)
        {
            __state = WasLocalPlayerAlive(other);
        }

        [HarmonyPostfix]
        private static void Postfix(Collider other, bool __state)
        {
            CheckMonsterDeath(other, __state, "Hoarding Bug", "death_victime_de_racket");
        }
    }

    [HarmonyPatch(typeof(SpringManAI), nameof(SpringManAI.OnCollideWithPlayer))]
    public static class CoilHeadPatch
    {
        [HarmonyPrefix]
        private static void Prefix(Collider other, out bool __state)
        {
            __state = WasLocalPlayerAlive(other);
        }

        [HarmonyPostfix]
        private static void Postfix(Collider other, bool __state)
        {
            CheckMonsterDeath(other, __state, "Coil-Head", "death_high_ping");
        }
    }

    [HarmonyPatch(typeof(BlobAI), nameof(BlobAI.OnCollideWithPlayer))]
    public static class HygroderePatch
    {
        [HarmonyPrefix]
        private static void Prefix(Collider other, out bool __state)
        {
            __state = WasLocalPlayerAlive(other);
        }

        [HarmonyPostfix]
        private static void Postfix(Collider other, bool __state)
        {
            CheckMonsterDeath(other, __state, "Hygrodere", "death_oups_j_ai_glisse");
        }
    }

    [HarmonyPatch(typeof(PufferAI), nameof(PufferAI.OnCollideWithPlayer))]
    public static class SporeLizardPatch
    {
        [HarmonyPrefix]
        private static void Prefix(Collider other, out bool __state)
        {
            __state = WasLocalPlayerAlive(other);
        }

        [HarmonyPostfix]
        private static void Postfix(Collider other, bool __state)
        {
            CheckMonsterDeath(other, __state, "Spore Lizard", "death_mort_de_honte");
        }
    }

    [HarmonyPatch(typeof(ButlerEnemyAI), nameof(ButlerEnemyAI.OnCollideWithPlayer))]
    public static class ButlerPatch
    {
        [HarmonyPrefix]
        private static void Prefix(Collider other, out bool __state)
        {
            __state = WasLocalPlayerAlive(other);
        }

        [HarmonyPostfix]
        private static void Postfix(Collider other, bool __state)
        {
            CheckMonsterDeath(other, __state, "Butler", "death_vire_pour_faute_grave");
        }
    }

    [HarmonyPatch(typeof(ClaySurgeonAI), nameof(ClaySurgeonAI.OnCollideWithPlayer))]
    public static class BarberPatch
    {
        [HarmonyPrefix]
        private static void Prefix(Collider other, out bool __state)
        {
            __state = WasLocalPlayerAlive(other);
        }

        [HarmonyPostfix]
        private static void Postfix(Collider other, bool __state)
        {
            CheckMonsterDeath(other, __state, "Barber", "death_degrade_a_blanc");
        }
    }

    [HarmonyPatch(typeof(ButlerBeesEnemyAI), nameof(ButlerBeesEnemyAI.OnCollideWithPlayer))]
    public static class MaskHornetsPatch
    {
        [HarmonyPrefix]
        private static void Prefix(Collider other, out bool __state)
        {
            __state = WasLocalPlayerAlive(other);
        }

        [HarmonyPostfix]
        private static void Postfix(Collider other, bool __state)
        {
            CheckMonsterDeath(other, __state, "Mask Hornets", "death_piqure_de_rappel");
        }
    }

    [HarmonyPatch(typeof(BushWolfEnemy), nameof(BushWolfEnemy.OnCollideWithPlayer))]
    public static class KidnapperFoxPatch
    {
        [HarmonyPrefix]
        private static void Prefix(Collider other, out bool __state)
        {
            __state = WasLocalPlayerAlive(other);
        }

        [HarmonyPostfix]
        private static void Postfix(Collider other, bool __state)
        {
            CheckMonsterDeath(other, __state, "Kidnapper Fox", "death_enfant_perdu");
        }
    }

    [HarmonyPatch(typeof(PumaAI), nameof(PumaAI.OnCollideWithPlayer))]
    public static class FeioparPatch
    {
        [HarmonyPrefix]
        private static void Prefix(Collider other, out bool __state)
        {
            __state = WasLocalPlayerAlive(other);
        }

        [HarmonyPostfix]
        private static void Postfix(Collider other, bool __state)
        {
            CheckMonsterDeath(other, __state, "Feiopar", "death_litiere_humaine");
        }
    }

    [HarmonyPatch(typeof(CadaverBloomAI), nameof(CadaverBloomAI.OnCollideWithPlayer))]
    public static class CadaverBloomPatch
    {
        [HarmonyPrefix]
        private static void Prefix(Collider other, out bool __state)
        {
            __state = WasLocalPlayerAlive(other);
        }

        [HarmonyPostfix]
        private static void Postfix(Collider other, bool __state)
        {
            CheckMonsterDeath(other, __state, "Cadaver Bloom", "death_compost_humain");
        }
    }

    /// <summary>
    /// The patched method takes no collider or victim, so any local death during the call is
    /// credited to this monster.
    /// </summary>
    [HarmonyPatch(typeof(CentipedeAI), nameof(CentipedeAI.DamagePlayerOnIntervals))]
    public static class SnareFleaPatch
    {
        [HarmonyPrefix]
        private static void Prefix(out bool __state)
        {
            __state = IsLocalPlayerAlive();
        }

        [HarmonyPostfix]
        private static void Postfix(bool __state)
        {
            CheckLocalPlayerDeath(__state, "Snare Flea", "death_sac_a_puce");
        }
    }

    [HarmonyPatch(typeof(RedLocustBees), nameof(RedLocustBees.BeeKillPlayerOnLocalClient))]
    public static class CircuitBeesPatch
    {
        [HarmonyPrefix]
        private static void Prefix(out bool __state)
        {
            __state = IsLocalPlayerAlive();
        }

        [HarmonyPostfix]
        private static void Postfix(bool __state)
        {
            CheckLocalPlayerDeath(__state, "Circuit Bees", "death_winnie_l_ourson");
        }
    }

    [HarmonyPatch(typeof(GiantKiwiAI), nameof(GiantKiwiAI.AnimationEventB))]
    public static class GiantSapsuckerPatch
    {
        [HarmonyPrefix]
        private static void Prefix(out bool __state)
        {
            __state = IsLocalPlayerAlive();
        }

        [HarmonyPostfix]
        private static void Postfix(bool __state)
        {
            CheckLocalPlayerDeath(__state, "Giant Sapsucker", "death_donneur_universel");
        }
    }

    /// <summary>
    /// The stomp, the torch animation and both explosion patterns all unlock this same id under
    /// different labels.
    /// </summary>
    [HarmonyPatch(typeof(RadMechAI), nameof(RadMechAI.Stomp))]
    public static class OldBirdPatch
    {
        [HarmonyPrefix]
        private static void Prefix(out bool __state)
        {
            __state = IsLocalPlayerAlive();
        }

        [HarmonyPostfix]
        private static void Postfix(bool __state)
        {
            CheckLocalPlayerDeath(__state, "Old Bird", "death_cible_d_entrainement");
        }
    }

    [HarmonyPatch(typeof(RadMechAI), nameof(RadMechAI.TorchPlayerAnimation))]
    public static class OldBirdTorchPatch
    {
        /// <summary>
        /// The torch animation is a coroutine, so a prefix/postfix pair would only cover its
        /// creation. The returned iterator is therefore replaced with a tracking wrapper.
        /// </summary>
        [HarmonyPostfix]
        private static void Postfix(RadMechAI __instance, ref IEnumerator? __result)
        {
            if (__result != null)
            {
                __result = TrackTorchDeath(__instance, __result);
            }
        }

        /// <summary>
        /// Unlike TrackMonsterAnimationDeath, the alive check is taken once, when the wrapper
        /// starts, from inSpecialAnimationWithPlayer at that moment. After that it only looks for
        /// the switch to dead, and wasAlive is cleared after the unlock so it fires once.
        /// </summary>
        private static IEnumerator TrackTorchDeath(RadMechAI oldBird, IEnumerator original)
        {
            PlayerControllerB? target = oldBird.inSpecialAnimationWithPlayer;
            bool wasAlive = target != null && target == LocalPlayer && !target.isPlayerDead;

            while (original.MoveNext())
            {
                if (wasAlive && target != null && target.isPlayerDead)
                {
                    UnlockMonsterDeath("Old Bird (flamethrower)", "death_cible_d_entrainement");
                    wasAlive = false;
                }

                yield return original.Current;
            }

            // Catches a death set during the original's final segment, because the loop body did
            // not run after MoveNext returned false.
            if (wasAlive && target != null && target.isPlayerDead)
            {
                UnlockMonsterDeath("Old Bird (flamethrower)", "death_cible_d_entrainement");
            }
        }
    }

    /// <summary>
    /// Every call to SpawnExplosion is patched. The postfix filters by the explosion's parameters
    /// and drops every other explosion.
    /// </summary>
    [HarmonyPatch(typeof(Landmine), nameof(Landmine.SpawnExplosion))]
    public static class OldBirdExplosionPatch
    {
        [HarmonyPrefix]
        private static void Prefix(out bool __state)
        {
            __state = IsLocalPlayerAlive();
        }

        [HarmonyPostfix]
        private static void Postfix(float killRange, float physicsForce, bool __state)
        {
            // Exact float matches pick the label. killRange 1 with force 65 or 35 counts as a
            // rocket, and killRange 2 with force 45 counts as a charge. For example, killRange 2
            // with force 65 matches neither and returns.
            bool isRocket = killRange == 1f && (physicsForce == 65f || physicsForce == 35f);
            bool isCharge = killRange == 2f && physicsForce == 45f;
            if (!isRocket && !isCharge)
            {
                return;
            }

            CheckLocalPlayerDeath(__state, isRocket ? "Old Bird (rocket)" : "Old Bird (charge)", "death_cible_d_entrainement");
        }
    }

    [HarmonyPatch(typeof(ShotgunItem), nameof(ShotgunItem.ShootGun))]
    public static class NutcrackerPatch
    {
        [HarmonyPrefix]
        private static void Prefix(out bool __state)
        {
            __state = IsLocalPlayerAlive();
        }

        [HarmonyPostfix]
        private static void Postfix(ShotgunItem __instance, bool __state)
        {
            // The alive state is recorded for every shot. Only shots from a gun held by an enemy
            // go on to the death check.
            if (!__instance.isHeldByEnemy)
            {
                return;
            }

            CheckLocalPlayerDeath(__state, "Nutcracker", "death_cervelle_sans_plomb");
        }
    }

    /// <summary>
    /// Id-based pattern. GetLocalPlayerById returns null for any other player, so both halves
    /// ignore kicks on them. The postfix looks the player up again instead of storing it.
    /// </summary>
    [HarmonyPatch(typeof(NutcrackerEnemyAI), nameof(NutcrackerEnemyAI.LegKickPlayer))]
    public static class NutcrackerKickPatch
    {
        [HarmonyPrefix]
        private static void Prefix(int playerId, out bool __state)
        {
            PlayerControllerB? player = GetLocalPlayerById(playerId);
            __state = player != null && !player.isPlayerDead;
        }

        [HarmonyPostfix]
        private static void Postfix(int playerId, bool __state)
        {
            PlayerControllerB? player = GetLocalPlayerById(playerId);
            if (!__state || player == null || !player.isPlayerDead)
            {
                return;
            }

            UnlockMonsterDeath("Nutcracker (kick)", "death_cervelle_sans_plomb");
        }
    }

    [HarmonyPatch(typeof(FlowermanAI), nameof(FlowermanAI.killAnimation))]
    public static class BrackenPatch
    {
        [HarmonyPostfix]
        private static void Postfix(FlowermanAI __instance, ref IEnumerator? __result)
        {
            if (__result == null)
            {
                return;
            }

            // The lambda captures __instance and reads inSpecialAnimationWithPlayer when the
            // wrapper first runs. The victim is therefore the value at the animation's start, not
            // at patch time.
            __result = TrackMonsterAnimationDeath(__result, () => __instance.inSpecialAnimationWithPlayer, "Bracken", "death_crack");
        }
    }

    [HarmonyPatch(typeof(MouthDogAI), nameof(MouthDogAI.KillPlayer))]
    public static class EyelessDogPatch
    {
        [HarmonyPostfix]
        private static void Postfix(int playerId, ref IEnumerator? __result)
        {
            if (__result == null)
            {
                return;
            }

            // playerId is captured by the lambda. A non-local id makes the target null, which
            // disables tracking for this animation.
            __result = TrackMonsterAnimationDeath(__result, () => GetLocalPlayerById(playerId), "Eyeless Dog", "death_ferme_ta_gueule");
        }
    }

    [HarmonyPatch(typeof(ForestGiantAI), nameof(ForestGiantAI.EatPlayerAnimation))]
    public static class ForestKeeperEatPatch
    {
        [HarmonyPostfix]
        private static void Postfix(PlayerControllerB playerBeingEaten, ref IEnumerator? __result)
        {
            if (__result == null)
            {
                return;
            }

            // The eaten player is passed directly. Tracking proceeds only if that controller is
            // the local one and still alive.
            __result = TrackMonsterAnimationDeath(__result, () => playerBeingEaten, "Forest Keeper", "death_happy_meal");
        }
    }

    [HarmonyPatch(typeof(ForestGiantAI), nameof(ForestGiantAI.AnimationEventA))]
    public static class ForestKeeperCrushPatch
    {
        [HarmonyPrefix]
        private static void Prefix(out bool __state)
        {
            __state = IsLocalPlayerAlive();
        }

        [HarmonyPostfix]
        private static void Postfix(bool __state)
        {
            // This uses the same label and id as the eat animation, so both kinds of death unlock
            // the same achievement.
            CheckLocalPlayerDeath(__state, "Forest Keeper", "death_happy_meal");
        }
    }

    [HarmonyPatch(typeof(MaskedPlayerEnemy), nameof(MaskedPlayerEnemy.FinishKillAnimation))]
    public static class MaskedPatch
    {
        [HarmonyPrefix]
        private static void Prefix(MaskedPlayerEnemy __instance, bool killedPlayer, out PlayerControllerB? __state)
        {
            PlayerControllerB? target = __instance.inSpecialAnimationWithPlayer;
            // The victim reference itself is kept as state. It is kept only when the call reports
            // killedPlayer and the victim is the local player; otherwise the state is null and the
            // postfix returns at once. The postfix still requires isPlayerDead, so killedPlayer
            // alone never unlocks.
            __state = killedPlayer && target == LocalPlayer ? target : null;
        }

        [HarmonyPostfix]
        private static void Postfix(PlayerControllerB? __state)
        {
            if (__state == null || !__state.isPlayerDead)
            {
                return;
            }

            UnlockMonsterDeath("Masked", "death_prankex");
        }
    }

    [HarmonyPatch(typeof(JesterAI), nameof(JesterAI.killPlayerAnimation))]
    public static class JesterPatch
    {
        [HarmonyPostfix]
        private static void Postfix(int playerId, ref IEnumerator? __result)
        {
            if (__result == null)
            {
                return;
            }

            __result = TrackMonsterAnimationDeath(__result, () => GetLocalPlayerById(playerId), "Jester", "death_dindon_de_la_farce");
        }
    }

    [HarmonyPatch(typeof(DressGirlAI), nameof(DressGirlAI.OnCollideWithPlayer))]
    public static class GhostGirlPatch
    {
        [HarmonyPrefix]
        private static void Prefix(Collider other, out bool __state)
        {
            // Inline form of the collision pattern. The postfix requires __state to be true and
            // the same collider's controller to be dead now.
            PlayerControllerB? player = other?.GetComponent<PlayerControllerB>();
            __state = player != null && player == LocalPlayer && !player.isPlayerDead;
        }

        [HarmonyPostfix]
        private static void Postfix(Collider other, bool __state)
        {
            PlayerControllerB? player = other?.GetComponent<PlayerControllerB>();
            if (!__state || player == null || !player.isPlayerDead)
            {
                return;
            }

            UnlockMonsterDeath("Ghost Girl", "death_pedophobe");
        }
    }

    [HarmonyPatch(typeof(CaveDwellerAI), nameof(CaveDwellerAI.KillPlayerAnimationClientRpc))]
    public static class ManeaterPatch
    {
        [HarmonyPrefix]
        private static void Prefix(int playerObjectId, out bool __state)
        {
            // The id argument is named playerObjectId here. It goes through the same local-id
            // lookup as the other id-based patches.
            PlayerControllerB? player = GetLocalPlayerById(playerObjectId);
            __state = player != null && !player.isPlayerDead;
        }

        [HarmonyPostfix]
        private static void Postfix(int playerObjectId, bool __state)
        {
            PlayerControllerB? player = GetLocalPlayerById(playerObjectId);
            if (!__state || player == null || !player.isPlayerDead)
            {
                return;
            }

            UnlockMonsterDeath("Maneater", "death_pere_indigne");
        }
    }

    [HarmonyPatch(typeof(SandWormAI), nameof(SandWormAI.EatPlayer))]
    public static class EarthLeviathanPatch
    {
        [HarmonyPrefix]
        private static void Prefix(PlayerControllerB playerScript, out bool __state)
        {
            // The victim is a controller argument. It must be the local player and alive before
            // EatPlayer, and dead after it.
            __state = playerScript != null && playerScript == LocalPlayer && !playerScript.isPlayerDead;
        }

        [HarmonyPostfix]
        private static void Postfix(PlayerControllerB playerScript, bool __state)
        {
            if (!__state || playerScript == null || !playerScript.isPlayerDead)
            {
                return;
            }

            UnlockMonsterDeath("Earth Leviathan", "death_appat");
        }
    }

    /// <summary>
    /// The method is named by string rather than nameof. Only a prefix is used: when clinging
    /// stops, it checks whether the local player the snake was clinging to is already dead.
    /// </summary>
    [HarmonyPatch(typeof(FlowerSnakeEnemy), "StopClingingOnLocalClient")]
    public static class TulipSnakePatch
    {
        [HarmonyPrefix]
        private static void Prefix(FlowerSnakeEnemy __instance)
        {
            PlayerControllerB? player = __instance.clingingToPlayer;
            if (player == null || player != LocalPlayer)
            {
                return;
            }

            if (!player.isPlayerDead)
            {
                return;
            }

            // Only a death whose causeOfDeath is Gravity counts. Any other cause returns without
            // unlocking.
            if (player.causeOfDeath != CauseOfDeath.Gravity)
            {
                return;
            }

            UnlockMonsterDeath("Tulip Snake", "death_mauvais_atterissage");
        }
    }

    [HarmonyPatch(typeof(DepositItemsDesk), nameof(DepositItemsDesk.AnimationGrabPlayer))]
    public static class CompanyMonsterPatch
    {
        [HarmonyPostfix]
        private static void Postfix(int playerID, ref IEnumerator? __result)
        {
            if (__result == null)
            {
                return;
            }

            // Uses the same coroutine wrapper as the monster animations, with the target resolved
            // from the playerID argument.
            __result = TrackMonsterAnimationDeath(__result, () => GetLocalPlayerById(playerID), "Company Monster", "death_si_proche_du_but");
        }
    }

    [HarmonyPatch(typeof(StingrayAI), "SpitOnLocalPlayer")]
    public static class BackwaterGunkfishPatch
    {
        [HarmonyPostfix]
        private static void Postfix()
        {
            // Postfix only, with no prefix state. It unlocks whenever the local player exists and
            // is still alive after SpitOnLocalPlayer. A dead or missing local player returns
            // without unlocking.
            if (!IsLocalPlayerAlive())
            {
                return;
            }

            UnlockMonsterDeath("Backwater Gunkfish", "death_ramasseur_de_savonnette");
        }
    }
}
