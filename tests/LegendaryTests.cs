/*
 * Plays whole moon days and checks the legendary achievements and streak counters that a day's end
 * decides. PlayDay revives the player and lands the ship. It leaves the ship by the inverse
 * teleporter or by clearing the ship flags, can enter through the main entrance, and runs the
 * during action. It then carries any scrap back and drops it in the ship. Streak tests call
 * ResetShip first and read counters both before and after EndDay, to show when a streak changes.
 */
using System;
using UnityEngine;
using Xunit;
using static LethalLegends.Tests.World;

namespace LethalLegends.Tests
{
    public class LegendaryTests
    {
        /// <summary>A moon day up to the ship's return: optionally inverse-teleported or through the main entrance, with scrap delivered.</summary>
        private static void PlayDay(string planet, int scrapValue = 0, bool inverse = false, bool facility = false, Action during = null)
        {
            Revive(Local);
            BeginDay(planet);
            if (inverse)
            {
                ShipTeleporter teleporter = Spawn<ShipTeleporter>();
                teleporter.isInverseTeleporter = true;
                teleporter.PressTeleportButtonOnLocalClient();
            }
            else
            {
                // Without the teleporter, clearing the ship-room and elevator flags is what puts
                // the player outside the ship.
                Local.isInHangarShipRoom = Local.isInElevator = false;
            }
            if (facility)
            {
                EntranceTeleport entrance = Spawn<EntranceTeleport>();
                entrance.isEntranceToBuilding = true;
                entrance.TeleportPlayer();
            }
            during?.Invoke();
            GrabbableObject scrap = null;
            if (scrapValue > 0)
            {
                scrap = Scrap("Gold bar", scrapValue);
                scrap.GrabItemOnClient();
            }
            BackInShip();
            if (scrap != null)
            {
                // The scrap is marked as in the elevator before it is dropped, so it lands as
                // delivered to the ship.
                Local.SetItemInElevator(true, true, scrap);
                Local.DiscardHeldObject();
            }
        }

        private static void Bite() => Spawn<HoarderBugAI>().OnCollideWithPlayer(Local.GetComponent<Collider>());

        [Fact]
        public void A_mission_impossible_on_Titan_and_ten_kills_without_damage_unlock_legendary_achievements()
        {
            // The Titan mission is played with 500 in scrap and the inverse teleporter. EndOfGame
            // does not decide it; it unlocks only when SetShipReadyToLand commits the day.
            PlayDay("8 Titan", scrapValue: 500, inverse: true);
            var round = Game.Host.Round;
            round.ShipLeave();
            round.StartCoroutine(round.EndOfGame());
            Game.Host.RunFrame();
            Assert.False(Unlocked("legendary_mission_impossible"));
            round.SetShipReadyToLand();
            Assert.True(Unlocked("legendary_mission_impossible"));

            PlayDay("41 Experimentation", during: () =>
            {
                // Ten crawler kills in one day without taking damage unlock legendary_faker at the
                // day's end.
                for (int i = 0; i < 10; i++) Spawn<CrawlerAI>().HitEnemyOnLocalClient(5, Vector3.forward, Local, true, -1);
            });
            EndDay();
            Assert.True(Unlocked("legendary_faker"));
        }

        [Fact]
        public void Damage_breaks_the_chosen_one_streak_but_not_the_immortal_one_and_a_death_breaks_both()
        {
            Game.Host.Round.ResetShip();
            // A facility day with scrap sets both streaks to 1. A bite zeroes the chosen-one
            // streak at once, while the immortal streak holds at 1 and grows to 2 at the day's
            // end. A death zeroes the immortal streak at once.
            PlayDay("7 Dine", scrapValue: 80, facility: true);
            EndDay();
            Assert.Equal(1, Counter("legendary.chosen_one_streak"));
            Assert.Equal(1, Counter("legendary.immortal_streak"));

            PlayDay("7 Dine", scrapValue: 80, facility: true, during: Bite);
            Assert.Equal(0, Counter("legendary.chosen_one_streak"));
            Assert.Equal(1, Counter("legendary.immortal_streak"));
            EndDay();
            Assert.Equal(2, Counter("legendary.immortal_streak"));

            PlayDay("7 Dine", facility: true, during: () => Local.KillPlayer(Vector3.zero, true, CauseOfDeath.Mauling));
            Assert.Equal(0, Counter("legendary.immortal_streak"));
            EndDay();
            Revive(Local);
        }

        [Fact]
        public void Five_qualifying_days_in_a_row_make_the_chosen_one()
        {
            Game.Host.Round.ResetShip();
            // Four qualifying days leave the chosen-one streak at 4, one short. The fifth day
            // unlocks legendary_the_chosen_one.
            for (int day = 1; day <= 4; day++)
            {
                PlayDay("85 Rend", scrapValue: 50);
                EndDay();
            }
            Assert.Equal(4, Counter("legendary.chosen_one_streak"));
            Assert.False(Unlocked("legendary_the_chosen_one"));
            PlayDay("85 Rend", scrapValue: 50);
            EndDay();
            Assert.True(Unlocked("legendary_the_chosen_one"));
        }

        [Fact]
        public void A_quota_after_a_visit_to_another_moon_breaks_the_perfect_run_and_the_company_counts_for_nothing()
        {
            TimeOfDay time = Game.Host.TimeOfDay;
            Game.Host.Round.ResetShip();
            // A Titan day followed by a Gordion day leaves the perfect-run streak at 1 when the
            // quota is set. World.BeginDay marks Gordion as having no time.
            PlayDay("8 Titan");
            EndDay();
            PlayDay("71 Gordion", scrapValue: 40);
            EndDay();
            time.SetNewProfitQuota();
            Assert.Equal(1, Counter("legendary.perfect_run_streak"));

            // A Gordion day leaves the immortal streak where it was, even with a facility visit
            // and scrap.
            long immortal = Counter("legendary.immortal_streak");
            PlayDay("71 Gordion", scrapValue: 40, facility: true);
            EndDay();
            Assert.Equal(immortal, Counter("legendary.immortal_streak"));

            // A Titan day and then a Vow day before the quota drop the perfect-run streak back to
            // 0.
            PlayDay("8 Titan");
            EndDay();
            PlayDay("56 Vow");
            EndDay();
            time.SetNewProfitQuota();
            Assert.Equal(0, Counter("legendary.perfect_run_streak"));
        }
    }
}
