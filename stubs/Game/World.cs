// Stand-in for the game's world classes: levels, the round (StartOfRound, RoundManager, TimeOfDay),
// the terminal, the company desk, teleporters, entrances, hazards and ship parts. Each patched
// method does the plain effect its patches observe, and nothing more.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GameNetcodeStuff;
using Unity.Netcode;
using UnityEngine;

public enum LevelWeatherType { None = -1, DustClouds, Rainy, Stormy, Foggy, Flooded, Eclipsed }

public enum CauseOfDeath
{
    Unknown, Bludgeoning, Gravity, Blast, Strangulation, Suffocation, Mauling, Gunshots, Crushing, Drowning,
    Abandoned, Electrocution, Kicking, Burning, Stabbing, Fan, Inertia, Snipped
}

public class SelectableLevel
{
    public string PlanetName = "";
    public int levelID;
    public bool planetHasTime = true;
    public bool spawnEnemiesAndScrap = true;
    public LevelWeatherType currentWeather = LevelWeatherType.None;
}

public class GameNetworkManager : MonoBehaviour
{
    public static GameNetworkManager Instance { get; private set; }
    public PlayerControllerB localPlayerController;
    public string currentSaveFileName = "LCSaveFile1";

    private void Awake() => Instance = this;

    private void OnDestroy()
    {
        if (Instance == this) Instance = null;
    }
}

public class RoundManager : NetworkBehaviour
{
    public static RoundManager Instance { get; private set; }
    public List<EnemyAI> SpawnedEnemies = new List<EnemyAI>();

    private void Awake() => Instance = this;
}

public class ManualCameraRenderer : MonoBehaviour
{
    public PlayerControllerB targetedPlayer;
}

public class InteractTrigger : MonoBehaviour
{
    public bool interactable = true;
}

/// <summary>Holds the day: the level, the ship's phase, the players.</summary>
public class StartOfRound : NetworkBehaviour
{
    public static StartOfRound Instance { get; private set; }
    public PlayerControllerB[] allPlayerScripts = new PlayerControllerB[0];
    public SelectableLevel currentLevel = new SelectableLevel();
    public SelectableLevel[] levels = new SelectableLevel[0];
    public bool inShipPhase = true;
    public bool shipHasLanded;
    public bool shipIsLeaving;
    public bool shipLeftAutomatically;
    public bool isChallengeFile;
    public int livingPlayers;
    public int connectedPlayersAmount;
    public float timeSinceRoundStarted;
    public float timeWhenShipStartedLeaving;
    public float companyBuyingRate = 1f;
    public int collidersAndRoomMask = ~0;
    public Collider shipBounds;
    public Transform elevatorTransform;
    public ManualCameraRenderer mapScreen;
    private NetworkManager session;

    /// <summary>The round follows the session: connectedPlayersAmount counts the clients besides the host.</summary>
    private void Awake()
    {
        Instance = this;
        session = NetworkManager.Singleton;
        if (session == null) return;
        session.OnClientConnectedCallback += CountConnectedPlayers;
        session.OnClientDisconnectCallback += CountConnectedPlayers;
        CountConnectedPlayers(session.LocalClientId);
    }

    private void CountConnectedPlayers(ulong clientId) => connectedPlayersAmount = Mathf.Max(0, session.ConnectedClientsIds.Count - 1);

    public void Start() { }

    public void Update()
    {
        if (!inShipPhase) timeSinceRoundStarted += Time.deltaTime;
    }

    /// <summary>Routes to the level: the terminal's credits become the new amount.</summary>
    public void ChangeLevelClientRpc(int levelID, int newGroupCreditsAmount)
    {
        currentLevel = levels.FirstOrDefault(l => l.levelID == levelID) ?? currentLevel;
        Terminal.SetGroupCredits(newGroupCreditsAmount);
    }

    /// <summary>A ship unlockable is bought: the terminal's credits become the new amount.</summary>
    public void BuyShipUnlockableClientRpc(int newGroupCreditsAmount, int unlockableID = -1) => Terminal.SetGroupCredits(newGroupCreditsAmount);

