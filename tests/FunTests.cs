/*
 * Tests the fun achievements by running the game's teleporter, bell, item and horn code on the
 * simulated host and moving simulated time with Game.Seconds, so that each time rule is checked on
 * both sides of its limit. Bell builds a company bell trigger, and Held spawns an item and grabs
 * it so that Local holds it. Tests put shared state back as they go: they revive players, drop
 * held items, stop the horn and set teammate slots back to uncontrolled.
 */
using GameNetcodeStuff;
using UnityEngine;
using Xunit;
using static LethalLegends.Tests.World;

namespace LethalLegends.Tests
{
    public class FunTests
    {
        /// <summary>
        /// Each call builds a new bell: a "Bell" trigger under a "BellDinger" parent with the
        /// "press" animation.
        /// </summary>
        private static AnimatedObjectTrigger Bell()
        {
            var dinger = new GameObject("BellDinger");
            AnimatedObjectTrigger bell = Spawn<AnimatedObjectTrigger>("Bell");
            bell.transform.SetParent(dinger.transform, false);
            bell.animationString = "press";
            return bell;
        }

        /// <summary>
        /// Grabbing on the client makes the item Local's held item, which the later ItemActivate
        /// and drop calls act on.
        /// </summary>
        private static T Held<T>() where T : GrabbableObject
        {
            T item = Spawn<T>();
            item.GrabItemOnClient();
            return item;
        }

        [Fact]
        public void A_teleport_in_the_ship_and_ten_rings_of_the_company_bell_unlock_fun_achievements()
        {
            Revive(Local);
            ShipTeleporter teleporter = Spawn<ShipTeleporter>();
            // The teleporter needs a button, a pad and a map screen; the map screen's targeted
            // player is the one beamed, and the 3.2 s wait outlasts the beam.
            teleporter.buttonTrigger = Spawn<InteractTrigger>();
            teleporter.teleporterPosition = new GameObject("TeleporterPad").transform;
            Game.Host.Round.mapScreen = Spawn<ManualCameraRenderer>();
            Game.Host.Round.mapScreen.targetedPlayer = Local;
            teleporter.PressTeleportButtonOnLocalClient();
            Game.Seconds(3.2f);
            Assert.True(Unlocked("fun_ou_suis_je"));
            Assert.Equal(1, Counter("fun.total_normal_teleports"));

            // Level 3 on the company moon is where rings count, and ten rings pass all three ring
            // thresholds tested here.
            BeginDay("71 Gordion", levelID: 3);
            AnimatedObjectTrigger bell = Bell();
            for (int i = 0; i < 10; i++) bell.TriggerAnimation(Local);
            Assert.True(Unlocked("fun_serveur"));
            Assert.True(Unlocked("fun_ding_dong"));
            Assert.True(Unlocked("fun_driiiiiiing"));
            EndDay();
        }

        [Fact]
        public void Beaming_up_a_teammate_onto_the_pad_at_low_health_beside_a_monster_or_as_a_body_unlocks_the_operator_awards()
        {
            Revive(Local);
            PlayerControllerB teammate = Game.Host.Round.allPlayerScripts[1];
            teammate.isPlayerControlled = true;
            ShipTeleporter teleporter = Spawn<ShipTeleporter>();
            teleporter.buttonTrigger = Spawn<InteractTrigger>();
            teleporter.teleporterPosition = new GameObject("TeleporterPad").transform;
            // The pad sits 8 units behind the origin and the teammate is moved 60 units out, so
            // each beam carries them from far away onto the pad.
            teleporter.teleporterPosition.position = new Vector3(0f, 0f, -8f);
            Game.Host.Round.mapScreen = Spawn<ManualCameraRenderer>();
            Game.Host.Round.mapScreen.targetedPlayer = teammate;
            var outside = new Vector3(60f, 0f, 0f);
            void Beam()
            {
                // Moves the teammate out before each press, so every beam starts from the same
                // spot.
                teammate.UpdatePlayerPositionRpc(outside, false, false, false, true);
                teleporter.PressTeleportButtonOnLocalClient();
                Game.Seconds(3.2f);
            }

            Beam();
            Assert.True(Unlocked("fun_scientifique_fou"));
            Assert.False(Unlocked("fun_ange_de_la_mort"));

            SandSpiderAI spider = Spawn<SandSpiderAI>();
            // The spider is placed 3 units from the teammate and added to the round's spawned
            // enemies; after the damage call leaves the teammate at low health, the next beam
            // earns the low-health, beside-a-monster award.
            spider.transform.position = outside + new Vector3(3f, 0f, 0f);
            RoundManager.Instance.SpawnedEnemies.Add(spider);
            teammate.DamageOnOtherClients(85, 15);
            Beam();
            Assert.True(Unlocked("fun_ange_de_la_mort"));

            Assert.False(Unlocked("fun_too_late"));
            // The spider kills the teammate, so the last beam carries a body.
            spider.OnCollideWithPlayer(teammate.GetComponent<Collider>());
            Assert.True(teammate.isPlayerDead);
            Beam();
            Assert.True(Unlocked("fun_too_late"));
            // Revived and released so that later tests see no extra player.
            Revive(teammate);
            teammate.isPlayerControlled = false;
        }

