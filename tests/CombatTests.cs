/*
 * Exercises enemy AI, enemy health and player health through short simulated runs. Enemy builds an
 * NPC whose head sits 1.7 units above its body, with fixed perception and combat values. Health
 * attaches a player health of 10 to the player. Wait steps one frame at a time until its condition
 * holds, for at most 500 frames, and returns the elapsed game time, so tests can assert how long a
 * state lasted.
 */
using UnityAtoms;
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using Task = AI.AiTask;

public class CombatTests : Scene
{
    static AI Enemy(float walkRadius = 0, float speed = 1, BoolVariable crouch = null)
    {
        var enemy = Make("Enemy", typeof(NavMeshAgent), typeof(Animator), typeof(EnemyHealthComponent));
        var body = new GameObject("Body");
        var head = new GameObject("Head");
        body.transform.SetParent(enemy.transform);
        head.transform.SetParent(body.transform);
        head.transform.localPosition = new Vector3(0, 1.7f, 0);
        // Base 8 plus bonus 2 gives the starting health of 10 that EnemyHealth subtracts from.
        var health = Set(enemy.GetComponent<EnemyHealthComponent>(), ("baseHealth", new IntReference(8)), ("bonusStartHealth", 2));
        return Obj<AI>(enemy, ("npcHead", head), ("npcBody", body), ("maxDistance", 10f), ("combatDistance", 2f),
            ("patrolDistance", 1f), ("maxAngle", 60f), ("attentionSpan", 2), ("attackTime", 1), ("turnSpeed", 5f), ("speed", speed),
            ("walkRadius", walkRadius), ("damage", 3), ("enemyHealth", health), ("isCrouching", crouch),
            ("deathAnim", Clip(1.5f)));
    }

    static PlayerHealthComponent Health(PlayerStateMachine state, IntVariable value = null) =>
        Obj<PlayerHealthComponent>(Player(state).gameObject, ("maxPlayerHealth", Int()), ("playerHealth", value ?? Int()), ("startValue", 10),
            ("rechargeHealthValue", 2), ("regenWaitInterval", 3f), ("playerState", state));

    static float Wait(System.Func<bool> done)
    {
        var start = Time.time;
        for (var frame = 0; !done() && frame < 500; frame++) Frames(1);
        return Time.time - start;
    }

    [Fact]
    public void AIPatrols()
    {
        var ai = Enemy(walkRadius: 5, speed: 3);
        var anim = ai.GetComponent<Animator>();
        Frames(1);
        Assert.Equal(Task.Moving, ai.currentTask);
        Assert.True(anim.GetBool("isMoving"));
        var spot = ai.GetComponent<NavMeshAgent>().destination;
        // The patrol destination must lie within walkRadius 5 of the origin, on the ground plane.
        Assert.True(spot.magnitude <= 5 && spot.y == 0);
        Wait(() => ai.currentTask != Task.Moving);
        Assert.True(anim.GetBool("isIdle"));
        // Looking lasts about the 2 s attentionSpan before the AI turns Idle.
        Assert.InRange(Wait(() => ai.currentTask != Task.Looking), 2f, 2.05f);
        Assert.Equal(Task.Idle, ai.currentTask);
    }

    [Theory]
    [InlineData(0, 5, false, false, true)]
    [InlineData(0, 11, false, false, false)]
    [InlineData(5, 2, false, false, false)]
    [InlineData(0, 7, true, false, false)]
    [InlineData(0, 5, false, true, false)]
    public void AISees(float x, float z, bool crouch, bool hide, bool seen)
    {
        Player().transform.position = new Vector3(x, 0, z);
        var crate = new GameObject("Crate", typeof(BoxCollider)) { tag = "Interactive" };
        crate.transform.position = new Vector3(0, 1, 2);
        crate.SetActive(hide);
        var ai = Enemy(speed: 0, crouch: Bool(crouch));
        Frames(2);
        Assert.Equal(seen ? Task.Following : Task.Looking, ai.currentTask);
    }