    /// <summary>Lands the ship and opens the doors: the day starts.</summary>
    public IEnumerator openingDoorsSequence()
    {
        inShipPhase = false;
        shipIsLeaving = false;
        shipHasLanded = true;
        timeSinceRoundStarted = 0f;
        livingPlayers = allPlayerScripts.Count(p => p != null && p.isPlayerControlled && !p.isPlayerDead);
        yield return null;
        OnShipLandedMiscEvents();
    }

    public void OnShipLandedMiscEvents() { }

    public void ShipLeave()
    {
        shipIsLeaving = true;
        timeWhenShipStartedLeaving = Time.realtimeSinceStartup;
    }

    /// <summary>The ship is back in orbit: the day is over.</summary>
    public IEnumerator EndOfGame(int bodiesInsured = 0, int connectedPlayersOnServer = 0, int scrapCollected = 0)
    {
        inShipPhase = true;
        shipHasLanded = false;
        yield return null;
    }

    public void SetShipReadyToLand()
    {
        shipIsLeaving = false;
        inShipPhase = true;
    }

    /// <summary>The crew is fired: a new run starts from the first quota.</summary>
    public void ResetShip()
    {
        if (TimeOfDay.Instance != null)
        {
            TimeOfDay.Instance.timesFulfilledQuota = 0;
            TimeOfDay.Instance.quotaFulfilled = 0;
            TimeOfDay.Instance.profitQuota = 130;
        }
    }

    public void OnDestroy()
    {
        if (Instance == this) Instance = null;
        if (session == null) return;
        session.OnClientConnectedCallback -= CountConnectedPlayers;
        session.OnClientDisconnectCallback -= CountConnectedPlayers;
    }
}

public class TimeOfDay : NetworkBehaviour
{
    public static TimeOfDay Instance { get; private set; }
    public LevelWeatherType currentLevelWeather = LevelWeatherType.None;
    public float normalizedTimeOfDay;
    public float shipLeaveAutomaticallyTime = 0.996f;
    public int profitQuota = 130;
    public int quotaFulfilled;
    public int timesFulfilledQuota;

    private void Awake() => Instance = this;

    /// <summary>On the server: the quota is met, the next one is higher.</summary>
    public void SetNewProfitQuota()
    {
        if (!IsServer) return;
        timesFulfilledQuota++;
        int overtime = Mathf.Max(0, quotaFulfilled - profitQuota);
        profitQuota += 100 + 100 * timesFulfilledQuota / 2;
        quotaFulfilled = 0;
        SyncNewProfitQuotaClientRpc(profitQuota, overtime, timesFulfilledQuota);
    }

    /// <summary>On a client: the server's new quota arrives.</summary>
    public void SyncNewProfitQuotaClientRpc(int newProfitQuota, int overtimeBonus, int fulfilledQuotaAmount)
    {
        if (IsServer) return;
        profitQuota = newProfitQuota;
        timesFulfilledQuota = fulfilledQuotaAmount;
        quotaFulfilled = 0;
    }
}

public class TerminalNode
{
    public int buyItemIndex = -1;
    public bool isConfirmationNode;
    public int itemCost;
}

public class Terminal : NetworkBehaviour
{
    public int groupCredits = 60;
    public int numberOfItemsInDropship;
    public Item[] buyableItemsList = new Item[0];
    /// <summary>How many of the item the player orders.</summary>
    public int orderAmount = 1;

    /// <summary>Buys orderAmount of the node's item when the credits cover them all: credits go down, the dropship gets them.</summary>
    public void LoadNewNodeIfAffordable(TerminalNode node)
    {
        if (node == null || node.isConfirmationNode || node.buyItemIndex < 0) return;
        int cost = node.itemCost * orderAmount;
        if (cost > groupCredits) return;
        groupCredits -= cost;
        numberOfItemsInDropship += orderAmount;
    }

