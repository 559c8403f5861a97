/*
 * Checks the survival stat components by building each on a scene object with serialized fields,
 * running simulated time and asserting on the FloatVariable the stat writes. Shared helpers set up
 * a ten-point stat and record every change of that variable. The hunger, warmth and food tests
 * then send events, trigger messages or key presses to the stat.
 */
using System.Collections.Generic;
using System.Linq;
using UnityAtoms;
using UnityEngine;
using Xunit;

public class StatsTests : Scene
{
    /// <summary>
    /// Starts every stat at maxStat 10 with the given rate. Per-test fields are appended after
    /// these defaults, so the test can list currentValue01 again.
    /// </summary>
    static T Stat<T>(GameObject on, FloatVariable value, float rate, params (string, object)[] fields) where T : Stats =>
        Obj<T>(on, new (string, object)[] { ("maxStat", 10f), ("rateOfChange", rate), ("currentValue", value), ("currentValue01", Float()) }
            .Concat(fields).ToArray());

    /// <summary>
    /// Records each value the variable raises through its Changed event, in order, so a test can
    /// check the whole sequence of values.
    /// </summary>
    static List<float> Track(FloatVariable value)
    {
        var seen = new List<float>();
        value.Changed.RegisterListener(seen.Add);
        return seen;
    }

    /// <summary>
    /// With waitTime 0.5, rate -3 for 1.1 seconds expects two steps, 10 to 4. Three seconds bottoms
    /// out at 0, and rate 2 stays at the maximum of 10.
    /// </summary>
    [Theory]
    [InlineData(-3, 1.1f, 4)]
    [InlineData(-3, 3, 0)]
    [InlineData(2, 1.1f, 10)]
    public void Stats(float rate, float seconds, float left)
    {
        var value = Float();
        var ratio = Float();
        Stat<Stats>(Make("Stats"), value, rate, ("waitTime", 0.5f), ("debugMode", true), ("currentValue01", ratio));
        Frames(1);
        Assert.Equal(10f, value.Value);
        Engine.Run(seconds);
        Assert.Equal(left, value.Value, 3);
        // The ratio variable is expected to hold the value divided by maxStat, for example 4 / 10
        // = 0.4.
        Assert.Equal(left / 10, ratio.Value, 3);
        Assert.Contains("Current Value " + value.Value, Debug.logs);
    }

    [Fact]
    public void Stamina()
    {
        var value = Float();
        var seen = Track(value);
        var canSprint = Bool(true);
        var sprinting = Bool(true);
        var sprint = new List<bool>();
        canSprint.Changed.RegisterListener(sprint.Add);
        // The stat's own rate is 0, so every expected change comes from drainRate -2 while
        // sprinting or from staminaSaver 1 while recovering.
        Stat<PlayerStamina>(Make("Player"), value, 0, ("drainRate", -2f), ("threshold", 5f), ("staminaSaver", 1f),
            ("canSprint", canSprint), ("isSprintingHelper", sprinting));
        Engine.Run(11.5f);
        sprinting.Value = false;
        Engine.Run(2);
        // Drains by 2 to 0, climbs by 1 to the threshold 5, drops to 3 while sprinting is still
        // set, then climbs to 5 after sprinting stops. canSprint goes false at 0 and back to true
        // at 5.
        Assert.Equal(new float[] { 10, 8, 6, 4, 2, 0, 1, 2, 3, 4, 5, 3, 4, 5 }, seen);
        Assert.Equal(new[] { false, true }, sprint);
    }

    /// <summary>
    /// After 5.5 seconds at -1 the value is 5. Food worth 3 gives 8, two portions cap at 10, and a
    /// disabled hunger component ignores the event.
    /// </summary>
    [Theory]
    [InlineData(1, true, 8)]
    [InlineData(2, true, 10)]
    [InlineData(1, false, 5)]
    public void Hunger(int amount, bool enabled, float left)
    {
        var value = Float();
        var eaten = Asset<FoodEvent>();
        var hunger = Stat<PlayerHunger>(Make("Player"), value, -1, ("onFoodConsumed", eaten));
        var inventory = Asset<Inventory>(("onFoodConsumed", eaten));
        Engine.Run(5.5f);
        hunger.enabled = enabled;
        inventory.ConsumeFoodItem(Asset<Food>(("nutritionalValue", 3f)), amount);
        Assert.Equal(left, value.Value);
    }

    [Fact]
    public void Warmth()
    {
        var value = Float();
        var player = Make("Player", typeof(CapsuleCollider));
        Stat<PlayerWarmth>(player, value, -1);
        var zone = Obj<Warmth>(("objectRegen", 5f));
        var body = player.GetComponent<Collider>();
        Engine.Run(3.5f);
        // After 3.5 seconds the value is 7. Entering the zone plus ten stay messages are expected
        // to leave it at 8. After leaving, it drops 1 per second to 6. Entering two zones and
        // leaving both resumes the drain, so it reaches 4.
        zone.SendMessage("OnTriggerEnter", body);
        for (var i = 0; i < 100; i++)
        {
            Frames(1);
            if (i < 10) zone.SendMessage("OnTriggerStay", body);
        }
        Assert.Equal(8f, value.Value, 3);
        zone.SendMessage("OnTriggerExit", body);
        Engine.Run(2);
        Assert.Equal(6f, value.Value, 3);
        var second = Obj<Warmth>(("objectRegen", 5f));
        foreach (var (source, message) in new[] { (zone, "Enter"), (second, "Enter"), (zone, "Exit"), (second, "Exit") })
            source.SendMessage("OnTrigger" + message, body);
        Engine.Run(2);
        Assert.Equal(4f, value.Value, 3);
    }

    [Theory]
    [InlineData(true, 7)]
    [InlineData(false, 5)]
    public void Food(bool press, float left)
    {
        var value = Float();
        var player = Make("Player", typeof(CapsuleCollider), typeof(PlayerInputProvider));
        player.tag = "Player";
        var key = Asset<KeyCodeContainer>(("keyboardKey", KeyCode.E));
        player.GetComponent<PlayerInputProvider>().SetSerialized("interactKeys", key);
        Stat<PlayerHunger>(player, value, -1, ("onFoodConsumed", Asset<FoodEvent>()));
        var food = Obj<PlaytestFood>(Make("Apple", typeof(SphereCollider)), ("nutritionalValue", 2f));
        Engine.Run(5.5f);
        if (press) Input.Press(KeyCode.E);
        food.SendMessage("OnTriggerStay", player.GetComponent<Collider>());
        Frames(1);
        Assert.Equal(left, value.Value);
        // Uses UnityEngine.Object's bool conversion, which is false once the object is destroyed,
        // so eating with the key pressed is expected to remove the food.
        Assert.Equal(!press, food);
    }
}