    [Fact]
    public void AIAttacks()
    {
        var health = Health(Asset<PlayerStateMachine>());
        health.transform.position = new Vector3(0, 0, 5);
        var crate = new GameObject("Crate", typeof(BoxCollider)).GetComponent<Collider>();
        var ai = Enemy();
        Wait(() => ai.currentTask == Task.Attacking);
        // Collisions with the crate must not count. The player's first hit comes about 1 s
        // (attackTime) after attacking starts and takes damage 3, from 10 to 7.
        Assert.InRange(Wait(() =>
        {
            ai.SendMessage("OnCollisionStay", new Collision(crate));
            ai.SendMessage("OnCollisionStay", new Collision(health.GetComponent<Collider>()));
            return health.Health != 10;
        }), 1f, 1.05f);
        Assert.Equal(7, health.Health);
    }

    [Fact]
    public void AILosesInterest()
    {
        var crouch = Bool();
        var player = Player().transform;
        player.position = new Vector3(0, 0, 7);
        var ai = Enemy(speed: 0, crouch: crouch);
        Frames(2);
        crouch.Value = true;
        Engine.Run(1);
        player.position = new Vector3(0, 0, 50);
        // After crouching and following for 1 s, the AI gives up about 1 s after the player moves
        // out of range. After 3 s of uncrouched following, it gives up almost at once.
        Assert.InRange(Wait(() => ai.currentTask != Task.Following), 0.95f, 1.05f);
        player.position = new Vector3(0, 0, 4);
        Wait(() => ai.currentTask == Task.Following);
        Engine.Run(3);
        player.position = new Vector3(0, 0, 50);
        Assert.InRange(Wait(() => ai.currentTask != Task.Following), 0f, 0.02f);
    }

    [Theory]
    [InlineData(3, 7)]
    [InlineData(15, 0)]
    [InlineData(-5, 10)]
    public void EnemyHealth(int damage, int left)
    {
        var ai = Enemy();
        var anim = ai.GetComponent<Animator>();
        anim.SetCurrentState(0, "Idle", 0.5f);
        var health = ai.GetComponent<EnemyHealthComponent>();
        health.Damage(damage);
        Assert.Equal(left, health.Health);
        // isDead is set only when health reaches 0. The enemy still exists at 1.58 s and is gone
        // within three more frames only if it died.
        Engine.Run(1.58f);
        Assert.Equal(left == 0, anim.GetBool("isDead"));
        Assert.True(ai);
        Frames(3);
        Assert.Equal(left > 0, ai);
    }

    [Fact]
    public void PlayerHealth()
    {
        var state = Asset<PlayerStateMachine>();
        var health = Health(state);
        state.isDead.Value = true;
        var hits = new System.Collections.Generic.List<bool>();
        state.isHit.Changed.RegisterListener(hits.Add);
        Frames(1);
        // A dead flag left set before start is cleared on the first frame.
        Assert.False(state.isDead.Value);
        health.Damage(3);
        Assert.Equal(new[] { true, false }, hits);
        // Pressing K costs one more point, taking health from 7 to 6.
        Input.Press(KeyCode.K);
        Frames(1);
        Assert.Equal(6, health.Health);
        health.Damage(12);
        Assert.Equal(0, health.Health);
        Assert.True(state.isDead.Value);
    }

    [Fact]
    public void PlayerRegenerates()
    {
        var value = Int();
        var health = Health(Asset<PlayerStateMachine>(), value);
        // Wires health changes to the recharge countdown, so each hit restarts the wait.
        value.Changed.RegisterListener(health.InitiateHealthRechargeCountdown);
        Frames(1);
        // Trace: 10 drops to 5, and at 2.5 s a hit of 2 leaves 3 and restarts the 3 s wait. Health
        // is still 3 at 5.4 s and 5 at 5.6 s. It reaches the cap of 10 later, with regeneration no
        // longer invoked.
        health.Damage(5);
        Engine.Run(2.5f);
        health.Damage(2);
        Engine.Run(2.9f);
        Assert.Equal(3, health.Health);
        Engine.Run(0.2f);
        Assert.Equal(5, health.Health);
        Engine.Run(9.1f);
        Assert.Equal(10, health.Health);
        Assert.False(health.IsInvoking("RegenerateHealth"));
    }
}
