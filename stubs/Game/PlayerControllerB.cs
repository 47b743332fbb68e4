// Stand-in for the game's player (GameNetcodeStuff.PlayerControllerB): health, death, slots, the
// ship and facility flags, teleports and emotes, with the plain effects that the plug-in's patches
// observe.
using System.Collections;
using Unity.Netcode;
using UnityEngine;

namespace GameNetcodeStuff
{
    public class PlayerControllerB : NetworkBehaviour
    {
        public ulong playerClientId;
        public ulong actualClientId;
        public string playerUsername = "Player";
        public bool isPlayerControlled = true;
        public bool isPlayerDead;
        public int health = 100;
        public CauseOfDeath causeOfDeath;
        public bool disableLookInput;
        public bool inTerminalMenu;
        public bool isTypingChat;
        public bool isInElevator = true;
        public bool isInHangarShipRoom = true;
        public bool isInsideFactory;
        public bool isSinking;
        public bool jetpackControls;
        public bool crashedJetpack;
        public bool performingEmote;
        public bool speakingToWalkieTalkie;
        public bool holdingWalkieTalkie;
        public EnemyAI inAnimationWithEnemy;
        public bool isHoldingObject;
        public int shipTeleporterId;
        public int currentItemSlot;
        public GrabbableObject[] ItemSlots = new GrabbableObject[4];
        public GrabbableObject ItemOnlySlot;
        public GrabbableObject currentlyHeldObjectServer;
        public Camera gameplayCamera;
        public Animator playerBodyAnimator;
        public DeadBodyInfo deadBody;
        private float timeSinceStartingEmote;

        /// <summary>
        /// Dies with the given cause; a dead player cannot die again. The client that owns the
        /// player dies here and drops its items; every other client hears of it only through
        /// KillPlayerClientRpc.
        /// </summary>
        public void KillPlayer(Vector3 bodyVelocity, bool spawnBody = true, CauseOfDeath causeOfDeath = CauseOfDeath.Unknown, int deathAnimation = 0, Vector3 positionOffset = default)
        {
            if (isPlayerDead || !isPlayerControlled) return;
            if (IsOwner)
            {
                Die(causeOfDeath, spawnBody);
                DropAllHeldItemsAndSync();
            }
            int index = System.Array.IndexOf(StartOfRound.Instance?.allPlayerScripts ?? new PlayerControllerB[0], this);
            KillPlayerClientRpc(index, spawnBody, bodyVelocity, (int)causeOfDeath, deathAnimation, positionOffset);
        }

        /// <summary>The death as every client hears of it: that player's copy here dies too.</summary>
        public void KillPlayerClientRpc(int playerId, bool spawnBody, Vector3 bodyVelocity, int causeOfDeath, int deathAnimation, Vector3 positionOffset)
        {
            PlayerControllerB[] players = StartOfRound.Instance?.allPlayerScripts;
            if (players == null || playerId < 0 || playerId >= players.Length || players[playerId] == null) return;
            if (!players[playerId].isPlayerDead) players[playerId].Die((CauseOfDeath)causeOfDeath, spawnBody);
        }

        /// <summary>Marks the player dead, one fewer living, and leaves a body where they stood when asked.</summary>
        private void Die(CauseOfDeath cause, bool spawnBody)
        {
            isPlayerDead = true;
            isPlayerControlled = false;
            health = 0;
            causeOfDeath = cause;
            if (StartOfRound.Instance != null) StartOfRound.Instance.livingPlayers--;
            if (!spawnBody) return;
            var body = new GameObject(playerUsername + " (body)");
            body.transform.position = transform.position;
            deadBody = body.AddComponent<DeadBodyInfo>();
            deadBody.grabBodyObject = body.AddComponent<RagdollGrabbableObject>();
        }

        /// <summary>Loses health, and dies at 0.</summary>
        public void DamagePlayer(int damageNumber, bool hasDamageSFX = true, bool callRPC = true, CauseOfDeath causeOfDeath = CauseOfDeath.Unknown, int deathAnimation = 0, bool fallDamage = false, Vector3 force = default)
        {
            if (isPlayerDead || !isPlayerControlled) return;
            if (health - damageNumber <= 0)
            {
                KillPlayer(force, true, causeOfDeath, deathAnimation);
                return;
            }
            health -= damageNumber;
        }

        /// <summary>Another client tells of damage this player took there.</summary>
        public void DamageOnOtherClients(int damageNumber, int newHealthAmount)
        {
            health = newHealthAmount;
        }

        /// <summary>Another player's weapon hits this player.</summary>
        public void DamagePlayerFromOtherClientClientRpc(int damageAmount, Vector3 hitDirection, int playerWhoHit, int newHealthAmount)
        {
            if (this == GameNetworkManager.Instance?.localPlayerController)
                DamagePlayer(damageAmount, true, false, CauseOfDeath.Bludgeoning);
            else
                health = newHealthAmount;
        }

        /// <summary>Lands from a fall: a hard landing kills.</summary>
        public void PlayerHitGroundEffects()
        {
            if (fallValue < -38f) KillPlayer(Vector3.zero, true, CauseOfDeath.Gravity);
            else if (fallValue < -30f) DamagePlayer(40, true, true, CauseOfDeath.Gravity, 0, true);
            fallValue = 0f;
        }

        public float fallValue;

        public void SetItemInElevator(bool droppedInShipRoom, bool droppedInElevator, GrabbableObject gObject)
        {
            if (gObject == null) return;
            gObject.isInElevator = droppedInElevator;
            gObject.isInShipRoom = droppedInShipRoom;
        }

        /// <summary>The player's position as sent over the network, with the ship flags.</summary>
        public void UpdatePlayerPositionRpc(Vector3 newPos, bool inElevator, bool isInShip, bool exhausted, bool isPlayerGrounded)
        {
            transform.position = newPos;
            isInElevator = inElevator;
            isInHangarShipRoom = isInShip;
        }

        public void TeleportPlayer(Vector3 pos, bool withRotation = false, float rot = 0f, bool allowInteractTrigger = false, bool enableController = true)
        {
            transform.position = pos;
        }

        public void DropAllHeldItemsAndSync()
        {
            for (int i = 0; i < ItemSlots.Length; i++)
            {
                if (ItemSlots[i] == null) continue;
                ItemSlots[i].DiscardItem();
                ItemSlots[i] = null;
            }
            currentlyHeldObjectServer = null;
            isHoldingObject = false;
        }

        /// <summary>Drops the held item from its slot.</summary>
        public void DiscardHeldObject()
        {
            GrabbableObject held = currentlyHeldObjectServer;
            if (held == null) return;
            int slot = System.Array.IndexOf(ItemSlots, held);
            if (slot >= 0) ItemSlots[slot] = null;
            held.DiscardItem();
            currentlyHeldObjectServer = null;
            isHoldingObject = false;
        }

        /// <summary>Waits for the end of the frame, then drops the held item.</summary>
        public IEnumerator waitToEndOfFrameToDiscard()
        {
            yield return new WaitForEndOfFrame();
            DiscardHeldObject();
        }

        /// <summary>Starts an emote: its animation number is set and its timer restarts.</summary>
        public void PerformEmote(UnityEngine.InputSystem.InputAction.CallbackContext context, int emoteID)
        {
            performingEmote = true;
            timeSinceStartingEmote = 0f;
            playerBodyAnimator?.SetInteger("emoteNumber", emoteID);
        }

        private void Update()
        {
            timeSinceStartingEmote += Time.deltaTime;
        }
    }
}
