/*
 * Drives kill achievements through the game's own hit, collision, animation and network calls,
 * then checks the unlocks and counters that follow. Enemy and Spawn create networked enemies, Hit
 * sends a hit through HitEnemyOnLocalClient, Bite causes damage, and Payload builds raw combat
 * messages for the custom messaging manager. Plug-in state carries over between tests, so each
 * test revives the local player and reads counters as baselines where totals matter. Each test
 * also puts back the teammates, held items, positions and network role it changed.
 */
using System.Linq;
using GameNetcodeStuff;
using LethalLegends.Tracking;
using Unity.Collections;
using Unity.Netcode;
using UnityEngine;
using Xunit;
using static LethalLegends.Tests.World;

namespace LethalLegends.Tests
{
    public class KillTests
    {
        /// <summary>
        /// The enemy is listed in RoundManager.Instance.SpawnedEnemies as a spawned enemy would be.
        /// Against Hit's default force of 5, the default 3 HP lets one hit kill.
        /// </summary>
        private static T Enemy<T>(int hp = 3, Vector3 at = default) where T : EnemyAI
        {
            T enemy = Spawn<T>();
            enemy.enemyHP = hp;
            enemy.transform.position = at;
            RoundManager.Instance.SpawnedEnemies.Add(enemy);
            return enemy;
        }

        private static void Hit(EnemyAI enemy, PlayerControllerB by, int force = 5, int hitID = -1)
            => enemy.HitEnemyOnLocalClient(force, Vector3.forward, by, true, hitID);

        /// <summary>
        /// A hoarder bug touching the local player causes damage, then health goes back to 100 so
        /// later steps start unhurt. The damage still registers, which is what breaks the
        /// untouchable count.
        /// </summary>
        private static void Bite()
        {
            Revive(Local);
            Enemy<HoarderBugAI>().OnCollideWithPlayer(Local.GetComponent<Collider>());
            Local.health = 100;
        }

        /// <summary>
        /// Writes the enemy id, then the victim id only when one is given, then the killed flag.
        /// With a victim this is the layout read back from LL_CombatUpdate; without one it is what
        /// a client sends with LL_CombatSubmit. Without a victim the payload is 9 bytes: 8 for the
        /// id and 1 for the flag.
        /// </summary>
        private static byte[] Payload(ulong enemyId, bool killed, ulong? victim = null)
        {
            using var writer = new FastBufferWriter(64, Allocator.Temp);
            writer.WriteValueSafe(enemyId);
            if (victim.HasValue) writer.WriteValueSafe(victim.Value);
            writer.WriteValueSafe(killed);
            return writer.ToArray();
        }

        [Fact]
        public void Local_players_kills_unlock_their_achievements_and_tiers_show_progress()
        {
            var host = Game.Host;
            Revive(Local);
            BeginDay();
            Hit(Enemy<HoarderBugAI>(), Local);
            Assert.True(Unlocked("kill_voleur_vole"));
            // The per-enemy counter is keyed by the enemy's type name.
            Assert.Equal(1, Counter("kills.by_enemy.HoarderBugAI"));

            // Three kills reach kill_triple_kill but not kill_briseur_de_nuques, which the locked
            // list below shows at 3 / 5. The bite in between does not stop two more kills from
            // unlocking it and kill_penta_kill.
            for (int i = 0; i < 3; i++) Hit(Enemy<FlowermanAI>(), Local);
            Assert.True(Unlocked("kill_triple_kill"));
            Assert.False(Unlocked("kill_briseur_de_nuques"));
            Bite();

            // Settle waits until no pop-up is drawn, so the clicks land on the menu's own text.
            // "k" opens the menu and later closes it, and the second ALL click targets the second
            // ALL on the screen.
            Game.Settle();
            host.PressKey("k");
            host.RunFrame();
            Game.Click("KILLS");
            Game.Click("LOCKED");
            Assert.True(Game.OnScreen("3 / 5"));
            Game.Click("ALL");
            Game.Click("ALL", 1);
            host.PressKey("k");

            for (int i = 0; i < 2; i++) Hit(Enemy<FlowermanAI>(), Local);
            Assert.True(Unlocked("kill_briseur_de_nuques"));
            Assert.True(Unlocked("kill_penta_kill"));
            Hit(Enemy<DoublewingAI>(), Local);
            Assert.True(Unlocked("kill_chasseur_de_pigeons"));
            EndDay();
        }

