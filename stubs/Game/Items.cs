// Stand-in for the game's items (Item, GrabbableObject and each item class the plug-in names).
// Each patched method does the plain effect its patches observe, and nothing more.
using System.Collections;
using System.Collections.Generic;
using GameNetcodeStuff;
using Unity.Netcode;
using UnityEngine;

public class Item
{
    /// <summary>The asset's name.</summary>
    public string name = "";
    public string itemName = "";
    public bool isScrap;
    public float weight = 1f;
    public bool requiresBattery;
}

public class Battery
{
    public bool empty;
}

public class GrabbableObject : NetworkBehaviour
{
    public Item itemProperties = new Item();
    public int scrapValue;
    public bool isHeld;
    public bool isHeldByEnemy;
    public bool isBeingUsed;
    public bool isInShipRoom;
    public bool isInElevator;
    public bool scrapPersistedThroughRounds;
    public PlayerControllerB playerHeldBy;
    public Battery insertedBattery = new Battery();

    /// <summary>Puts the item in the local player's hands and first free slot.</summary>
    public void GrabItemOnClient()
    {
        PlayerControllerB player = GameNetworkManager.Instance?.localPlayerController;
        if (player == null) return;
        int slot = System.Array.IndexOf(player.ItemSlots, null);
        if (slot < 0) return;
        player.ItemSlots[slot] = this;
        player.currentItemSlot = slot;
        player.currentlyHeldObjectServer = this;
        player.isHoldingObject = true;
        playerHeldBy = player;
        isHeld = true;
    }

    /// <summary>Starts or stops use when the battery allows; true when the item is used.</summary>
    public bool UseItemBatteries(bool isTurningOnItem, bool buttonDown = true)
    {
        if (itemProperties.requiresBattery && (insertedBattery == null || insertedBattery.empty)) return false;
        return true;
    }

    public virtual void ItemActivate(bool used, bool buttonDown = true)
    {
        isBeingUsed = used;
    }

    /// <summary>The item used as the game syncs it to other clients.</summary>
    public void ActivateItemRpc(bool onOff, bool buttonDown)
    {
        ItemActivate(onOff, buttonDown);
    }

    public virtual void DiscardItem()
    {
        isHeld = false;
        playerHeldBy = null;
    }

    public virtual void Update() { }
}

public class RagdollGrabbableObject : GrabbableObject { }

public class Shovel : GrabbableObject { }

public class KnifeItem : GrabbableObject { }

public class ShotgunItem : GrabbableObject
{
    public int shellsLoaded = 2;

    /// <summary>Hits every enemy within 15 units and kills every living player within 5 who is not the shooter.</summary>
    public void ShootGun(Vector3 shotgunPosition, Vector3 shotgunForward)
    {
        if (shellsLoaded <= 0) return;
        shellsLoaded--;
        foreach (PlayerControllerB player in StartOfRound.Instance?.allPlayerScripts ?? new PlayerControllerB[0])
        {
            if (player == null || player == playerHeldBy || player.isPlayerDead || !player.isPlayerControlled) continue;
            if (Vector3.Distance(player.transform.position, shotgunPosition) <= 5f)
                player.DamagePlayer(100, true, true, CauseOfDeath.Gunshots);
        }
        foreach (var (enemy, distance) in EnemyAI.LivingAround(shotgunPosition))
        {
            if (distance <= 15f) enemy.HitEnemyOnLocalClient(5, shotgunForward, isHeldByEnemy ? null : playerHeldBy, true, -1);
        }
    }
}

public class JetpackItem : GrabbableObject
{
    public bool streamlineJetpack;
    private bool jetpackActivated;
    private PlayerControllerB previousPlayerHeldBy;

    public override void ItemActivate(bool used, bool buttonDown = true)
    {
        base.ItemActivate(used, buttonDown);
        if (buttonDown) ActivateJetpack(); else DeactivateJetpack();
    }

    private void ActivateJetpack()
    {
        jetpackActivated = true;
        previousPlayerHeldBy = playerHeldBy;
        if (playerHeldBy != null) playerHeldBy.jetpackControls = true;
    }

    private void DeactivateJetpack()
    {
        if (previousPlayerHeldBy != null) previousPlayerHeldBy.jetpackControls = false;
        jetpackActivated = false;
    }

    /// <summary>A holder flying with the jetpack who hits something hard at speed dies of the fall.</summary>
    public override void Update()
    {
        if (jetpackActivated && playerHeldBy != null && playerHeldBy.jetpackControls && !playerHeldBy.isPlayerDead && playerHeldBy.crashedJetpack)
            playerHeldBy.KillPlayer(Vector3.zero, true, CauseOfDeath.Gravity);
    }
}

public class HauntedMaskItem : GrabbableObject
{
    public bool maskIsHaunted = true;
    private bool maskOn;
    private bool attaching;
    private bool finishedAttaching;
    private float maskOnSince;
    private float attachingSince;

    /// <summary>Holding the button puts the mask on; letting go takes it off unless it has begun to attach.</summary>
    public override void ItemActivate(bool used, bool buttonDown = true)
    {
        base.ItemActivate(used, buttonDown);
        if (attaching || finishedAttaching) return;
        maskOn = buttonDown;
        maskOnSince = Time.time;
    }