        [Fact]
        public void Five_minutes_of_music_from_the_latest_start_of_the_boombox_unlock_spotify()
        {
            Revive(Local);
            BoomboxItem boombox = Held<BoomboxItem>();
            // The stop and restart discard the first 200 s: after the restart, 200 s is short of
            // five minutes, and 105 s more makes 305 s, past 300.
            boombox.ItemActivate(true, true);
            Game.Seconds(200f);
            boombox.ItemActivate(false, true);
            boombox.ItemActivate(true, true);
            Game.Seconds(200f);
            Assert.False(Unlocked("fun_spotify"));
            Game.Seconds(105f);
            Assert.True(Unlocked("fun_spotify"));
            boombox.ItemActivate(false, true);
            Local.DropAllHeldItemsAndSync();
        }

        [Fact]
        public void A_ring_by_another_player_or_on_another_moon_counts_nothing()
        {
            long rings = Counter("fun.total_company_bell_rings");
            PlayerControllerB teammate = Game.Host.Round.allPlayerScripts[2];
            teammate.isPlayerControlled = true;
            BeginDay("71 Gordion", levelID: 3);
            // A teammate's ring on the company moon and Local's ring on another moon (level 0)
            // both leave the ring total at its starting value.
            Bell().TriggerAnimation(teammate);
            EndDay();
            BeginDay("41 Experimentation", levelID: 0);
            Bell().TriggerAnimation(Local);
            EndDay();
            teammate.isPlayerControlled = false;
            Assert.Equal(rings, Counter("fun.total_company_bell_rings"));
        }

        [Fact]
        public void A_noisemaker_used_25_times_unlocks_the_signalling_and_heard_by_an_eyeless_dog_over_here()
        {
            Revive(Local);
            NoisemakerProp horn = Held<NoisemakerProp>();
            // The first dog is 200 units away, and 24 uses unlock neither award; the 25th use,
            // with a second dog 8 units away, unlocks both.
            Spawn<MouthDogAI>().transform.position = new Vector3(0f, 0f, 200f);
            for (int i = 0; i < 24; i++) horn.ItemActivate(true, true);
            Assert.False(Unlocked("fun_signalisation"));
            Assert.False(Unlocked("fun_par_ici"));
            Spawn<MouthDogAI>().transform.position = new Vector3(8f, 0f, 0f);
            horn.ItemActivate(true, true);
            Assert.True(Unlocked("fun_signalisation"));
            Assert.True(Unlocked("fun_par_ici"));
            Local.DropAllHeldItemsAndSync();
        }