        [Fact]
        public void A_bracken_angered_within_3_s_of_a_look_and_a_flea_hit_off_a_teammate_unlock_special_kills()
        {
            Revive(Local);
            // A look 3.5 s before the anger comes too late for kill_baisse_les_yeux, while a look
            // 1 s before unlocks it.
            FlowermanAI slow = Enemy<FlowermanAI>();
            slow.LookAtFlowermanTrigger((int)Local.playerClientId);
            Game.Seconds(3.5f);
            slow.EnterAngerModeClientRpc(10f);
            Assert.False(Unlocked("kill_baisse_les_yeux"));
            FlowermanAI quick = Enemy<FlowermanAI>();
            quick.LookAtFlowermanTrigger((int)Local.playerClientId);
            Game.Seconds(1f);
            quick.EnterAngerModeClientRpc(10f);
            Assert.True(Unlocked("kill_baisse_les_yeux"));

            Collider feet = Local.GetComponent<Collider>();
            // A flea on the local player, hit by that player, does not unlock kill_ange_guardien,
            // but a flea on a controlled teammate does. Force 1 against 3 HP leaves the flea
            // alive, so the unlock comes from the hit, not from a kill.
            CentipedeAI own = Enemy<CentipedeAI>();
            own.OnCollideWithPlayer(feet);
            Hit(own, Local, force: 1);
            Assert.False(Unlocked("kill_ange_guardien"));
            PlayerControllerB teammate = Game.Host.Round.allPlayerScripts[2];
            teammate.isPlayerControlled = true;
            CentipedeAI flea = Enemy<CentipedeAI>();
            flea.OnCollideWithPlayer(teammate.GetComponent<Collider>());
            Hit(flea, Local, force: 1);
            Assert.True(Unlocked("kill_ange_guardien"));
            // The teammate goes back to uncontrolled, the state the other tests expect.
            teammate.isPlayerControlled = false;
            Revive(Local);
        }

        [Fact]
        public void A_kill_counts_as_stunned_only_while_the_stun_lasts()
        {
            Revive(Local);
            // The puma stands where the grenade goes off, at x = 40. A hit 5 s later finds the
            // stun over and leaves kill_palpatine locked, while a hit 1 s after the second grenade
            // unlocks it.
            var at = new Vector3(40f, 0f, 0f);
            PumaAI late = Enemy<PumaAI>(at: at);
            StunGrenadeItem grenade = Spawn<StunGrenadeItem>();
            grenade.transform.position = at;
            grenade.ExplodeStunGrenade();
            Game.Seconds(5f);
            Hit(late, Local);
            Assert.False(Unlocked("kill_palpatine"));

            PumaAI stunned = Enemy<PumaAI>(at: at);
            grenade = Spawn<StunGrenadeItem>();
            grenade.transform.position = at;
            grenade.ExplodeStunGrenade();
            Game.Seconds(1f);
            Hit(stunned, Local);
            Assert.True(Unlocked("kill_palpatine"));
        }

        [Fact]
        public void Hits_by_another_player_or_on_a_dead_enemy_credit_nothing()
        {
            Revive(Local);
            // The teammate's hit kills the crawler, so the local player's later hit lands on a
            // dead enemy. It must change neither kills.total nor kill_croche_patte.
            long kills = Counter("kills.total");
            PlayerControllerB teammate = Game.Host.Round.allPlayerScripts[2];
            CrawlerAI crawler = Enemy<CrawlerAI>();

            Hit(crawler, teammate);
            Assert.True(crawler.isEnemyDead);
            Hit(crawler, Local);

            Assert.Equal(kills, Counter("kills.total"));
            Assert.False(Unlocked("kill_croche_patte"));
        }

