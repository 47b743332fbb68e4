using GameNetcodeStuff;
using UnityEngine;
using Xunit;
using static LethalLegends.Tests.World;

namespace LethalLegends.Tests
{
    public class FunTests
    {
        private static AnimatedObjectTrigger Bell()
        {
            var dinger = new GameObject("BellDinger");
            AnimatedObjectTrigger bell = Spawn<AnimatedObjectTrigger>("Bell");
            bell.transform.SetParent(dinger.transform, false);
            bell.animationString = "press";
            return bell;
        }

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
            teleporter.buttonTrigger = Spawn<InteractTrigger>();
            teleporter.teleporterPosition = new GameObject("TeleporterPad").transform;
            Game.Host.Round.mapScreen = Spawn<ManualCameraRenderer>();
            Game.Host.Round.mapScreen.targetedPlayer = Local;
            teleporter.PressTeleportButtonOnLocalClient();
            Game.Seconds(3.2f);
            Assert.True(Unlocked("fun_ou_suis_je"));
            Assert.Equal(1, Counter("fun.total_normal_teleports"));

            BeginDay("71 Gordion", levelID: 3);
            AnimatedObjectTrigger bell = Bell();
            for (int i = 0; i < 10; i++) bell.TriggerAnimation(Local);
            Assert.True(Unlocked("fun_serveur"));
            Assert.True(Unlocked("fun_ding_dong"));
            Assert.True(Unlocked("fun_driiiiiiing"));
            EndDay();
        }

        [Fact]
        public void A_ring_by_another_player_or_on_another_moon_counts_nothing()
        {
            long rings = Counter("fun.total_company_bell_rings");
            PlayerControllerB teammate = Game.Host.Round.allPlayerScripts[2];
            teammate.isPlayerControlled = true;
            BeginDay("71 Gordion", levelID: 3);
            Bell().TriggerAnimation(teammate);
            EndDay();
            BeginDay("41 Experimentation", levelID: 0);
            Bell().TriggerAnimation(Local);
            EndDay();
            teammate.isPlayerControlled = false;
            Assert.Equal(rings, Counter("fun.total_company_bell_rings"));
        }

        [Fact]
        public void A_noisemaker_used_25_times_unlocks_the_signalling()
        {
            Revive(Local);
            NoisemakerProp horn = Held<NoisemakerProp>();
            for (int i = 0; i < 24; i++) horn.ItemActivate(true, true);
            Assert.False(Unlocked("fun_signalisation"));
            horn.ItemActivate(true, true);
            Assert.True(Unlocked("fun_signalisation"));
            Local.DropAllHeldItemsAndSync();
        }

        [Fact]
        public void A_flashlight_toggled_20_times_within_10_s_unlocks_versailles_but_not_when_spread()
        {
            Revive(Local);
            FlashlightItem light = Held<FlashlightItem>();
            for (int i = 0; i < 20; i++)
            {
                light.ItemActivate(!light.isBeingUsed, true);
                Game.Seconds(0.6f);
            }
            Assert.False(Unlocked("fun_versailles"));
            for (int i = 0; i < 20; i++)
            {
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
            Game.Seconds(1.2f);
            Local.StartCoroutine(Local.waitToEndOfFrameToDiscard());
            Game.Host.RunFrame();
            Assert.Null(Local.currentlyHeldObjectServer);
            Assert.False(Unlocked("fun_missclick"));

            Held<Shovel>();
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
            Local.isInHangarShipRoom = false;
            Spawn<ShipAlarmCord>().HoldCordDown();
            Assert.False(Unlocked("fun_tut_tut_fdp"));
            Local.isInHangarShipRoom = true;
            Spawn<ShipAlarmCord>().HoldCordDown();
            Assert.True(Unlocked("fun_tut_tut_fdp"));
        }
    }
}
