// Stand-in for the game's enemy classes (EnemyAI and each enemy the plug-in names). Each does the
// plain effect that the plug-in's patches around it observe: a hit lowers enemyHP and kills at 0,
// an attack on a player kills or damages that player.
using System.Collections;
using System.Collections.Generic;
using GameNetcodeStuff;
using Unity.Netcode;
using UnityEngine;

public class EnemyType
{
    public string enemyName = "";
}

public class EnemyAI : NetworkBehaviour
{
    public EnemyType enemyType = new EnemyType();
    public int enemyHP = 3;
    public float stunNormalizedTimer;
    public int currentBehaviourStateIndex;
    public bool isEnemyDead;
    public PlayerControllerB inSpecialAnimationWithPlayer;
    public PlayerControllerB targetPlayer;

    /// <summary>A stun wears off over this many seconds.</summary>
    private const float StunSeconds = 3f;

    /// <summary>A stun counts down to 0 as frames pass.</summary>
    public virtual void Update()
    {
        if (stunNormalizedTimer > 0f) stunNormalizedTimer = Mathf.Max(0f, stunNormalizedTimer - Time.deltaTime / StunSeconds);
    }

    /// <summary>A noise heard within its range; most enemies ignore it.</summary>
    public virtual void DetectNoise(Vector3 noisePosition, float noiseLoudness) { }

    public virtual void HitEnemy(int force = 1, PlayerControllerB playerWhoHit = null, bool playHitSFX = false, int hitID = -1)
    {
        if (isEnemyDead) return;
        enemyHP -= force;
        if (enemyHP <= 0 && IsOwner) KillEnemyOnOwnerClient();
    }

    public void HitEnemyOnLocalClient(int force = 1, Vector3 hitDirection = default, PlayerControllerB playerWhoHit = null, bool playHitSFX = false, int hitID = -1)
        => HitEnemy(force, playerWhoHit, playHitSFX, hitID);

    public void KillEnemyOnOwnerClient(bool overrideDestroy = false)
    {
        if (isEnemyDead) return;
        KillEnemy(overrideDestroy);
    }

    public virtual void KillEnemy(bool destroy = false)
    {
        isEnemyDead = true;
    }

    public virtual void OnCollideWithPlayer(Collider other) { }

    /// <summary>The player this collider belongs to, when it is a living one.</summary>
    protected PlayerControllerB MeetPlayer(Collider other)
    {
        PlayerControllerB player = other != null ? other.GetComponent<PlayerControllerB>() : null;
        return player != null && !player.isPlayerDead && !isEnemyDead ? player : null;
    }

    protected void KillTouched(Collider other, CauseOfDeath cause)
    {
        PlayerControllerB player = MeetPlayer(other);
        if (player != null) player.KillPlayer(Vector3.zero, true, cause);
    }

    /// <summary>The living enemies of the scene, each with its distance to the point.</summary>
    public static IEnumerable<(EnemyAI Enemy, float Distance)> LivingAround(Vector3 position)
    {
        foreach (EnemyAI enemy in FindObjectsByType<EnemyAI>(FindObjectsSortMode.None))
        {
            if (!enemy.isEnemyDead) yield return (enemy, Vector3.Distance(enemy.transform.position, position));
        }
    }

    protected static PlayerControllerB PlayerById(int playerId)
    {
        PlayerControllerB[] players = StartOfRound.Instance?.allPlayerScripts;
        return players != null && playerId >= 0 && playerId < players.Length ? players[playerId] : null;
    }
}

public class CrawlerAI : EnemyAI
{
    public override void OnCollideWithPlayer(Collider other) => KillTouched(other, CauseOfDeath.Bludgeoning);
    public override void HitEnemy(int force = 1, PlayerControllerB playerWhoHit = null, bool playHitSFX = false, int hitID = -1) => base.HitEnemy(force, playerWhoHit, playHitSFX, hitID);
}

public class BaboonBirdAI : EnemyAI
{
    public override void OnCollideWithPlayer(Collider other) => KillTouched(other, CauseOfDeath.Mauling);
    public override void HitEnemy(int force = 1, PlayerControllerB playerWhoHit = null, bool playHitSFX = false, int hitID = -1) => base.HitEnemy(force, playerWhoHit, playHitSFX, hitID);
}

