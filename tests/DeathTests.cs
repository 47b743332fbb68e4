/*
 * Drives deaths through the game's own calls (KillPlayer, an enemy's collision, a hard landing,
 * the ship leaving) on a simulated host, then checks the death achievements, the streak and total
 * counters, and the last recorded death type. Counters can carry from one test to the next, so
 * tests clear the streak with Die(CauseOfDeath.Unknown) or read a baseline before counting. Most
 * of them end with Revive(Local) so the next test starts with a live local player.
 */
using GameNetcodeStuff;
using LethalLegends.Achievements;
using UnityEngine;
using Xunit;
using static LethalLegends.Tests.World;

namespace LethalLegends.Tests
{
    public class DeathTests
    {
        /// <summary>
        /// Revives first so KillPlayer acts on a live player, then advances the host one frame
        /// before the caller asserts.
        /// </summary>
        private static void Die(CauseOfDeath cause)
        {
            Revive(Local);
            Local.KillPlayer(Vector3.zero, true, cause);
            Game.Host.RunFrame();
        }

        [Fact]
        public void Deaths_from_the_games_calls_unlock_their_achievements_and_build_the_streak()
        {
            // A death of no type resets the streak, as the next test shows, so this drowning
            // starts a fresh streak of exactly 1.
            Die(CauseOfDeath.Unknown);
            Die(CauseOfDeath.Drowning);
            Assert.True(Unlocked("death_petit_gregory"));
            Assert.Equal(1, Counter("deaths.streak"));
            Assert.Equal("death_petit_gregory", AchievementProgressManager.GetValue("deaths.last_type"));

            Revive(Local);
            // The kill comes through the enemy's own collision handler, and its type replaces the
            // drowning one in deaths.last_type.
            Spawn<CrawlerAI>().OnCollideWithPlayer(Local.GetComponent<Collider>());
            Game.Host.RunFrame();
            Assert.True(Local.isPlayerDead);
            Assert.True(Unlocked("death_skill_issue"));
            Assert.Equal("death_skill_issue", AchievementProgressManager.GetValue("deaths.last_type"));
            Revive(Local);
        }

        [Fact]
        public void Three_deaths_of_one_type_unlock_the_streak_and_a_death_of_no_type_resets_it()
        {
            Die(CauseOfDeath.Unknown);
            // Unknown clears any leftover streak, so the drownings count 1, 2, then 3, and only
            // the third unlocks.
            Die(CauseOfDeath.Drowning);
            Die(CauseOfDeath.Drowning);
            Assert.False(Unlocked("death_jamais_2_sans_3"));
            Die(CauseOfDeath.Drowning);
            Assert.True(Unlocked("death_jamais_2_sans_3"));
            Assert.Equal(3, Counter("deaths.streak"));

            // A typeless death sets the streak back to 0 and empties the last type instead of
            // starting a new streak.
            Die(CauseOfDeath.Unknown);
            Assert.Equal(0, Counter("deaths.streak"));
            Assert.Equal("", AchievementProgressManager.GetValue("deaths.last_type"));
            Revive(Local);
        }

        [Fact]
        public void A_remote_players_death_or_a_second_kill_of_a_dead_player_counts_nothing()
        {
            Revive(Local);
            // Slot 3 is a remote player, marked controlled; its sinking suffocation must not
            // unlock death_sarlacc for the local player.
            PlayerControllerB remote = Game.Host.Round.allPlayerScripts[3];
            remote.isPlayerControlled = true;
            // Read as a baseline because the total can hold deaths from earlier tests.
            long deaths = Counter("deaths.total");

            remote.isSinking = true;
            remote.KillPlayer(Vector3.zero, true, CauseOfDeath.Suffocation);
            Local.KillPlayer(Vector3.zero, true, CauseOfDeath.Gravity);
            Game.Host.RunFrame();
            Local.isSinking = true;
            // Local is already dead from the gravity kill, so this second kill adds nothing, and
            // the total ends exactly one above the baseline.
            Local.KillPlayer(Vector3.zero, true, CauseOfDeath.Suffocation);
            Game.Host.RunFrame();

            Assert.True(remote.isPlayerDead);
            Assert.False(Unlocked("death_sarlacc"));
            Assert.Equal(deaths + 1, Counter("deaths.total"));
            Local.isSinking = false;
            Revive(Local);
        }