        [Fact]
        public void Weapons_are_credited_by_hit_id_item_name_shotgun_and_the_mine_stepped_off()
        {
            Revive(Local);
            BeginDay();
            // The shovel is put in slot 0 and held, and the hit carries hitID 1. Together they
            // credit one more shovel kill and kill_bonk.
            long shovelKills = Counter("kills.by_weapon.shovel");
            GrabbableObject shovel = Spawn<Shovel>();
            shovel.itemProperties = new Item { itemName = "Shovel", name = "Shovel" };
            Local.ItemSlots[0] = shovel;
            Local.currentlyHeldObjectServer = shovel;
            Hit(Enemy<BaboonBirdAI>(), Local, hitID: 1);
            Assert.Equal(shovelKills + 1, Counter("kills.by_weapon.shovel"));
            Assert.True(Unlocked("kill_bonk"));
            Local.DropAllHeldItemsAndSync();

            // The nutcracker has 5 HP and stands 8 units ahead on z. The shot is fired forward
            // from the player's position, and the kill unlocks kill_contre_uno.
            ShotgunItem shotgun = Spawn<ShotgunItem>();
            shotgun.itemProperties = new Item { itemName = "Shotgun", name = "Shotgun" };
            shotgun.GrabItemOnClient();
            Enemy<NutcrackerEnemyAI>(hp: 5, at: new Vector3(0f, 0f, 8f));
            shotgun.ShootGun(Local.transform.position, Vector3.forward);
            Assert.True(Unlocked("kill_contre_uno"));
            Local.DropAllHeldItemsAndSync();

            // The player steps onto the mine at x = 20 and off it at x = 27. The blast leaves the
            // player alive, and the puffer 1 unit from the mine gives kill_terrain_mine.
            Landmine mine = Spawn<Landmine>();
            mine.transform.position = new Vector3(20f, 0f, 0f);
            Enemy<PufferAI>(at: new Vector3(21f, 0f, 0f));
            Collider feet = Local.GetComponent<Collider>();
            Local.transform.position = new Vector3(20f, 0f, 0f);
            mine.SendMessage("OnTriggerEnter", feet);
            Local.transform.position = new Vector3(27f, 0f, 0f);
            mine.SendMessage("OnTriggerExit", feet);
            Assert.True(mine.hasExploded);
            Assert.False(Local.isPlayerDead);
            Assert.True(Unlocked("kill_terrain_mine"));
            // Back to the origin, where BackInShip also puts the player.
            Local.transform.position = Vector3.zero;
            EndDay();
        }

        [Fact]
        public void Damage_resets_the_untouchable_count_and_a_round_start_resets_the_daily_kills()
        {
            Revive(Local);
            BeginDay();
            // Four kills come before the bite, which resets the untouchable count, so four kills
            // after it are not enough. The fifth kill after the bite unlocks kill_intouchable.
            // DailyKills counts all 4 + 4 + 1 = 9, and the next BeginDay sets it back to 0.
            for (int i = 0; i < 4; i++) Hit(Enemy<CentipedeAI>(), Local);
            Bite();
            for (int i = 0; i < 4; i++) Hit(Enemy<CentipedeAI>(), Local);
            Assert.False(Unlocked("kill_intouchable"));
            Hit(Enemy<CentipedeAI>(), Local);
            Assert.True(Unlocked("kill_intouchable"));
            Assert.Equal(9, KillTracker.DailyKills);
            EndDay();

            BeginDay();
            Assert.Equal(0, KillTracker.DailyKills);
            EndDay();
        }