    /// <summary>The group's credits, as a round's or the desk's RPC carries them, set on the scene's terminal.</summary>
    internal static void SetGroupCredits(int credits)
    {
        Terminal terminal = FindFirstObjectByType<Terminal>();
        if (terminal != null) terminal.groupCredits = credits;
    }

    public void SyncGroupCreditsClientRpc(int newGroupCredits, int numItemsInShip)
    {
        groupCredits = newGroupCredits;
        numberOfItemsInDropship = numItemsInShip;
    }

    public void SyncTerminalValuesClientRpc(int newGroupCredits = 0, int numItemsInDropship = 0, bool climbingUpOrDown = false, int[] itemsInShip = null)
    {
        groupCredits = newGroupCredits;
        numberOfItemsInDropship = numItemsInDropship;
    }

    public void BuyVehicleClientRpc(int vehicleID, int newGroupCredits, bool useWarranty)
    {
        groupCredits = newGroupCredits;
    }
}

public class DepositItemsDesk : NetworkBehaviour
{
    public GameObject deskObjectsContainer;
    public bool attacking;
    public int currentBehaviourStateIndex;

    /// <summary>The player's held item goes from their hands onto the desk.</summary>
    public void PlaceItemOnCounter(PlayerControllerB playerWhoTriggered)
    {
        GrabbableObject item = playerWhoTriggered?.currentlyHeldObjectServer;
        if (item == null || deskObjectsContainer == null) return;
        playerWhoTriggered.DiscardHeldObject();
        item.transform.SetParent(deskObjectsContainer.transform, false);
    }

    /// <summary>What lies on the desk is sold: it leaves the desk and the credits are paid.</summary>
    public void SellAndDisplayItemProfits(int profit, int newGroupCredits)
    {
        Terminal.SetGroupCredits(newGroupCredits);
        if (TimeOfDay.Instance != null) TimeOfDay.Instance.quotaFulfilled += profit;
        foreach (GrabbableObject item in deskObjectsContainer.GetComponentsInChildren<GrabbableObject>())
            Object.Destroy(item.gameObject);
    }

    public void Attack()
    {
        attacking = true;
    }

    public IEnumerator AnimationGrabPlayer(int enemyID, int playerID)
    {
        yield return null;
        PlayerControllerB[] players = StartOfRound.Instance?.allPlayerScripts;
        if (players != null && playerID >= 0 && playerID < players.Length)
            players[playerID]?.KillPlayer(Vector3.zero, false, CauseOfDeath.Unknown);
    }

    public void FinishKillAnimation()
    {
        attacking = false;
    }
}

public class AnimatedObjectTrigger : MonoBehaviour
{
    public string animationString = "";
    public bool isBool;
    public bool triggerByChance;
    public bool boolValue;

    public void TriggerAnimation(PlayerControllerB playerWhoTriggered)
    {
        if (isBool) boolValue = !boolValue;
    }
}

public class ShipTeleporter : NetworkBehaviour
{
    public bool isInverseTeleporter;
    public InteractTrigger buttonTrigger;
    public Transform teleporterPosition;
    public Vector3 inverseTeleportPosition = new Vector3(0f, -100f, 0f);

    /// <summary>The button pressed on this client: a normal teleporter beams up the player the map screen shows.</summary>
    public void PressTeleportButtonOnLocalClient()
    {
        if (buttonTrigger != null && !buttonTrigger.interactable) return;
        if (isInverseTeleporter)
        {
            PlayerControllerB player = GameNetworkManager.Instance?.localPlayerController;
            int index = System.Array.IndexOf(StartOfRound.Instance.allPlayerScripts, player);
            if (player != null && player.isInHangarShipRoom) TeleportPlayerOutWithInverseTeleporter(index, inverseTeleportPosition);
            return;
        }
        StartCoroutine(beamUpPlayer());
    }

