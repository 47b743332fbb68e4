/*
 * Tests the exploration achievements by landing days through BeginDay and EndDay, crossing doors
 * with EntranceTeleport.TeleportPlayer, and starting or reloading a run with ResetShip and
 * ReloadSave. The asserts read the unlocks and the landing, unique-moon and no-death counters.
 */
using UnityEngine;
using Xunit;
using static LethalLegends.Tests.World;

namespace LethalLegends.Tests
{
    public class ExplorationTests
    {
        /// <summary>
        /// Spawns a fresh entrance on each call; entranceId 0 is the main entrance and 1 the fire
        /// exit, and intoBuilding sets which way Local is teleported.
        /// </summary>
        private static void Enter(int entranceId, bool intoBuilding)
        {
            EntranceTeleport entrance = Spawn<EntranceTeleport>();
            entrance.entranceId = entranceId;
            entrance.isEntranceToBuilding = intoBuilding;
            entrance.TeleportPlayer();
        }

        private static readonly string[] Moons = { "41 Experimentation", "220 Assurance", "56 Vow", "21 Offense", "61 March", "20 Adamance", "85 Rend", "7 Dine", "8 Titan" };

        [Fact]
        public void A_landing_day_unlocks_moon_weather_and_landing_achievements()
        {
            Revive(Local);
            BeginDay("41 Experimentation", LevelWeatherType.Rainy);
            Assert.True(Unlocked("exploration_astronaute"));
            Assert.True(Unlocked("exploration_rat_de_laboratoire"));
            Assert.True(Unlocked("exploration_impermeable"));
            Assert.Equal(1, Counter("exploration.total_landings"));
            EndDay();

            // Days 2 to 9 land on Moons[day % 4], that is indices 2, 3, 0, 1, 2, 3, 0, 1; together
            // with day one that makes nine landings, and the tenth, on Vow, is the one that
            // unlocks.
            for (int day = 2; day <= 9; day++)
            {
                BeginDay(Moons[day % 4]);
                EndDay();
            }
            Assert.False(Unlocked("exploration_voyageur_spatial"));
            BeginDay("56 Vow");
            EndDay();
            Assert.True(Unlocked("exploration_voyageur_spatial"));
        }

        [Fact]
        public void The_company_moon_starts_no_day()
        {
            long landings = Counter("exploration.total_landings");
            // The company moon adds no landing, so the count is compared with the value read
            // before it rather than with a fixed number.
            BeginDay("71 Gordion");
            EndDay();
            Assert.Equal(landings, Counter("exploration.total_landings"));
            Assert.False(Unlocked("exploration_premium"));
        }

        [Fact]
        public void Main_entrance_and_fire_exit_entries_and_leaving_by_another_door()
        {
            Revive(Local);
            BeginDay("21 Offense");
            Enter(0, true);
            Assert.True(Local.isInsideFactory);
            Assert.True(Unlocked("exploration_premier_jour"));
            Assert.False(Unlocked("exploration_passe_partout"));
            // Leaving by the same main door used to enter does not count as leaving by another
            // door.
            Enter(0, false);
            Assert.False(Unlocked("exploration_passe_partout"));

            Enter(1, true);
            Assert.True(Unlocked("exploration_habitue"));
            Assert.True(Unlocked("exploration_prudent"));
            // In by the fire exit and out by the main entrance counts as leaving by another door.
            Enter(0, false);
            Assert.False(Local.isInsideFactory);
            Assert.True(Unlocked("exploration_passe_partout"));
            EndDay();
        }

        [Fact]
        public void Five_moons_in_a_run_unlock_the_world_tour_a_reset_clears_it_and_a_death_clears_the_no_death_moons()
        {
            Revive(Local);
            // ResetShip starts a fresh run, so both run counters count up from 0 here.
            Game.Host.Round.ResetShip();
            for (int i = 0; i < 4; i++)
            {
                BeginDay(Moons[i]);
                EndDay();
            }
            Assert.Equal(4, Counter("exploration.run_unique_moons_count"));
            Assert.Equal(4, Counter("exploration.moons_without_death_count"));
            Assert.False(Unlocked("exploration_tour_du_monde"));

            BeginDay(Moons[4]);
            // The fifth moon brings the unique count to 5, enough for the world tour at EndDay,
            // while the death on it sets the no-death count back to 0 at once.
            Local.KillPlayer(Vector3.zero, true, CauseOfDeath.Mauling);
            Assert.Equal(0, Counter("exploration.moons_without_death_count"));
            EndDay();
            Revive(Local);
            Assert.True(Unlocked("exploration_tour_du_monde"));

            Game.Host.Round.ResetShip();
            Assert.Equal(0, Counter("exploration.run_unique_moons_count"));
        }

        [Fact]
        public void The_hosts_run_is_saved_and_read_back_when_the_save_is_loaded_again()
        {
            Revive(Local);
            Game.Host.Round.ResetShip();
            BeginDay("85 Rend");
            EndDay();
            BeginDay("7 Dine");
            EndDay();
            Assert.Equal(2, Counter("exploration.run_unique_moons_count"));

            // The reload reads the host's run back, so both counters keep their value of 2; the
            // last ResetShip leaves a fresh run for later tests.
            ReloadSave();
            Assert.Equal(2, Counter("exploration.run_unique_moons_count"));
            Assert.Equal(2, Counter("exploration.moons_without_death_count"));
            Game.Host.Round.ResetShip();
        }
    }
}
