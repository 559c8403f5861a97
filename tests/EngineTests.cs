using UnityEngine;
using Xunit;

public class EngineTests : Scene
{
    [Fact]
    public void GameBehaviourRunsThroughTheFrameLoop()
    {
        // Stats: Start fills the stat, Update counts game time; AudioComponent's Start runs a coroutine.
        var value = Float();
        var stats = Make("Stats", typeof(Stats)).GetComponent<Stats>()
            .SetSerialized("maxStat", 10f).SetSerialized("rateOfChange", -1f)
            .SetSerialized("currentValue", value).SetSerialized("currentValue01", Float());
        var audio = Make("Sound", typeof(AudioComponent)).GetComponent<AudioComponent>();
        audio.clips = new[] { new AudioClip() };
        stats.gameObject.SetActive(true);
        audio.gameObject.SetActive(true);
        Frames(1);
        Assert.Equal(10f, value.Value);
        Engine.Run(3.01f);
        Assert.Equal(7f, value.Value);
        Engine.Run(10f);
        Assert.NotEmpty(AudioSource.log);
    }
}