public class SandSpiderAI : EnemyAI
{
    public override void OnCollideWithPlayer(Collider other) => KillTouched(other, CauseOfDeath.Mauling);
    public override void HitEnemy(int force = 1, PlayerControllerB playerWhoHit = null, bool playHitSFX = false, int hitID = -1) => base.HitEnemy(force, playerWhoHit, playHitSFX, hitID);
}

public class HoarderBugAI : EnemyAI
{
    /// <summary>Bites for 30 damage.</summary>
    public override void OnCollideWithPlayer(Collider other)
    {
        PlayerControllerB player = MeetPlayer(other);
        if (player != null) player.DamagePlayer(30, true, true, CauseOfDeath.Mauling);
    }

    public override void HitEnemy(int force = 1, PlayerControllerB playerWhoHit = null, bool playHitSFX = false, int hitID = -1) => base.HitEnemy(force, playerWhoHit, playHitSFX, hitID);
}

public class SpringManAI : EnemyAI
{
    public override void OnCollideWithPlayer(Collider other) => KillTouched(other, CauseOfDeath.Mauling);
}

public class BlobAI : EnemyAI
{
    public override void OnCollideWithPlayer(Collider other) => KillTouched(other, CauseOfDeath.Unknown);
    public override void HitEnemy(int force = 1, PlayerControllerB playerWhoHit = null, bool playHitSFX = false, int hitID = -1) { }
}

public class PufferAI : EnemyAI
{
    public override void OnCollideWithPlayer(Collider other) => KillTouched(other, CauseOfDeath.Mauling);
    public override void HitEnemy(int force = 1, PlayerControllerB playerWhoHit = null, bool playHitSFX = false, int hitID = -1) => base.HitEnemy(force, playerWhoHit, playHitSFX, hitID);
}

public class ButlerEnemyAI : EnemyAI
{
    public override void OnCollideWithPlayer(Collider other) => KillTouched(other, CauseOfDeath.Stabbing);
    public override void HitEnemy(int force = 1, PlayerControllerB playerWhoHit = null, bool playHitSFX = false, int hitID = -1) => base.HitEnemy(force, playerWhoHit, playHitSFX, hitID);
}

public class ClaySurgeonAI : EnemyAI
{
    public override void OnCollideWithPlayer(Collider other) => KillTouched(other, CauseOfDeath.Snipped);
    public override void HitEnemy(int force = 1, PlayerControllerB playerWhoHit = null, bool playHitSFX = false, int hitID = -1) => base.HitEnemy(force, playerWhoHit, playHitSFX, hitID);
}

public class ButlerBeesEnemyAI : EnemyAI
{
    public override void OnCollideWithPlayer(Collider other) => KillTouched(other, CauseOfDeath.Stabbing);
}

public class BushWolfEnemy : EnemyAI
{
    public override void OnCollideWithPlayer(Collider other) => KillTouched(other, CauseOfDeath.Mauling);
    public override void HitEnemy(int force = 1, PlayerControllerB playerWhoHit = null, bool playHitSFX = false, int hitID = -1) => base.HitEnemy(force, playerWhoHit, playHitSFX, hitID);
}

public class PumaAI : EnemyAI
{
    public override void OnCollideWithPlayer(Collider other) => KillTouched(other, CauseOfDeath.Mauling);
    public override void HitEnemy(int force = 1, PlayerControllerB playerWhoHit = null, bool playHitSFX = false, int hitID = -1) => base.HitEnemy(force, playerWhoHit, playHitSFX, hitID);
}

public class CadaverBloomAI : EnemyAI
{
    public override void OnCollideWithPlayer(Collider other) => KillTouched(other, CauseOfDeath.Suffocation);
    public override void HitEnemy(int force = 1, PlayerControllerB playerWhoHit = null, bool playHitSFX = false, int hitID = -1) => base.HitEnemy(force, playerWhoHit, playHitSFX, hitID);
}

public class CentipedeAI : EnemyAI
{
    public PlayerControllerB clingingToPlayer;
    private bool inDroppingOffPlayerAnim;

    /// <summary>Clings to the player it falls on: its clinging state is 3.</summary>
    public override void OnCollideWithPlayer(Collider other)
    {
        PlayerControllerB player = MeetPlayer(other);
        if (player == null || clingingToPlayer != null) return;
        clingingToPlayer = player;
        currentBehaviourStateIndex = 3;
    }

    private float nextBite;

