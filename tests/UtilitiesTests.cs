/*
 * Checks small reusable actions, predicates and components, mostly by counting how often a void
 * event gets raised. xUnit makes a new class instance per test, so the shared counter starts at
 * zero in each test.
 */
using Core;
using UnityAtoms;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Utilities;
using Xunit;

public class UtilitiesTests : Scene
{
    /// <summary>
    /// Summed by every event created through Counter, so a test can tell the main branch (1) from
    /// the else branch (10) by the total.
    /// </summary>
    int raised;

    /// <summary>
    /// Wraps a fresh VoidEvent, which adds step to raised, in a raise action so it can be plugged
    /// into another action's fields.
    /// </summary>
    RaiseVoidEventAction Counter(int step = 1)
    {
        var raise = Asset<VoidEvent>();
        raise.RegisterListener(_ => raised += step);
        return Asset<RaiseVoidEventAction>(("e", raise));
    }

    class Tracked : ListComponent<Tracked> { }

    [Fact]
    public void QuitActionQuits()
    {
        Asset<ApplicationQuitAction>().Do();
        Assert.True(Application.quitRequested);
    }

    [Theory]
    [InlineData(true, true, 1)]
    [InlineData(false, true, 10)]
    [InlineData(false, false, 0)]
    public void ConditionalRunsItsBranch(bool value, bool hasElse, int expected)
    {
        // A null elseAction with a false value is expected to do nothing rather than fail, leaving
        // the count at 0.
        var elseAction = hasElse ? Counter(10) : null;
        Asset<DynamicConditionalVoidAction>(("action", Counter()), ("elseAction", elseAction)).Do(value);
        Assert.Equal(expected, raised);
    }

    [Theory]
    [InlineData(false, 1.9f)]
    [InlineData(true, 0.9f)]
    public void DelayedActionWaits(bool ignoreTimeScale, float before)
    {
        Obj<EventSystem>();
        var delayed = Asset<DelayedVoidAction>(("action", Counter()), ("delay", 1f), ("ignoreTimeScale", ignoreTimeScale));
        // At timeScale 0.5 a one-second delay takes two real seconds, so 1.9 seconds is too early
        // and 2.1 is enough. With ignoreTimeScale, 0.9 is early and 1.1 is enough.
        Time.timeScale = 0.5f;
        delayed.Do();
        Engine.Run(before);
        Assert.Equal(0, raised);
        Engine.Run(0.2f);
        Assert.Equal(1, raised);
    }

    [Fact]
    public void DelayedActionNeedsEventSystem()
    {
        // No EventSystem object is created here, and even a zero delay is expected to never raise
        // the event.
        Asset<DelayedVoidAction>(("action", Counter()), ("delay", 0f)).Do();
        Engine.Run(1f);
        Assert.Equal(0, raised);
    }

    [Fact]
    public void TimeScaleActionsSetTimeScale()
    {
        Asset<TimeScaleAction>(("timeScale", 0.25f)).Do();
        Assert.Equal(0.25f, Time.timeScale);
        Asset<DynamicTimeScaleAction>().Do(2f);
        Assert.Equal(2f, Time.timeScale);
    }

    [Fact]
    public void InstantiateActionClones()
    {
        var prefab = Make("Crate");
        prefab.SetActive(true);
        Asset<InstantiateAction>(("obj", prefab)).Do();
        Assert.NotNull(GameObject.Find("Crate(Clone)"));
    }

    /// <summary>
    /// Expects 1 to count as less than 1, so the comparison includes the value itself.
    /// </summary>
    [Theory]
    [InlineData(1f, true)]
    [InlineData(1.5f, false)]
    public void IsLessThanIncludesValue(float input, bool expected) =>
        Assert.Equal(expected, Asset<IsLessThanPredicate>(("value", 1f)).Call(input));

    [Fact]
    public void OnAwakeInvokes()
    {
        var awake = new UnityEvent();
        awake.AddListener(() => raised++);
        Obj<OnAwake>(("onAwake", awake));
        Assert.Equal(1, raised);
    }

    [Fact]
    public void DisableTriggerOnEnterDisablesCollider()
    {
        var trigger = Obj<DisableTriggerOnEnter>(Make("Trigger", typeof(BoxCollider)));
        trigger.SendMessage("OnTriggerEnter", trigger.GetComponent<Collider>());
        Assert.False(trigger.GetComponent<Collider>().enabled);
    }

    [Fact]
    public void ListComponentHoldsEnabled()
    {
        var tracked = Obj<Tracked>();
        Assert.Contains(tracked, Tracked.Instances);
        tracked.enabled = false;
        Assert.DoesNotContain(tracked, Tracked.Instances);
    }

    [Fact]
    public void PersistentPathAttribute() =>
        Assert.Equal(Application.persistentDataPath + "/", new PathRelativeToApplicationPersistentDataAttribute().RelativeTo);
}
