/*
 * Attributes enemy kills to players. BeginHit records the attacker, weapon and stun state for an
 * enemy. ConfirmKill, if the enemy is then dead, passes the local player's kills to the kill
 * trackers. EndHit discards the record, so BeginHit and EndHit are expected to bracket a hit. A
 * weapon context set by BeginWeaponContext overrides weapon naming and, for the easter_egg and
 * landmine ids, supplies a missing attacker.
 */
using System.Collections.Generic;
using GameNetcodeStuff;
using LethalLegends.Achievements;

namespace LethalLegends.Tracking
{
    public static class KillResolver
    {
        private sealed class HitContext
        {
            public PlayerControllerB Attacker { get; }
            public string WeaponId { get; }
            public bool WasStunned { get; }

            public HitContext(PlayerControllerB attacker, string weaponId, bool wasStunned)
            {
                Attacker = attacker;
                WeaponId = weaponId;
                WasStunned = wasStunned;
            }
        }

        private static readonly Dictionary<EnemyAI, HitContext> ActiveHits = new Dictionary<EnemyAI, HitContext>();
        private static PlayerControllerB currentWeaponAttacker;
        private static string currentWeaponId = string.Empty;

        /// <summary>
        /// Returns the previous context so that nested calls can restore it through
        /// EndWeaponContext.
        /// </summary>
        public static (PlayerControllerB Attacker, string WeaponId) BeginWeaponContext(
            PlayerControllerB attacker,
            string weaponId)
        {
            var previous = (currentWeaponAttacker, currentWeaponId);
            currentWeaponAttacker = attacker;
            currentWeaponId = weaponId;
            return previous;
        }

        public static void EndWeaponContext((PlayerControllerB Attacker, string WeaponId) previous)
        {
            currentWeaponAttacker = previous.Attacker;
            currentWeaponId = previous.WeaponId;
        }

        public static bool BeginHit(EnemyAI enemy, PlayerControllerB attacker, int hitID)
        {
            if (enemy == null || enemy.isEnemyDead)
                return false;

            // An enemy that already has an active hit is rejected, so only the first of
            // overlapping hits is attributed.
            if (ActiveHits.ContainsKey(enemy))
                return false;

            // Damage with no attacker is credited to the context's attacker only for these two
            // weapon ids.
            if (attacker == null && (currentWeaponId == "easter_egg" || currentWeaponId == "landmine"))
                attacker = currentWeaponAttacker;
            if (attacker == null)
                return false;

            // The stun state is captured at hit time and read later by ConfirmKill.
            ActiveHits[enemy] = new HitContext(attacker, ResolveWeapon(attacker, hitID), enemy.stunNormalizedTimer > 0f);
            if (attacker == GameNetworkManager.Instance?.localPlayerController)
                KillTracker.RecordNutcrackerHit(enemy);
            return true;
        }

        public static void EndHit(EnemyAI enemy)
        {
            ActiveHits.Remove(enemy);
        }

        public static void ConfirmKill(EnemyAI enemy)
        {
            // A hit that did not kill keeps its record until EndHit removes it.
            if (!enemy.isEnemyDead)
                return;

            if (!ActiveHits.TryGetValue(enemy, out HitContext context))
                return;

            // The record is removed before the local-player check, so another player's kill also
            // clears it.
            ActiveHits.Remove(enemy);

            PlayerControllerB local = GameNetworkManager.Instance?.localPlayerController;
            if (local == null || context.Attacker != local)
                return;

            KillTracker.RecordKill(enemy.GetType().Name, context.WeaponId);
            KillTracker.CheckNutcrackerKill(enemy);
            EnemyCombatTracker.ConfirmKill(enemy);
            if (context.WasStunned)
                KillTracker.RecordStunnedEnemyKill();
        }

        private static string ResolveWeapon(PlayerControllerB attacker, int hitID)
        {
            // An active weapon context for the same attacker takes priority over the held item.
            if (currentWeaponAttacker == attacker && !string.IsNullOrEmpty(currentWeaponId))
                return currentWeaponId;

            string itemName = attacker.currentlyHeldObjectServer?.itemProperties?.itemName;
            // With hitID 1, the weapon is named from the held item's name; hitID 5 is always
            // knife; any other value gives an empty id.
            if (hitID == 1)
            {
                return itemName switch
                {
                    "Shovel" => "shovel",
                    "Stop sign" => "stop_sign",
                    _ => string.Empty
                };
            }
            if (hitID == 5)
                return "knife";

            return string.Empty;
        }
    }
}