    /// <summary>
    /// Marks the player the map screen shows (shipTeleporterId 1) for the 3 s of the beam, where
    /// they stand; then brings them onto the pad in the ship, or a dead player's body into the ship.
    /// </summary>
    public IEnumerator beamUpPlayer()
    {
        PlayerControllerB target = StartOfRound.Instance?.mapScreen?.targetedPlayer;
        if (target == null) yield break;
        target.shipTeleporterId = 1;
        yield return new WaitForSeconds(3f);
        Vector3 destination = teleporterPosition != null ? teleporterPosition.position : Vector3.zero;
        if (target.isPlayerDead)
        {
            if (target.deadBody != null)
            {
                target.deadBody.transform.SetParent(StartOfRound.Instance?.elevatorTransform);
                target.deadBody.transform.position = destination;
            }
        }
        else
        {
            target.DropAllHeldItemsAndSync();
            target.isInElevator = true;
            target.isInHangarShipRoom = true;
            target.isInsideFactory = false;
            target.TeleportPlayer(destination);
        }
        target.shipTeleporterId = -1;
    }

    /// <summary>Sends the player into the facility.</summary>
    public void TeleportPlayerOutWithInverseTeleporter(int playerObj, Vector3 teleportPos)
    {
        PlayerControllerB player = StartOfRound.Instance.allPlayerScripts[playerObj];
        if (player == null || player.isPlayerDead) return;
        player.shipTeleporterId = -1;
        player.DropAllHeldItemsAndSync();
        player.isInElevator = false;
        player.isInHangarShipRoom = false;
        player.isInsideFactory = true;
        player.TeleportPlayer(teleportPos);
    }
}

public class EntranceTeleport : NetworkBehaviour
{
    public bool isEntranceToBuilding;
    public int entranceId;
    public Transform entrancePoint;

    /// <summary>Moves the local player through: inside when this leads into the building, outside otherwise.</summary>
    public void TeleportPlayer()
    {
        PlayerControllerB player = GameNetworkManager.Instance?.localPlayerController;
        if (player == null) return;
        player.TeleportPlayer(entrancePoint != null ? entrancePoint.position : transform.position);
        player.isInsideFactory = isEntranceToBuilding;
    }
}

public interface IHittable
{
    bool Hit(int force, Vector3 hitDirection, PlayerControllerB playerWhoHit = null, bool playHitSFX = false, int hitID = -1);
}

public class Landmine : NetworkBehaviour, IHittable
{
    public bool hasExploded;
    private bool mineActivated = true;
    private bool localPlayerOnMine;

    bool IHittable.Hit(int force, Vector3 hitDirection, PlayerControllerB playerWhoHit, bool playHitSFX, int hitID)
    {
        Detonate();
        return true;
    }

    /// <summary>A player stepping on it arms it.</summary>
    private void OnTriggerEnter(Collider other)
    {
        PlayerControllerB player = other?.GetComponent<PlayerControllerB>();
        if (player != null && player == GameNetworkManager.Instance?.localPlayerController) localPlayerOnMine = true;
    }

    /// <summary>A player stepping off an active mine sets it off.</summary>
    private void OnTriggerExit(Collider other)
    {
        PlayerControllerB player = other?.GetComponent<PlayerControllerB>();
        if (!mineActivated || player == null || !localPlayerOnMine) return;
        localPlayerOnMine = false;
        Detonate();
    }

    private void Detonate()
    {
        if (hasExploded) return;
        hasExploded = true;
        SpawnExplosion(transform.position + Vector3.up, true, 5.7f, 6f);
    }

