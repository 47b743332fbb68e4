using System;
using GameNetcodeStuff;
using HarmonyLib;
using LethalLegends.Tracking;
using UnityEngine;

namespace LethalLegends.Patches
{
    /// <summary>
    /// Records terminal purchases made by the local player: the number of
    /// items added to the dropship, the credits spent and the item's name.
    /// </summary>
    [HarmonyPatch(typeof(Terminal), "LoadNewNodeIfAffordable")]
    internal static class ScrapPurchasePatch
    {
        /// <summary>
        /// Snapshots credits and dropship count before the terminal handles the node; the Postfix
        /// diffs against them.
        /// </summary>
        private static void Prefix(Terminal __instance, TerminalNode node, out (bool isPending, int groupCredits, int itemCount) __state)
        {
            __state = default((bool, int, int));

            // Only buy nodes that are not confirmation nodes, ordered by the
            // living, controlled local player at the terminal.
            if (node == null || node.isConfirmationNode || node.buyItemIndex == -1)
                return;

            var localPlayer = GameNetworkManager.Instance?.localPlayerController;
            if (localPlayer == null ||
                localPlayer.isPlayerDead ||
                !localPlayer.isPlayerControlled ||
                !localPlayer.inTerminalMenu)
            {
                return;
            }

            __state = (true, __instance.groupCredits, __instance.numberOfItemsInDropship);
        }

        private static void Postfix(Terminal __instance, TerminalNode node, (bool isPending, int groupCredits, int itemCount) __state)
        {
            if (!__state.isPending)
                return;

            // Example: 2 items in the dropship before and 5 after give 3. Zero or less means
            // nothing was ordered, as when the order was not affordable.
            var newItems = __instance.numberOfItemsInDropship - __state.itemCount;
            if (newItems <= 0)
                return; // Nothing ordered.

            // Credits spent never go below zero.
            var spent = Math.Max(0, __state.groupCredits - __instance.groupCredits);
            string itemName = string.Empty;
            var itemIndex = node.buyItemIndex;
            // The index is bounds-checked against buyableItemsList; an out-of-range index or a
            // null item leaves the name empty.
            if (itemIndex >= 0 &&
                __instance.buyableItemsList != null &&
                itemIndex < __instance.buyableItemsList.Length)
            {
                Item item = __instance.buyableItemsList[itemIndex];
                if (item != null)
                    itemName = item.itemName;
            }

            ScrapPurchaseTracker.RecordPurchase(newItems, spent, itemName);
            ScrapWealthTracker.CheckCredits(__instance.groupCredits);
        }
    }

    /// <summary>
    /// Server-synchronized credit updates arrive outside the purchase parser
    /// context, so every synchronized total gets checked.
    /// </summary>
    [HarmonyPatch(typeof(Terminal), "SyncGroupCreditsClientRpc")]
    internal static class ScrapCreditsSyncPatch
    {
        private static void Postfix(Terminal __instance)
        {
            ScrapWealthTracker.CheckCredits(__instance.groupCredits);
        }
    }

    [HarmonyPatch(typeof(Terminal), "SyncTerminalValuesClientRpc")]
    internal static class ScrapInitialCreditsPatch
    {
        // Terminal values synchronization also carries the credit total.
        private static void Postfix(Terminal __instance)
        {
            ScrapWealthTracker.CheckCredits(__instance.groupCredits);
        }
    }

    [HarmonyPatch(typeof(Terminal), "BuyVehicleClientRpc")]
    internal static class ScrapVehicleCreditsPatch
    {
        private static void Postfix(Terminal __instance)
        {
            ScrapWealthTracker.CheckCredits(__instance.groupCredits);
        }
    }

    /// <summary>
    /// Routing to another moon changes the credit total.
    /// </summary>
    [HarmonyPatch(typeof(StartOfRound), "ChangeLevelClientRpc")]
    internal static class ScrapRouteCreditsPatch
    {
        /// <summary>
        /// These RPCs live on StartOfRound, so the tracker reads the current credit total itself.
        /// </summary>
        private static void Postfix()
        {
            ScrapWealthTracker.CheckCurrentCredits();
        }
    }

    /// <summary>
    /// Buying a ship unlockable changes the credit total.
    /// </summary>
    [HarmonyPatch(typeof(StartOfRound), "BuyShipUnlockableClientRpc")]
    internal static class ScrapDecorationCreditsPatch
    {
        private static void Postfix()
        {
            ScrapWealthTracker.CheckCurrentCredits();
        }
    }

    /// <summary>
    /// Direct desk deposits: snapshot the scrap the local player holds, then
    /// record it as deposited once it has left the player's hands.
    /// </summary>
    [HarmonyPatch(typeof(DepositItemsDesk), "PlaceItemOnCounter")]
    internal static class ScrapDepositPatch
    {
        /// <summary>
        /// Only the local player's own deposit of a scrap item is snapshotted; anything else leaves
        /// __state null.
        /// </summary>
        private static void Prefix(PlayerControllerB playerWhoTriggered, out GrabbableObject __state)
        {
            __state = null;

            var localPlayer = GameNetworkManager.Instance?.localPlayerController;
            if (localPlayer == null ||
                playerWhoTriggered != localPlayer ||
                localPlayer.isPlayerDead ||
                !localPlayer.isPlayerControlled)
            {
                return;
            }

            var heldItem = localPlayer.currentlyHeldObjectServer;
            if (heldItem == null || !heldItem.itemProperties.isScrap)
                return;

            __state = heldItem;
        }

        private static void Postfix(PlayerControllerB playerWhoTriggered, GrabbableObject __state)
        {
            if (__state == null)
                return;

            // Still held: the item was not placed on the counter.
            if (playerWhoTriggered.currentlyHeldObjectServer == __state)
                return;

            ScrapSaleTracker.RecordDeposit(__state);
        }
    }

    /// <summary>
    /// When the desk sells, record the pending scrap on the desk at the
    /// company's buying rate, then check the new credit total and the quota.
    /// </summary>
    [HarmonyPatch(typeof(DepositItemsDesk), "SellAndDisplayItemProfits")]
    internal static class ScrapSalePatch
    {
        private static void Prefix(DepositItemsDesk __instance)
        {
            // With nothing deposited there is nothing to price, so the desk is not scanned.
            if (!ScrapSaleTracker.HasPendingScrap)
                return;

            var startOfRound = StartOfRound.Instance;
            if (startOfRound == null || __instance.deskObjectsContainer == null)
                return;

            // Desk contents are read in the prefix, before SellAndDisplayItemProfits runs.
            ScrapSaleTracker.RecordSale(
                __instance.deskObjectsContainer.GetComponentsInChildren<GrabbableObject>(),
                startOfRound.companyBuyingRate);
        }

        /// <summary>
        /// Runs after the sale, so quotaFulfilled is read after the original method has run.
        /// </summary>
        private static void Postfix(int newGroupCredits)
        {
            ScrapWealthTracker.CheckCredits(newGroupCredits);

            var timeOfDay = TimeOfDay.Instance;
            if (timeOfDay != null)
            {
                ScrapQuotaTracker.CheckQuotaFulfillment(
                    timeOfDay.profitQuota,
                    timeOfDay.quotaFulfilled);
            }
        }
    }
}