    /// <summary>A haunted mask worn for 5 s begins to attach, and 2 s later it has taken its wearer.</summary>
    public override void Update()
    {
        if (maskOn && maskIsHaunted && !attaching && !finishedAttaching && Time.time - maskOnSince >= 5f)
            AttachToPlayerOnLocalClient();
        if (attaching && !finishedAttaching && Time.time - attachingSince >= 2f)
        {
            finishedAttaching = true;
            playerHeldBy?.KillPlayer(Vector3.zero, false, CauseOfDeath.Suffocation);
        }
    }

    private void AttachToPlayerOnLocalClient()
    {
        attaching = true;
        attachingSince = Time.time;
    }

    private void CancelAttachToPlayerOnLocalClient()
    {
        attaching = false;
        maskOn = false;
    }
}

public class NoisemakerProp : GrabbableObject
{
    public AudioSource noiseAudio;
    public float noiseRange = 30f;

    /// <summary>Sounds: the living enemies within its range hear the noise where it is (in its holder's hands).</summary>
    public override void ItemActivate(bool used, bool buttonDown = true)
    {
        base.ItemActivate(used, buttonDown);
        if (!buttonDown) return;
        if (noiseAudio != null) noiseAudio.Play();
        Vector3 position = playerHeldBy != null ? playerHeldBy.transform.position : transform.position;
        foreach (var (enemy, distance) in EnemyAI.LivingAround(position))
        {
            if (distance <= noiseRange) enemy.DetectNoise(position, 1f);
        }
    }
}

public class BoomboxItem : GrabbableObject
{
    public bool isPlayingMusic;
    public AudioSource boomboxAudio;

    /// <summary>Its speaker, with a blank placeholder track that plays until the music is stopped.</summary>
    private void Awake()
    {
        boomboxAudio = gameObject.AddComponent<AudioSource>();
        boomboxAudio.clip = AudioClip.Create("Boombox track", 44100, 1, 44100, false);
        boomboxAudio.loop = true;
    }

    public override void ItemActivate(bool used, bool buttonDown = true)
    {
        base.ItemActivate(used, buttonDown);
        StartMusic(used);
    }

    /// <summary>Plays or stops its music.</summary>
    public void StartMusic(bool startMusic, bool pitchDown = false)
    {
        isPlayingMusic = startMusic;
        isBeingUsed = startMusic;
        if (boomboxAudio == null) return;
        if (startMusic) boomboxAudio.Play(); else boomboxAudio.Stop();
    }
}

public class FlashlightItem : GrabbableObject
{
    private int flashlightInterferenceLevel;

    public override void ItemActivate(bool used, bool buttonDown = true)
    {
        base.ItemActivate(used, buttonDown);
        SwitchFlashlight(used);
    }

    public void SwitchFlashlight(bool on)
    {
        isBeingUsed = on;
    }
}

public class StunGrenadeItem : GrabbableObject
{
    public bool hasExploded;
    public bool spawnDamagingShockwave;
    public bool explodeOnCollision;
    private PlayerControllerB playerThrownBy;

    /// <summary>Pulls the pin and throws it.</summary>
    public override void ItemActivate(bool used, bool buttonDown = true)
    {
        base.ItemActivate(used, buttonDown);
        playerThrownBy = playerHeldBy;
    }

    /// <summary>Stuns the enemies within 5 units and kills a player still holding it; an egg (damaging shockwave) also explodes.</summary>
    public void ExplodeStunGrenade(bool destroy = false)
    {
        if (hasExploded) return;
        hasExploded = true;
        if (isHeld && playerHeldBy != null && !playerHeldBy.isPlayerDead)
            playerHeldBy.KillPlayer(Vector3.zero, true, CauseOfDeath.Blast);
        foreach (var (enemy, distance) in EnemyAI.LivingAround(transform.position))
        {
            if (distance <= 5f) enemy.stunNormalizedTimer = 1f;
        }
        if (spawnDamagingShockwave) Landmine.SpawnExplosion(transform.position + Vector3.up * 0.2f, true, 0.5f, 3f, 40, 45f);
    }
}

public class ExtensionLadderItem : GrabbableObject
{
    private PlayerControllerB previousPlayerHeldBy;
    private bool ladderAnimationBegun;

    public override void ItemActivate(bool used, bool buttonDown = true)
    {
        base.ItemActivate(used, buttonDown);
        previousPlayerHeldBy = playerHeldBy;
        StartLadderAnimation();
    }

    private void StartLadderAnimation()
    {
        ladderAnimationBegun = true;
    }
}

public class SprayPaintItem : GrabbableObject
{
    public bool isWeedKillerSprayBottle;
    public float sprayCanTank = 1f;

    /// <summary>Sprays while the tank holds paint; true when paint came out.</summary>
    public bool TrySpraying()
    {
        if (sprayCanTank <= 0f) return false;
        sprayCanTank = Mathf.Max(0f, sprayCanTank - 0.05f);
        return true;
    }
}

public class WalkieTalkie : GrabbableObject
{
    public static List<WalkieTalkie> allWalkieTalkies = new List<WalkieTalkie>();

    private void Awake() => allWalkieTalkies.Add(this);

    private void OnDestroy() => allWalkieTalkies.Remove(this);

    private PlayerControllerB previousPlayerHeldBy;

    public override void ItemActivate(bool used, bool buttonDown = true)
    {
        base.ItemActivate(used, buttonDown);
        previousPlayerHeldBy = playerHeldBy;
        SetLocalClientSpeaking(buttonDown);
    }

    /// <summary>The holder starts or stops speaking into it.</summary>
    public void SetLocalClientSpeaking(bool speaking)
    {
        if (previousPlayerHeldBy != null) previousPlayerHeldBy.speakingToWalkieTalkie = speaking;
    }
}
