using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    [Fact]
    public void Music()
    {
        Engine.Reset();
        GameObject manager = new GameObject("MusicManager");
        AudioSource source = manager.AddComponent<AudioSource>();
        MusicManager music = manager.AddComponent<MusicManager>();
        music.songs = new[] { new AudioClip("Song1", 1), new AudioClip("Song2", 1) };
        Engine.Step(0.02f);
        Assert.Equal("Song1", source.clip.name);
        music.changeMusic();
        music.changeMusic();
        Assert.Equal("Song1", source.clip.name);
        Engine.Load(5);
        Assert.True(manager);
    }
}
