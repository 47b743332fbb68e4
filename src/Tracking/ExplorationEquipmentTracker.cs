/*
 * Follows the local player's item use through one day. It unlocks achievements for a first
 * facility entry with no equipment used, for a facility visit with no flashlight on, and for a
 * trip off the ship that reached the facility without picking up scrap. BeginDay arms the tracker
 * only on levels with enemies, scrap and a clock. Trip flags reset on each departure and return,
 * and visit flags are reset through ResetFacilityVisit, which ExplorationFacilityTracker also
 * calls.
 */
using LethalLegends.Achievements;
using UnityEngine;

namespace LethalLegends.Tracking
{
    public static class ExplorationEquipmentTracker
    {
        private static bool dayActive;
        /// <summary>
        /// Once this is set, later equipment use no longer affects the first-entry check; death
        /// sets it too.
        /// </summary>
        private static bool firstEntryDone;
        private static bool equipmentUsed;
        private static bool outsideShip;
        private static bool pickedUpScrap;
        private static bool exploredFacility;
        private static bool insideFacility;
        private static bool flashlightUsed;

        public static void BeginDay(SelectableLevel level)
        {
            ResetDay();
            if (level == null || !level.spawnEnemiesAndScrap || !level.planetHasTime) return;
            dayActive = true;

            var player = GameNetworkManager.Instance?.localPlayerController;
            // An item already in use when the day starts counts as used.
            if (player != null) equipmentUsed = HasActiveEquipment(player);
        }

        public static void RecordShipPosition(bool inElevator)
        {
            if (!dayActive) return;
            if (!inElevator)
            {
                // Repeated outside reports do not restart the trip.
                if (outsideShip) return;
                outsideShip = true;
                pickedUpScrap = false;
                exploredFacility = false;
                return;
            }
            if (!outsideShip) return;
            // The condition needs a facility exit recorded during this trip and no scrap pickup
            // since leaving the ship.
            if (exploredFacility && !pickedUpScrap) AchievementManager.Unlock("exploration_reperage");
            outsideShip = false;
            pickedUpScrap = false;
            exploredFacility = false;
            // Also closes any open visit, so that visit's exit checks never run.
            ResetFacilityVisit();
        }

        public static void RecordFacilityEntry()
        {
            if (!dayActive) return;
            var player = GameNetworkManager.Instance?.localPlayerController;
            // A dead player's entry is ignored entirely, including the first-entry check.
            if (player == null || player.isPlayerDead) return;
            if (!firstEntryDone)
            {
                firstEntryDone = true;
                // Either earlier recorded use or an item active at this moment blocks the unlock.
                if (!equipmentUsed && !HasActiveEquipment(player)) AchievementManager.Unlock("exploration_naturiste");
            }
            insideFacility = true;
            // A flashlight already on at entry counts; otherwise only RecordFlashlightUse during
            // the visit sets this flag.
            flashlightUsed = HasActiveFlashlight(player);
        }

        public static void RecordFacilityExit()
        {
            // An exit without a recorded entry does nothing.
            if (!dayActive || !insideFacility) return;
            if (!flashlightUsed) AchievementManager.Unlock("exploration_dardevil");
            if (outsideShip) exploredFacility = true;
            ResetFacilityVisit();
        }

        public static void RecordScrapPickup()
        {
            // Pickups count only during a trip off the ship.
            if (!dayActive || !outsideShip) return;
            pickedUpScrap = true;
        }

        public static void RecordEquipmentUse()
        {
            if (!dayActive || firstEntryDone) return;
            equipmentUsed = true;
        }

        public static void RecordFlashlightUse()
        {
            if (!dayActive) return;
            // Flashlight use also counts as equipment use before the first entry.
            RecordEquipmentUse();
            if (insideFacility) flashlightUsed = true;
        }

        private static bool HasActiveEquipment(GameNetcodeStuff.PlayerControllerB player)
        {
            foreach (var item in player.ItemSlots)
                if (item != null && item.isBeingUsed) return true;
            return player.ItemOnlySlot != null && player.ItemOnlySlot.isBeingUsed;
        }

        private static bool HasActiveFlashlight(GameNetcodeStuff.PlayerControllerB player)
        {
            foreach (var item in player.ItemSlots)
                if (item is FlashlightItem flashlight && flashlight.isBeingUsed) return true;
            return player.ItemOnlySlot is FlashlightItem itemOnly && itemOnly.isBeingUsed;
        }

        public static void ResetFacilityVisit()
        {
            insideFacility = false;
            flashlightUsed = false;
        }

        public static void RecordDeath()
        {
            outsideShip = false;
            pickedUpScrap = false;
            exploredFacility = false;
            // Marking the first entry done stops a later life that day from earning the
            // first-entry unlock.
            firstEntryDone = true;
            ResetFacilityVisit();
        }

        public static void ResetDay()
        {
            dayActive = false;
            firstEntryDone = false;
            equipmentUsed = false;
            outsideShip = false;
            pickedUpScrap = false;
            exploredFacility = false;
            ResetFacilityVisit();
        }
    }
}