    /// <summary>While clinging, bites for 10 every 2 s; a player who dies is let go.</summary>
    public void DamagePlayerOnIntervals()
    {
        if (clingingToPlayer == null || clingingToPlayer.isPlayerDead || Time.time < nextBite) return;
        nextBite = Time.time + 2f;
        clingingToPlayer.DamagePlayer(10, true, true, CauseOfDeath.Suffocation);
        if (clingingToPlayer.isPlayerDead) StopClingingToPlayer(true);
    }

    public override void Update()
    {
        base.Update();
        DamagePlayerOnIntervals();
    }

    /// <summary>Lets go of the player and leaves its clinging state.</summary>
    public void StopClingingToPlayer(bool playerDead)
    {
        clingingToPlayer = null;
        currentBehaviourStateIndex = 0;
    }

    public override void HitEnemy(int force = 1, PlayerControllerB playerWhoHit = null, bool playHitSFX = false, int hitID = -1)
    {
        base.HitEnemy(force, playerWhoHit, playHitSFX, hitID);
        if (clingingToPlayer != null) StopClingingToPlayer(false);
    }

    private void OnDestroy() { }
}

public class RedLocustBees : EnemyAI
{
    public void BeeKillPlayerOnLocalClient(int playerId)
    {
        PlayerControllerB player = GameNetworkManager.Instance?.localPlayerController;
        if (player != null) player.KillPlayer(Vector3.zero, true, CauseOfDeath.Electrocution);
    }
}

public class GiantKiwiAI : EnemyAI
{
    /// <summary>The peck lands on the player the bird is attacking.</summary>
    public void AnimationEventB()
    {
        if (targetPlayer != null && !targetPlayer.isPlayerDead) targetPlayer.KillPlayer(Vector3.zero, true, CauseOfDeath.Stabbing);
    }

    public override void HitEnemy(int force = 1, PlayerControllerB playerWhoHit = null, bool playHitSFX = false, int hitID = -1) => base.HitEnemy(force, playerWhoHit, playHitSFX, hitID);
}

public class RadMechAI : EnemyAI
{
    /// <summary>Crushes the player it is stepping on.</summary>
    public void Stomp(Transform stompTransform, float radius)
    {
        if (targetPlayer != null && !targetPlayer.isPlayerDead) targetPlayer.KillPlayer(Vector3.zero, true, CauseOfDeath.Crushing);
    }

    public IEnumerator TorchPlayerAnimation()
    {
        yield return null;
        if (inSpecialAnimationWithPlayer != null) inSpecialAnimationWithPlayer.KillPlayer(Vector3.zero, true, CauseOfDeath.Burning);
        inSpecialAnimationWithPlayer = null;
    }
}

public class NutcrackerEnemyAI : EnemyAI
{
    public void LegKickPlayer(int playerId) => PlayerById(playerId)?.KillPlayer(Vector3.zero, true, CauseOfDeath.Kicking);
    public override void HitEnemy(int force = 1, PlayerControllerB playerWhoHit = null, bool playHitSFX = false, int hitID = -1) => base.HitEnemy(force, playerWhoHit, playHitSFX, hitID);
}

public class FlowermanAI : EnemyAI
{
    public bool angerModeActive;

    /// <summary>Holds the player it caught (their inAnimationWithEnemy is this Bracken), then strangles them.</summary>
    public IEnumerator killAnimation()
    {
        PlayerControllerB victim = inSpecialAnimationWithPlayer;
        if (victim != null) victim.inAnimationWithEnemy = this;
        yield return null;
        if (victim == null) yield break;
        victim.KillPlayer(Vector3.zero, true, CauseOfDeath.Strangulation);
        victim.inAnimationWithEnemy = null;
        inSpecialAnimationWithPlayer = null;
    }

    /// <summary>A player looking at it.</summary>
    public void LookAtFlowermanTrigger(int playerObj) { }

    /// <summary>Turns angry: its anger state is 2.</summary>
    public void EnterAngerModeClientRpc(float angerTime)
    {
        angerModeActive = true;
        currentBehaviourStateIndex = 2;
    }

    public override void HitEnemy(int force = 1, PlayerControllerB playerWhoHit = null, bool playHitSFX = false, int hitID = -1) => base.HitEnemy(force, playerWhoHit, playHitSFX, hitID);

    public override void KillEnemy(bool destroy = false) => base.KillEnemy(destroy);
}

public class MouthDogAI : EnemyAI
{
    public IEnumerator KillPlayer(int playerId)
    {
        yield return null;
        PlayerById(playerId)?.KillPlayer(Vector3.zero, true, CauseOfDeath.Mauling);
    }

