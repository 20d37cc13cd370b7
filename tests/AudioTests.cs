using System.Linq;
using Jalrevia;
using UnityEngine;
using Xunit;
using Types = Jalrevia.AudioContainer.AudioContainerTypes;

public class AudioTests
{
    /// <summary>
    /// Starts the Body scene only when no object of that name exists, so a scene a test has already
    /// started keeps its state.
    /// </summary>
    static GameObject Emitter(string name = "AudioTest")
    {
        if (World.Find(name) == null) Play.Start("Body");
        return World.Find(name);
    }

    static AudioContainer Post(AudioContainer container, string emitter = "AudioTest")
    {
        // Wraps the container in a one-action Play event and posts it on the named emitter. It
        // returns the container so the same one can be posted again.
        Scenes.Event("Event", Scenes.Action(AudioEvent.ContainerAction.Play, container)).Post(Emitter(emitter));
        return container;
    }

    static AudioContainer Container(Types type, params string[] voices) => Scenes.Container("Container", type, voices.Select(Scenes.Voice).ToArray());

    /// <summary>
    /// Names are sorted so asserts do not depend on source order. Each playing source adds its clip
    /// name once, so duplicates count.
    /// </summary>
    static string[] Playing() => Play.All<AudioSource>().Where(s => s.isPlaying).Select(s => s.clip.name).OrderBy(n => n).ToArray();

    [Fact]
    public void PostBeforeInitialisationWarnsAndPlaysNothing()
    {
        Play.Start("MainMenu");
        // Posting before the audio system is initialised only logs a warning and creates no
        // AudioSource at all.
        string log = Play.Log(() => Post(Container(Types.Single, "A"), "Menu"));
        Assert.Contains("hasn't been initialized", log);
        Assert.Empty(Play.All<AudioSource>());
    }

    [Fact]
    public void EachContainerTypePlaysWhatItShould()
    {
        Play.Start("Body");
        Post(Container(Types.Single, "A", "B"));
        Assert.Equal(new[] { "A" }, Playing());
        // Blend plays every child, including a nested container's own voice, so C and D join A.
        Post(Scenes.Container("Nested", Types.Blend, Container(Types.Single, "C"), Scenes.Voice("D")));
        Assert.Equal(new[] { "A", "C", "D" }, Playing());
        // Random plays exactly one of its voices, so only the count is checked, not the name.
        Post(Container(Types.Random, "E", "F"));
        Assert.Equal(4, Playing().Length);
        // Waiting 0.6 s lets the earlier clips end, so only the sequence's sources are counted
        // below.
        World.Run(0.6f);
        AudioContainer sequence = Container(Types.Sequence, "G", "H");
        Post(sequence);
        Post(sequence);
        Post(sequence, "Player");
        Assert.Equal(new[] { "G", "G", "H" }, Playing());
    }

    [Fact]
    public void StopAndStopAllEndWhatPlaysAndRepeatsPlayAgain()
    {
        Play.Start("Body");
        AudioContainer loop = Container(Types.Single, "L");
        loop.repeat = true;
        // TriggerDelay retriggers every 0.2 s even while the last voice still plays. By 0.3 s
        // there are triggers at 0 and 0.2, giving two T sources beside one L.
        AudioContainer delayed = Container(Types.Single, "T");
        delayed.repeat = true;
        delayed.repeatType = AudioContainer.AudioRepeatType.TriggerDelay;
        delayed.containerRepeatDelay = 0.2f;
        Post(loop);
        Post(delayed);
        World.Run(0.3f);
        Assert.Equal(new[] { "L", "T", "T" }, Playing());
        World.Run(0.4f);
        Assert.Contains("L", Playing());
        // Stop ends only the given container's sources; StopAll needs no container.
        Scenes.Event("Stop", Scenes.Action(AudioEvent.ContainerAction.Stop, loop)).Post(Emitter());
        Assert.DoesNotContain("L", Playing());
        Assert.Contains("T", Playing());
        Scenes.Event("StopAll", Scenes.Action(AudioEvent.ContainerAction.StopAll, null)).Post(Emitter());
        Assert.Empty(Playing());
    }

    [Fact]
    public void ActionWithoutContainerIsLoggedAsTheLevelAllowsAndSkipped()
    {
        Play.Start("Body");
        // Action 0 lacks a container, yet action 1 still runs, so a missing container skips only
        // its own action.
        AudioEvent audioEvent = Scenes.Event("Broken", Scenes.Action(AudioEvent.ContainerAction.Play, null), Scenes.Action(AudioEvent.ContainerAction.PostEvent, null, Scenes.Sound("S")));
        Assert.Contains("Audio action 0 of Broken wasn't assigned a container.", Play.Log(() => audioEvent.Post(Emitter())));
        Assert.Equal(new[] { "S" }, Playing());
        AudioManager.Instance.loggingLevel = AudioManager.LoggingLevel.Silent;
        Assert.Equal("", Play.Log(() => audioEvent.Post(Emitter())));
    }

    [Fact]
    public void EndedSourcesGoBackToThePoolAndAreReused()
    {
        Play.Start("Body");
        GameObject emitter = Emitter("Player");
        Post(Container(Types.Single, "A"), "Player");
        AudioSource played = Play.All<AudioSource>().Single(s => s.isPlaying);
        // A playing source is parented to its emitter; once it ends it goes back under audioPool.
        Assert.Equal(emitter.transform, played.transform.parent);
        World.Run(0.6f);
        Assert.Contains(played, AudioManager.Instance.pooledAudioSources);
        Assert.Equal(AudioManager.Instance.audioPool, played.transform.parent);
        AudioContainer held = Container(Types.Single, "B");
        held.holdEmitterPosition = true;
        Post(held, "Player");
        // The pooled source is reused rather than a new one made, and holdEmitterPosition places
        // it at the emitter.
        Assert.Same(played, Play.All<AudioSource>().Single(s => s.isPlaying));
        Assert.Equal(emitter.transform.position, played.transform.position);
    }
}