        [Fact]
        public void A_flashlight_toggled_20_times_within_10_s_unlocks_versailles_but_not_when_spread()
        {
            Revive(Local);
            FlashlightItem light = Held<FlashlightItem>();
            for (int i = 0; i < 20; i++)
            {
                // Each press flips the light; at 0.6 s apart, 20 toggles span 19 × 0.6 = 11.4 s,
                // over 10 s, so nothing unlocks.
                light.ItemActivate(!light.isBeingUsed, true);
                Game.Seconds(0.6f);
            }
            Assert.False(Unlocked("fun_versailles"));
            for (int i = 0; i < 20; i++)
            {
                // At 0.3 s apart the last 20 toggles span 19 × 0.3 = 5.7 s, within 10 s.
                light.ItemActivate(!light.isBeingUsed, true);
                Game.Seconds(0.3f);
            }
            Assert.True(Unlocked("fun_versailles"));
            Local.DropAllHeldItemsAndSync();
        }

        [Fact]
        public void A_mask_held_on_for_3_s_unlocks_natural_selection()
        {
            Revive(Local);
            HauntedMaskItem mask = Held<HauntedMaskItem>();
            mask.ItemActivate(true, true);
            // Two seconds is short of the 3 s; the 3.2 s in the second try is enough.
            Game.Seconds(2f);
            mask.ItemActivate(false, false);
            Assert.False(Unlocked("fun_selection_naturelle"));

            mask.ItemActivate(true, true);
            Game.Seconds(3.2f);
            mask.ItemActivate(false, false);
            Assert.True(Unlocked("fun_selection_naturelle"));
            Local.DropAllHeldItemsAndSync();
        }

        [Fact]
        public void A_drop_within_1_s_of_the_pickup_is_a_missclick()
        {
            Revive(Local);
            Held<Shovel>();
            // The wait puts the discard 1.2 s after the pickup, past 1 s; the coroutine and one
            // frame complete the drop, leaving nothing held.
            Game.Seconds(1.2f);
            Local.StartCoroutine(Local.waitToEndOfFrameToDiscard());
            Game.Host.RunFrame();
            Assert.Null(Local.currentlyHeldObjectServer);
            Assert.False(Unlocked("fun_missclick"));

            Held<Shovel>();
            // Dropped with no time passed since the pickup, inside 1 s.
            Local.StartCoroutine(Local.waitToEndOfFrameToDiscard());
            Game.Host.RunFrame();
            Assert.True(Unlocked("fun_missclick"));
        }

        [Fact]
        public void Surviving_inverse_teleported_days_builds_a_streak_that_a_death_resets()
        {
            Revive(Local);
            ShipTeleporter inverse = Spawn<ShipTeleporter>();
            inverse.isInverseTeleporter = true;
            // ResetShip clears the run so that the streak counts from the first of these days;
            // each day the inverse teleport puts Local inside the factory and BackInShip brings it
            // back alive, so two days make a streak of 2.
            Game.Host.Round.ResetShip();
            for (int day = 1; day <= 2; day++)
            {
                BeginDay("20 Adamance");
                inverse.PressTeleportButtonOnLocalClient();
                Assert.True(Local.isInsideFactory);
                BackInShip();
                EndDay();
            }
            Assert.Equal(2, Counter("fun.inverse_teleport_survival_streak"));
            Assert.True(Unlocked("fun_chad"));

            BeginDay("20 Adamance");
            inverse.PressTeleportButtonOnLocalClient();
            // A death on an inverse-teleported day sets the streak back to 0 at once, before
            // EndDay.
            Local.KillPlayer(Vector3.zero, true, CauseOfDeath.Mauling);
            Assert.Equal(0, Counter("fun.inverse_teleport_survival_streak"));
            EndDay();
            Revive(Local);
            BackInShip();
        }

        [Fact]
        public void The_ship_horn_counts_only_from_the_ship_room()
        {
            Revive(Local);
            ShipAlarmCord cord = Spawn<ShipAlarmCord>();
            Local.isInHangarShipRoom = false;
            // Outside the ship room the pull unlocks nothing; StopHorn releases the cord before
            // the same pull is made from inside.
            cord.HoldCordDown();
            Assert.False(Unlocked("fun_tut_tut_fdp"));
            cord.StopHorn();
            Local.isInHangarShipRoom = true;
            cord.HoldCordDown();
            Assert.True(Unlocked("fun_tut_tut_fdp"));
            cord.StopHorn();
        }
    }
}