        [Fact]
        public void Scrap_worth_more_than_500_in_the_inventory_at_death_unlocks_the_robbery()
        {
            // 300 + 200 makes exactly 500, which is not more than 500, so nothing unlocks; in the
            // next round, 301 + 200 = 501 unlocks it.
            Local.ItemSlots[0] = Scrap("Gold bar", 300);
            Local.ItemSlots[1] = Scrap("Brass bell", 200);
            Die(CauseOfDeath.Mauling);
            Assert.False(Unlocked("death_braquage_rate"));

            Local.ItemSlots[0] = Scrap("Gold bar", 301);
            Local.ItemSlots[1] = Scrap("Brass bell", 200);
            Die(CauseOfDeath.Mauling);
            Assert.True(Unlocked("death_braquage_rate"));
            Assert.False(Unlocked("death_krach_boursier"));
            Revive(Local);
        }

        [Fact]
        public void A_later_report_of_higher_priority_decides_the_death_type()
        {
            Revive(Local);
            FlowerSnakeEnemy snake = Spawn<FlowerSnakeEnemy>();
            snake.clingingToPlayer = Local;
            // The hard landing and the snake's release are both reported before the one frame
            // runs, so one type must win: both achievements unlock, but deaths.last_type takes the
            // landing.
            Local.fallValue = -45f;

            Local.PlayerHitGroundEffects();
            snake.StopClingingOnLocalClient(true);
            Game.Host.RunFrame();

            Assert.True(Unlocked("death_aveugle"));
            Assert.True(Unlocked("death_mauvais_atterissage"));
            Assert.Equal("death_mauvais_atterissage", AchievementProgressManager.GetValue("deaths.last_type"));
            Revive(Local);
        }

        [Fact]
        public void A_death_within_60_s_of_the_doors_opening_is_a_speedrun_30_s_before_take_off_ryanair_and_beside_the_ship_a_photo_finish()
        {
            StartOfRound round = Game.Host.Round;
            Revive(Local);
            round.StartCoroutine(round.openingDoorsSequence());
            // After 35 s the local player dies outside the ship, 40 units out: that is inside 60
            // s, so it is a speedrun, but too far away for a photo finish.
            Game.Seconds(35f);
            Local.isInHangarShipRoom = Local.isInElevator = false;
            Local.transform.position = new Vector3(0f, 0f, 40f);

            Local.KillPlayer(Vector3.zero, true, CauseOfDeath.Mauling);
            Game.Host.RunFrame();

            Assert.True(Unlocked("death_speedrun_any_death"));
            Assert.False(Unlocked("death_mort_ne"));
            Assert.False(Unlocked("death_photo_finish"));
            // The ship leaves 10 s after the death, inside the 30 s window; EndOfGame and
            // SetShipReadyToLand then close the day so that a new one can open.
            Game.Seconds(10f);
            round.ShipLeave();
            Assert.True(Unlocked("death_ryanair"));
            round.StartCoroutine(round.EndOfGame());
            round.SetShipReadyToLand();

            Revive(Local);
            round.StartCoroutine(round.openingDoorsSequence());
            // At 15 units the death counts as beside the ship and unlocks at once, with no frame
            // run.
            Local.transform.position = new Vector3(0f, 0f, 15f);
            Local.KillPlayer(Vector3.zero, true, CauseOfDeath.Mauling);
            Assert.True(Unlocked("death_photo_finish"));
            round.ShipLeave();
            round.StartCoroutine(round.EndOfGame());
            round.SetShipReadyToLand();
            // Leaves the local player alive in the ship for later tests.
            BackInShip();
            Revive(Local);
        }
    }
}