        [Fact]
        public void Teammate_combat_is_synced_by_the_server_and_the_last_survivor_avenging_a_strangled_teammate_unlocks_vengeance()
        {
            var network = Game.Host.Network;
            Revive(Local);
            // With client 1 connected and teammate 1 controlled, the local player is not the last
            // one alive, so a crawler kill leaves kill_the_last_of_us locked.
            PlayerControllerB teammate = Game.Host.Round.allPlayerScripts[1];
            teammate.isPlayerControlled = true;
            network.ConnectClient(1);
            BeginDay();
            Hit(Enemy<CrawlerAI>(), Local);
            Assert.False(Unlocked("kill_the_last_of_us"));

            // The bracken's kill animation on the teammate kills them. The local player's shovel
            // hit (hitID 1) on that same bracken then unlocks kill_vengeance, kill_john_wick and
            // kill_the_last_of_us together.
            FlowermanAI bracken = Enemy<FlowermanAI>();
            bracken.inSpecialAnimationWithPlayer = teammate;
            bracken.StartCoroutine(bracken.killAnimation());
            Game.Host.RunFrame();
            Assert.True(teammate.isPlayerDead);
            Assert.False(Unlocked("kill_vengeance"));
            GrabbableObject shovel = Spawn<Shovel>();
            shovel.itemProperties = new Item { itemName = "Shovel", name = "Shovel" };
            shovel.GrabItemOnClient();
            Hit(bracken, Local, hitID: 1);
            Assert.True(Unlocked("kill_vengeance"));
            Assert.True(Unlocked("kill_john_wick"));
            Assert.True(Unlocked("kill_the_last_of_us"));
            // Eight more crawler kills leave kill_1v9_carry locked, and the ninth unlocks it.
            for (int i = 0; i < 8; i++) Hit(Enemy<CrawlerAI>(), Local);
            Assert.False(Unlocked("kill_1v9_carry"));
            Hit(Enemy<CrawlerAI>(), Local);
            Assert.True(Unlocked("kill_1v9_carry"));
            Local.DropAllHeldItemsAndSync();

            // Another game's client reports its own death to this host, which names it and broadcasts it.
            HoarderBugAI bug = Enemy<HoarderBugAI>();
            // Clearing the outbox lets Assert.Single see only what this submit causes.
            network.CustomMessagingManager.Outbox.Clear();

            // Client 1 submits with no victim. The update the host sends back to client 1 names
            // victim 1, the id of the sender.
            network.CustomMessagingManager.Deliver("LL_CombatSubmit", 1, Payload(bug.NetworkObjectId, true));
            SentMessage update = Assert.Single(network.CustomMessagingManager.Outbox, m => m.Name == "LL_CombatUpdate" && m.ToClientId == 1);
            using (FastBufferReader reader = update.Reader())
            {
                reader.ReadValueSafe(out ulong enemyId);
                reader.ReadValueSafe(out ulong victim);
                reader.ReadValueSafe(out bool killed);
                Assert.Equal((bug.NetworkObjectId, 1UL, true), (enemyId, victim, killed));
            }
            // Client 1 leaves, and the teammate is revived and set to uncontrolled, as before the
            // test.
            network.DisconnectClient(1);
            Revive(teammate);
            teammate.isPlayerControlled = false;

            // A client session: updates come only from the server, in full.
            network.Shutdown();
            Game.Host.RunFrame();
            network.StartClient(3);
            Game.Host.RunFrame();
            try
            {
                // Both baboons are owned by client 3, which this session now runs as.
                BaboonBirdAI first = Enemy<BaboonBirdAI>(), second = Enemy<BaboonBirdAI>();
                first.NetworkObject.OwnerClientId = second.NetworkObject.OwnerClientId = 3;
                // An update from client 2 and a 9-byte update from the server with no victim field
                // both fail to make the kill on first unlock kill_bodyguard. A full server update
                // naming victim 1, sent before the kill on second, does unlock it.
                network.CustomMessagingManager.Deliver("LL_CombatUpdate", 2, Payload(first.NetworkObjectId, false, 1));
                network.CustomMessagingManager.Deliver("LL_CombatUpdate", 0, Payload(first.NetworkObjectId, false).Take(9).ToArray());
                Hit(first, Local);
                Assert.False(Unlocked("kill_bodyguard"));
                network.CustomMessagingManager.Deliver("LL_CombatUpdate", 0, Payload(second.NetworkObjectId, false, 1));
                Hit(second, Local);
                Assert.True(Unlocked("kill_bodyguard"));
            }
            finally
            {
                // The host role comes back even when an assertion fails, so later tests run as
                // host, and the day is ended.
                network.Shutdown();
                Game.Host.RunFrame();
                network.StartHost();
                Game.Host.RunFrame();
                EndDay();
            }
        }
    }
}
