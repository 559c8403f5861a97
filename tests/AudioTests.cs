/*
 * Checks the game's audio components against what the engine records. Each test builds objects
 * with Obj and Make, then advances time with Frames or Engine.Run. It then reads AudioSource.log,
 * either directly or through Played, and AudioMixerSnapshot.last through Current, to see which
 * clips played, through which source, and which snapshot came last. Clip lengths passed to Sound
 * matter only where a test waits for a temporary source to be destroyed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using Xunit;

public class AudioTests : Scene
{
    static AudioClip Sound(string name, float length = 1) => new AudioClip { name = name, length = length };
    static AudioMixerSnapshot Snapshot() => new AudioMixerSnapshot();
    /// <summary>
    /// Joins the clip names of every logged play in play order, so an expected string such as "a b
    /// roll" checks both order and count.
    /// </summary>
    static string Played => string.Join(" ", AudioSource.log.Select(play => play.clip.name));
    static AudioMixerSnapshot Current => AudioMixerSnapshot.last;

    [Fact]
    public void RandomClipViaTempSource()
    {
        // The fixed seed makes the random delay and clip choice repeat, which keeps the first play
        // inside the 5 to 10.02 second window below.
        Random.InitState(3);
        var audio = Obj<AudioComponent>(("clips", new[] { Sound("a", 2), Sound("b", 2) }), ("mixerGroup", new AudioMixerGroup()));
        audio.transform.position = Vector3.one;
        while (AudioSource.log.Count == 0) Frames(1);
        Assert.InRange(Time.time, 5f, 10.02f);
        var source = AudioSource.log[0].source;
        // Expects a temporary source named TempAudio. It is routed to the component's mixer group,
        // fully 3D (spatialBlend 1), placed at the component's position, and plays one of the
        // configured clips.
        Assert.Equal(("TempAudio", audio.mixerGroup, 1f, Vector3.one, true), (source.name, source.outputAudioMixerGroup, source.spatialBlend, source.transform.position, audio.clips.Contains(source.clip)));
        // Both clips last 2 seconds, so after 2.1 seconds the temporary source is gone; the ==
        // null check relies on Unity's destroyed-object equality.
        Engine.Run(2.1f);
        Assert.True(source == null);
        Engine.Run(10f);
        Assert.Equal(2, AudioSource.log.Count);
    }

    [Fact]
    public void DummyCollisionPlaysOwnClip()
    {
        var audio = Obj<AudioComponent>(("clip", Sound("own")));
        // A Wolf collision and a PlayerDummy collision together must produce exactly one play of
        // the component's own clip.
        foreach (var name in "Wolf PlayerDummy".Split(' '))
            audio.SendMessage("OnCollisionEnter", new Collision(Make(name, typeof(BoxCollider)).GetComponent<Collider>()));
        Assert.Equal("own", Played);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void OpponentNearSwapsAmbience(bool destroy)
    {
        var sources = Obj<AudioSource>(Make("SoundManager", typeof(AudioSource), typeof(AudioSource))).GetComponents<AudioSource>();
        (sources[1].volume, sources[2].volume) = (0.6f, 0);
        var player = Obj<FadeOutIn>(Make("Player", typeof(SphereCollider)));
        var walross = Make("Walross", typeof(WalrossOnDestroy), typeof(CapsuleCollider));
        walross.tag = "Opponent";
        // The opponent is activated one 0.1 s frame after creation, then each side's trigger fires
        // a frame apart. After that single step the first layer drops from 0.6 to 0.56 and the
        // second rises from 0 to 0.07.
        Frames(1, 0.1f);
        walross.SetActive(true);
        player.SendMessage("OnTriggerEnter", walross.GetComponent<Collider>());
        Frames(1, 0.1f);
        walross.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        Assert.Equal("0.56 0.07", $"{sources[1].volume:0.00} {sources[2].volume:0.00}");
        Engine.Run(3f, 0.1f);
        Assert.Equal((0f, true), (sources[1].volume, sources[2].volume >= 0.2f));
        // Destroying the opponent and leaving its trigger must both restore the first layer to at
        // least 0.6 and silence the second.
        if (destroy) Object.Destroy(walross);
        else player.SendMessage("OnTriggerExit", walross.GetComponent<Collider>());
        Engine.Run(3f, 0.1f);
        Assert.Equal((true, 0f), (sources[1].volume >= 0.6f, sources[2].volume));
    }

    [Fact]
    public void AnimationEventsPlayClips()
    {
        // Each step list holds two identical clips, so the step sound is the same whichever entry
        // is picked. The damage clips differ, so their order shows how they are chosen.
        var sounds = Obj<PlayerSounds>(Make("P", typeof(AudioSource)), ("singleClips", new[] { Sound("roll"), Sound("jump") }),
            ("stepClips1", new[] { Sound("a"), Sound("a") }), ("stepClips2", new[] { Sound("b"), Sound("b") }),
            ("dmgClips", new[] { Sound("d0"), Sound("d1") }));
        foreach (var anim in "Jog Jog2 Roll Jump PickUp Sprint Walk Creep Hit Hit Hit".Split(' ')) sounds.SendMessage(anim);
        // Trace: Jog gives a, Jog2 gives b, Roll and Jump give their single clips, and PickUp also
        // plays jump. Sprint, Walk and Creep each play a, and three Hits give d1 d0 d1.
        Assert.Equal("a b roll jump jump a a a d1 d0 d1", Played);
        Assert.Equal((1f, 0.6f), (AudioSource.log.Last().volume, sounds.GetComponent<AudioSource>().volume));
    }

    [Fact]
    public void QuestSoundAndVolumeSliders()
    {
        Obj<QuestSounds>(Make("Q", typeof(AudioSource)), ("questClips", new[] { Sound("q0"), Sound("q1") })).PlayQuestSound(1);
        var volume = Obj<SetVolume>(("mixer", new AudioMixer()));
        volume.SetMasterLevel(1);
        volume.SetMusicLevel(0.1f);
        volume.SetEffectsLevel(0.01f);
        Assert.Equal("q1", Played);
        // Slider values map to decibels as 20·log10(value): 1 gives 0, 0.1 gives -20 and 0.01
        // gives -40.
        Assert.Equal("0 -20 -40", string.Join(" ", "Master Music Effects".Split(' ').Select(group => volume.mixer.GetFloat(group + "Volume", out var db) ? $"{db:0.#}" : "")));
    }

    /// <summary>
    /// Builds a SoundControl on an object with four AudioSources, five clips c0 to c4, and four
    /// distinct snapshots. It returns the component with its sources in component order.
    /// </summary>
    static (SoundControl, AudioSource[]) Control()
    {
        var control = Obj<SoundControl>(Make("P", Enumerable.Repeat(typeof(AudioSource), 4).ToArray()),
            ("clips", Enumerable.Range(0, 5).Select(i => Sound("c" + i)).ToArray()),
            ("unpaused", Snapshot()), ("aim", Snapshot()), ("freezing", Snapshot()), ("fin", Snapshot()));
        return (control, control.GetComponents<AudioSource>());
    }

    [Fact]
    public void StatesPlayClips()
    {
        var (control, sources) = Control();
        control.isDrawingWeapon(false);
        control.isPullingBowString(false);
        control.CanSprint(false);
        control.isAttacking(false);
        control.isPullingBowString(false);
        // Seven calls yield five plays. sources[0] must be idle right after the repeated bowstring
        // call and again after CanSprint(true).
        var stop = !sources[0].isPlaying;
        control.CanSprint(false);
        control.CanSprint(true);
        Assert.Equal(("c2 c3 c0 c1 c0", true, false), (Played, stop, sources[0].isPlaying));
    }

    [Fact]
    public void StatesSwitchSnapshots()
    {
        var (control, sources) = Control();
        var awake = Current;
        control.isAiming(true);
        var aim = Current;
        control.isAiming(false);
        Assert.Equal((control.unpaused, control.aim, control.unpaused), (awake, aim, Current));
        // Dying keeps the unpaused snapshot for at least 1.48 s. Within two more frames it
        // switches to fin and plays c4 through sources[2].
        control.isDying(true);
        Engine.Run(1.48f);
        Assert.Same(control.unpaused, Current);
        Frames(2);
        Assert.Equal((control.fin, "c4", sources[2]), (Current, Played, AudioSource.log[0].source));
        sources[3].volume = 0;
        // getCold(0.1) switches to freezing and, after 1.2 s, lifts sources[3] from 0 into the
        // 0.30–0.34 range. getCold(0.5) later returns to unpaused and silences it.
        control.getCold(0.1f);
        Engine.Run(1.2f, 0.1f);
        Assert.Equal((control.freezing, true), (Current, sources[3].volume is >= 0.3f and < 0.34f));
        control.getCold(0.5f);
        Engine.Run(3.1f, 0.1f);
        Assert.Equal((control.unpaused, 0f), (Current, sources[3].volume));
    }

    [Fact]
    public void MenuSounds()
    {
        var manager = Make("SoundUIManager", typeof(AudioSource));
        var menu = Obj<Scr_MenuSounds>(manager, ("source1", manager.GetComponent<AudioSource>()), ("selectSound", Sound("sel")),
            ("cancelSound", Sound("can")), ("clickSound", Sound("click")), ("paused", Snapshot()), ("unpaused", Snapshot()));
        var button = Obj<AudioEventTrigger>(Make("B", typeof(EventTrigger))).gameObject;
        Obj<EventSystem>().SetSelectedGameObject(button);
        ExecuteEvents.Execute(button, null, ExecuteEvents.cancelHandler);
        ExecuteEvents.Execute(button, null, ExecuteEvents.submitHandler);
        Assert.Equal("sel can click", Played);
        // PausedSound chooses by Time.timeScale: with time running it moves to paused, and with
        // scale 0 it moves to unpaused.
        menu.PausedSound();
        var running = Current;
        Time.timeScale = 0;
        menu.PausedSound();
        Assert.Equal((menu.paused, menu.unpaused), (running, Current));
    }

    [Fact]
    public void CutSceneRunsOnce()
    {
        var loader = Obj<SphereCollider>(Make("Chunk Loader"));
        var trigger = Make("Cut");
        var cut = Obj<StartCutScene>(("trigger", trigger), ("cutScene", Snapshot()), ("unpaused", Snapshot()));
        var player = Make("Player", typeof(CapsuleCollider)).GetComponent<Collider>();
        player.tag = "Player";
        cut.SendMessage("OnTriggerEnter", player);
        // Just before 32 s the loader radius is 500, the trigger is still active and the cutScene
        // snapshot is current. By 32.1 s the radius is back to 100, the trigger is off and
        // unpaused is current.
        Engine.Run(31.9f);
        Assert.Equal((500f, true, cut.cutScene), (loader.radius, trigger.activeSelf, Current));
        Engine.Run(0.2f);
        Assert.Equal((100f, false, cut.unpaused), (loader.radius, trigger.activeSelf, Current));
        // A second entry leaves the radius at 100, so the cut scene does not start again.
        cut.SendMessage("OnTriggerEnter", player);
        Assert.Equal(100f, loader.radius);
    }
}