    /// <summary>Kills the players within the kill range, damages those within the damage range, and hits the enemies in range (with no attacker).</summary>
    public static void SpawnExplosion(Vector3 explosionPosition, bool spawnExplosionEffect = false, float killRange = 1f, float damageRange = 1f, int nonLethalDamage = 50, float physicsForce = 0f, GameObject overridePrefab = null, bool goThroughCar = false)
    {
        foreach (PlayerControllerB player in StartOfRound.Instance?.allPlayerScripts ?? new PlayerControllerB[0])
        {
            if (player == null || player.isPlayerDead || !player.isPlayerControlled) continue;
            float distance = Vector3.Distance(player.transform.position, explosionPosition);
            if (distance < killRange) player.KillPlayer(Vector3.zero, true, CauseOfDeath.Blast);
            else if (distance < damageRange) player.DamagePlayer(nonLethalDamage, true, true, CauseOfDeath.Blast);
        }
        foreach (var (enemy, distance) in EnemyAI.LivingAround(explosionPosition))
        {
            if (distance < damageRange) enemy.HitEnemyOnLocalClient(distance < killRange ? 6 : 3, Vector3.zero, null, false, -1);
        }
    }

    private void OnDestroy() { }
}

/// <summary>Fires at the player in its line while it is firing.</summary>
public class Turret : NetworkBehaviour
{
    public bool turretActive = true;
    public bool firing;
    public PlayerControllerB targetPlayerWithRotation;

    private void Update()
    {
        if (turretActive && firing && targetPlayerWithRotation != null && !targetPlayerWithRotation.isPlayerDead)
            targetPlayerWithRotation.DamagePlayer(50, true, true, CauseOfDeath.Gunshots);
    }
}

/// <summary>The slamming roof: kills the player under it while it slams.</summary>
public class SpikeRoofTrap : NetworkBehaviour
{
    public bool trapActive = true;
    public bool slammingDown = true;

    private void OnTriggerStay(Collider other)
    {
        if (!trapActive || !slammingDown) return;
        PlayerControllerB player = other?.GetComponent<PlayerControllerB>();
        if (player != null && player == GameNetworkManager.Instance?.localPlayerController && !player.isPlayerDead)
            player.KillPlayer(Vector3.zero, true, CauseOfDeath.Crushing);
    }
}

/// <summary>A trigger that kills the local player who enters it, with its cause of death.</summary>
public class KillLocalPlayer : MonoBehaviour
{
    public CauseOfDeath causeOfDeath = CauseOfDeath.Gravity;
    public bool dontSpawnBody;

    public void KillPlayer(PlayerControllerB playerWhoTriggered)
    {
        if (playerWhoTriggered == null || playerWhoTriggered != GameNetworkManager.Instance?.localPlayerController) return;
        playerWhoTriggered.KillPlayer(Vector3.zero, !dontSpawnBody, causeOfDeath);
    }
}

public class ItemDropship : NetworkBehaviour { }

/// <summary>The company cruiser: its destruction or a crash hurts the local player inside.</summary>
public class VehicleController : NetworkBehaviour
{
    public bool localPlayerInControl;
    public bool localPlayerInPassengerSeat;

    public void DestroyCar()
    {
        PlayerControllerB player = GameNetworkManager.Instance?.localPlayerController;
        if (player != null && (localPlayerInControl || localPlayerInPassengerSeat)) player.KillPlayer(Vector3.zero, true, CauseOfDeath.Blast);
    }

    public void DamagePlayerInVehicle(Vector3 vel, float magnitude)
    {
        PlayerControllerB player = GameNetworkManager.Instance?.localPlayerController;
        if (player != null && (localPlayerInControl || localPlayerInPassengerSeat)) player.DamagePlayer((int)magnitude, true, true, CauseOfDeath.Inertia);
    }
}

public class ShipAlarmCord : NetworkBehaviour
{
    private bool hornBlaring;
    private bool localClientHoldingCord;

    /// <summary>The local player pulls the cord: the horn starts blaring.</summary>
    public void HoldCordDown()
    {
        localClientHoldingCord = true;
        hornBlaring = true;
    }

    /// <summary>The local player lets go of the cord: the horn stops.</summary>
    public void StopHorn()
    {
        localClientHoldingCord = false;
        hornBlaring = false;
    }
}

public class DeadBodyInfo : MonoBehaviour
{
    public GrabbableObject grabBodyObject;
}
