using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using Xunit;

public class AudioTests : Scene
{
    static AudioClip C(string n, float l = 1) => new AudioClip { name = n, length = l };
    static AudioMixerSnapshot S() => new AudioMixerSnapshot();
    static string Heard => string.Join(" ", AudioSource.log.Select(p => p.clip.name));
    static AudioMixerSnapshot Snap => AudioMixerSnapshot.last;
    static T Add<T>(string n, params System.Type[] t) where T : Component => Make(n, t.Append(typeof(T)).ToArray()).GetComponent<T>();
    static T On<T>(T c) where T : Component { c.gameObject.SetActive(true); return c; }

    [Fact]
    public void RandomClipViaTempSource()
    {
        Random.InitState(3);
        var a = Add<AudioComponent>("S");
        (a.clips, a.mixerGroup, a.transform.position) = (new[] { C("a", 2), C("b", 2) }, new AudioMixerGroup(), Vector3.one);
        On(a);
        while (AudioSource.log.Count == 0) Frames(1);
        Assert.InRange(Time.time, 5f, 10.02f);
        var s = AudioSource.log[0].source;
        Assert.Equal(("TempAudio", a.mixerGroup, 1f, Vector3.one, true), (s.name, s.outputAudioMixerGroup, s.spatialBlend, s.transform.position, a.clips.Contains(s.clip)));
        Engine.Run(2.1f);
        Assert.True(s == null);
        Engine.Run(10f);
        Assert.Equal(2, AudioSource.log.Count);
    }

