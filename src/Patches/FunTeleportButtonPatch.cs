using System;
using System.Collections;
using GameNetcodeStuff;
using HarmonyLib;
using LethalLegends.Tracking;

namespace LethalLegends.Patches
{
    /// <summary>
    /// Records the living local player pressing the button of the normal
    /// (not inverse) teleporter while the button is interactable.
    /// </summary>
    [HarmonyPatch(typeof(ShipTeleporter), nameof(ShipTeleporter.PressTeleportButtonOnLocalClient))]
    internal static class FunTeleportButtonPatch
    {
        private static void Prefix(ShipTeleporter __instance)
        {
            // Presses on the inverse teleporter, or while the button is not interactable, are
            // ignored.
            if (__instance.isInverseTeleporter ||
                !__instance.buttonTrigger.interactable)
            {
                return;
            }

            PlayerControllerB player = GameNetworkManager.Instance?.localPlayerController;
            if (player == null ||
                player.isPlayerDead ||
                !player.isPlayerControlled)
            {
                return;
            }

            // Recorded before vanilla runs. The beamUpPlayer patch later consumes this request.
            FunTeleportOperatorTracker.RecordButtonPress(__instance);
        }
    }

    /// <summary>
    /// Wraps the iterator returned by beamUpPlayer when a button press request
    /// is pending and the targeted player is a teammate. While the beam runs,
    /// state is sampled each frame; when it ends, either a dead body brought
    /// into the ship or a living player standing near the pad is recorded.
    /// </summary>
    [HarmonyPatch(typeof(ShipTeleporter), nameof(ShipTeleporter.beamUpPlayer))]
    internal static class FunTeleportBeamUpPatch
    {
        private static void Postfix(ShipTeleporter __instance, ref IEnumerator __result)
        {
            // ConsumeRequest runs first, so the pending press is used up even when the target
            // check below fails.
            if (!FunTeleportOperatorTracker.ConsumeRequest(__instance))
            {
                return;
            }

            // The target is whoever the map screen has selected when the beam starts.
            PlayerControllerB target =
                StartOfRound.Instance?.mapScreen?.targetedPlayer;
            if (target == null ||
                !FunTeleportOperatorTracker.IsTeammate(target))
            {
                return;
            }

            __result = TrackTeleport(__result, __instance, target);
        }

        private static IEnumerator TrackTeleport(
            IEnumerator original,
            ShipTeleporter teleporter,
            PlayerControllerB target)
        {
            bool poweredAtStart = false;
            bool ownedBody = false;
            bool observedBeam = false;
            bool observedFrame = false;
            try
            {
                while (true)
                {
                    // Sampling starts only after the original has advanced once. The values from
                    // the last frame with shipTeleporterId 1 are the ones kept.
                    if (observedFrame && target != null && target.shipTeleporterId == 1)
                    {
                        observedBeam = true;
                        poweredAtStart = !target.isPlayerDead &&
                            FunTeleportOperatorTracker.IsInDanger(target);
                        DeadBodyInfo body = target.deadBody;
                        ownedBody = body != null &&
                            (body.grabBodyObject == null ||
                            !body.grabBodyObject.isHeldByEnemy);
                    }

                    if (!original.MoveNext())
                    {
                        break;
                    }

                    observedFrame = true;
                    yield return original.Current;
                }

                // The target's shipTeleporterId must be -1 by the end, and the beam must have been
                // seen at least once. Otherwise nothing is recorded.
                if (!observedBeam ||
                    target == null ||
                    teleporter == null ||
                    target.shipTeleporterId != -1)
                {
                    yield break;
                }

                // A dead body counts when it ends up parented to the ship.
                if (target.deadBody != null)
                {
                    // ownedBody was sampled during the beam, so a body held by an enemy at that
                    // point does not count even if it lands in the ship.
                    StartOfRound round = StartOfRound.Instance;
                    if (round != null &&
                        ownedBody &&
                        target.deadBody.transform.parent ==
                            round.elevatorTransform)
                    {
                        FunTeleportOperatorTracker.RecordBodyTeleport();
                    }
                    // The body case always ends here, so a dead player is never recorded as a
                    // living teleport.
                    yield break;
                }

                // A living player must be in the ship and close to the pad.
                if (!target.isPlayerDead &&
                    target.isPlayerControlled &&
                    target.isInHangarShipRoom &&
                    target.isInElevator &&
                    !target.isInsideFactory &&
                    (target.transform.position - teleporter.teleporterPosition.position).sqrMagnitude <= 4f)
                {
                    // A squared distance of at most 4 means within 2 m of the pad. poweredAtStart
                    // reflects the last sampled beam frame.
                    FunTeleportOperatorTracker.RecordLivingTeleport(poweredAtStart);
                }
            }
            finally
            {
                (original as IDisposable)?.Dispose();
            }
        }
    }
}