    public Vector3 destination;

    /// <summary>A noise it hears enrages it.</summary>
    public override void DetectNoise(Vector3 noisePosition, float noiseLoudness)
        => EnrageDogOnLocalClient(noisePosition, Vector3.Distance(transform.position, noisePosition));

    /// <summary>Turns on the noise: it heads for where it heard it.</summary>
    public void EnrageDogOnLocalClient(Vector3 targetPosition, float distanceToNoise, bool approximatePosition = true, bool fullyEnrage = false)
    {
        destination = targetPosition;
    }

    public override void HitEnemy(int force = 1, PlayerControllerB playerWhoHit = null, bool playHitSFX = false, int hitID = -1) => base.HitEnemy(force, playerWhoHit, playHitSFX, hitID);
}

public class ForestGiantAI : EnemyAI
{
    public IEnumerator EatPlayerAnimation(PlayerControllerB playerBeingEaten, Vector3 enemyPosition, int enemyYRot)
    {
        yield return null;
        if (playerBeingEaten != null) playerBeingEaten.KillPlayer(Vector3.zero, false, CauseOfDeath.Crushing);
    }

    /// <summary>The stomp lands on the player it is chasing.</summary>
    public void AnimationEventA()
    {
        if (targetPlayer != null && !targetPlayer.isPlayerDead) targetPlayer.KillPlayer(Vector3.zero, true, CauseOfDeath.Crushing);
    }

    public override void HitEnemy(int force = 1, PlayerControllerB playerWhoHit = null, bool playHitSFX = false, int hitID = -1) => base.HitEnemy(force, playerWhoHit, playHitSFX, hitID);
}

public class MaskedPlayerEnemy : EnemyAI
{
    public void FinishKillAnimation(bool killedPlayer)
    {
        if (killedPlayer && inSpecialAnimationWithPlayer != null) inSpecialAnimationWithPlayer.KillPlayer(Vector3.zero, true, CauseOfDeath.Strangulation);
        inSpecialAnimationWithPlayer = null;
    }

    public override void HitEnemy(int force = 1, PlayerControllerB playerWhoHit = null, bool playHitSFX = false, int hitID = -1) => base.HitEnemy(force, playerWhoHit, playHitSFX, hitID);
}

public class JesterAI : EnemyAI
{
    public IEnumerator killPlayerAnimation(int playerId)
    {
        yield return null;
        PlayerById(playerId)?.KillPlayer(Vector3.zero, true, CauseOfDeath.Mauling);
    }
}

public class DressGirlAI : EnemyAI
{
    public override void OnCollideWithPlayer(Collider other) => KillTouched(other, CauseOfDeath.Unknown);
}

public class CaveDwellerAI : EnemyAI
{
    public void KillPlayerAnimationClientRpc(int playerObjectId) => PlayerById(playerObjectId)?.KillPlayer(Vector3.zero, true, CauseOfDeath.Mauling);
    public override void HitEnemy(int force = 1, PlayerControllerB playerWhoHit = null, bool playHitSFX = false, int hitID = -1) => base.HitEnemy(force, playerWhoHit, playHitSFX, hitID);
}

public class SandWormAI : EnemyAI
{
    public void EatPlayer(PlayerControllerB playerScript)
    {
        if (playerScript != null) playerScript.KillPlayer(Vector3.zero, false, CauseOfDeath.Unknown);
    }
}

public class FlowerSnakeEnemy : EnemyAI
{
    public PlayerControllerB clingingToPlayer;

    /// <summary>Lets go of the player it carries.</summary>
    public void StopClingingOnLocalClient(bool isMainSnake)
    {
        clingingToPlayer = null;
    }

    public override void HitEnemy(int force = 1, PlayerControllerB playerWhoHit = null, bool playHitSFX = false, int hitID = -1) => base.HitEnemy(force, playerWhoHit, playHitSFX, hitID);
}

public class DoublewingAI : EnemyAI
{
    public override void HitEnemy(int force = 1, PlayerControllerB playerWhoHit = null, bool playHitSFX = false, int hitID = -1) => base.HitEnemy(force, playerWhoHit, playHitSFX, hitID);
}

public class StingrayAI : EnemyAI
{
    /// <summary>Spits on the local player, which does not hurt.</summary>
    public void SpitOnLocalPlayer() { }
}