    [Fact]
    public void DummyCollisionPlaysOwnClip()
    {
        var a = Add<AudioComponent>("S");
        a.clip = C("own");
        foreach (var o in "Wolf PlayerDummy".Split(' '))
            On(a).SendMessage("OnCollisionEnter", new Collision(Add<BoxCollider>(o)));
        Assert.Equal("own", Heard);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void OpponentNearSwapsAmbience(bool destroy)
    {
        var src = On(Add<AudioSource>("SoundManager", typeof(AudioSource), typeof(AudioSource))).GetComponents<AudioSource>();
        (src[1].volume, src[2].volume) = (0.6f, 0);
        var p = On(Add<FadeOutIn>("Player"));
        var w = Add<CapsuleCollider>("Walross", typeof(WalrossOnDestroy));
        w.tag = "Opponent";
        Frames(1, 0.1f);
        p.SendMessage("OnTriggerEnter", On(w));
        Frames(1, 0.1f);
        Assert.Equal("0.56 0.07", $"{src[1].volume:0.00} {src[2].volume:0.00}");
        Engine.Run(3f, 0.1f);
        Assert.Equal((0f, true), (src[1].volume, src[2].volume >= 0.2f));
        if (destroy) Object.Destroy(w.gameObject);
        else p.SendMessage("OnTriggerExit", w);
        Engine.Run(3f, 0.1f);
        Assert.Equal((true, 0f), (src[1].volume >= 0.6f, src[2].volume));
    }

    [Fact]
    public void AnimationEventsPlayClips()
    {
        var ps = On(Add<PlayerSounds>("P", typeof(AudioSource)).SetSerialized("singleClips", new[] { C("roll"), C("jump") })
            .SetSerialized("stepClips1", new[] { C("a"), C("a") }).SetSerialized("stepClips2", new[] { C("b"), C("b") })
            .SetSerialized("dmgClips", new[] { C("d0"), C("d1") }));
        foreach (var e in "Jog Jog2 Roll Jump PickUp Sprint Walk Creep Hit Hit Hit".Split(' ')) ps.SendMessage(e);
        Assert.Equal("a b roll jump jump a a a d1 d0 d1", Heard);
        Assert.Equal((1f, 0.6f), (AudioSource.log.Last().volume, ps.GetComponent<AudioSource>().volume));
    }

    [Fact]
    public void QuestSoundAndVolumeSliders()
    {
        On(Add<QuestSounds>("Q", typeof(AudioSource)).SetSerialized("questClips", new[] { C("q0"), C("q1") })).PlayQuestSound(1);
        var v = On(Add<SetVolume>("Options"));
        v.mixer = new AudioMixer();
        v.SetMasterLevel(1);
        v.SetMusicLevel(0.1f);
        v.SetEffectsLevel(0.01f);
        Assert.Equal("q1", Heard);
        Assert.Equal("0 -20 -40", string.Join(" ", "Master Music Effects".Split(' ').Select(n => v.mixer.GetFloat(n + "Volume", out var db) ? $"{db:0.#}" : "")));
    }

    static (SoundControl, AudioSource[]) Control()
    {
        var sc = Add<SoundControl>("P", Enumerable.Repeat(typeof(AudioSource), 4).ToArray());
        sc.clips = Enumerable.Range(0, 5).Select(i => C("c" + i)).ToArray();
        (sc.unpaused, sc.aim, sc.freezing, sc.fin) = (S(), S(), S(), S());
        return (On(sc), sc.GetComponents<AudioSource>());
    }

    [Fact]
    public void StatesPlayClips()
    {
        var (sc, src) = Control();
        sc.isDrawingWeapon(false);
        sc.isPullingBowString(false);
        sc.CanSprint(false);
        sc.isAttacking(false);
        sc.isPullingBowString(false);
        var stop = !src[0].isPlaying;
        sc.CanSprint(false);
        sc.CanSprint(true);
        Assert.Equal(("c2 c3 c0 c1 c0", true, false), (Heard, stop, src[0].isPlaying));
    }

    [Fact]
    public void StatesSwitchSnapshots()
    {
        var (sc, src) = Control();
        var awake = Snap;
        sc.isAiming(true);
        var aim = Snap;
        sc.isAiming(false);
        Assert.Equal((sc.unpaused, sc.aim, sc.unpaused), (awake, aim, Snap));
        sc.isDying(true);
        Engine.Run(1.48f);
        Assert.Same(sc.unpaused, Snap);
        Frames(2);
        Assert.Equal((sc.fin, "c4", src[2]), (Snap, Heard, AudioSource.log[0].source));
        src[3].volume = 0;
        sc.getCold(0.1f);
        Engine.Run(1.2f, 0.1f);
        Assert.Equal((sc.freezing, true), (Snap, src[3].volume is >= 0.3f and < 0.34f));
        sc.getCold(0.5f);
        Engine.Run(3.1f, 0.1f);
        Assert.Equal((sc.unpaused, 0f), (Snap, src[3].volume));
    }

    [Fact]
    public void MenuSounds()
    {
        var m = Add<Scr_MenuSounds>("SoundUIManager", typeof(AudioSource));
        (m.source1, m.selectSound, m.cancelSound, m.clickSound, m.paused, m.unpaused) = (m.GetComponent<AudioSource>(), C("sel"), C("can"), C("click"), S(), S());
        On(m);
        var b = On(Add<AudioEventTrigger>("B", typeof(EventTrigger))).gameObject;
        On(Add<EventSystem>("ES")).SetSelectedGameObject(b);
        ExecuteEvents.Execute(b, null, ExecuteEvents.cancelHandler);
        ExecuteEvents.Execute(b, null, ExecuteEvents.submitHandler);
        Assert.Equal("sel can click", Heard);
        m.PausedSound();
        var run = Snap;
        Time.timeScale = 0;
        m.PausedSound();
        Assert.Equal((m.paused, m.unpaused), (run, Snap));
    }

    [Fact]
    public void CutSceneRunsOnce()
    {
        var cl = On(Add<SphereCollider>("Chunk Loader"));
        var obj = Make("Cut");
        var cut = Add<StartCutScene>("T").SetSerialized("trigger", obj);
        (cut.cutScene, cut.unpaused) = (S(), S());
        var pc = Add<CapsuleCollider>("Player");
        pc.tag = "Player";
        On(cut).SendMessage("OnTriggerEnter", pc);
        Engine.Run(31.9f);
        Assert.Equal((500f, true, cut.cutScene), (cl.radius, obj.activeSelf, Snap));
        Engine.Run(0.2f);
        Assert.Equal((100f, false, cut.unpaused), (cl.radius, obj.activeSelf, Snap));
        cut.SendMessage("OnTriggerEnter", pc);
        Assert.Equal(100f, cl.radius);
    }
}
