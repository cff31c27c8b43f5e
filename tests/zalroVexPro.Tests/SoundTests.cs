/*
 * Tests SoundManager on a fresh Session, stepping the engine with EngineHost.Step so queued
 * playback and clean-up run between asserts. One test follows a one-shot sound from its creation
 * under the owner object to its removal, and checks that turning sound off blocks it. The other
 * checks that the background music loops, mutes with the music switch, and keeps its clip when
 * given an unknown path.
 */
using System.IO;
using Client.Utils;
using Player;
using UnityEngine;
using Xunit;

namespace zalroVexPro.Tests
{
    // SoundManager: the ready and collect sounds and the background music, played through AudioSources.
    public class SoundTests
    {
        [Fact]
        public void ASoundPlaysOnceUnderItsObjectAndNotWhileSoundIsOff()
        {
            new Session(Path.Combine(TestData.Folder, "Data"), TextWriter.Null);
            SoundManager sounds = Singleton<SoundManager>.Instance;
            GameObject owner = new GameObject("Countdown");
            // Set above 1 on purpose: the asserts below expect the playing source's volume to read
            // 1.
            sounds.soundVolume = 1.5f;

            sounds.playSound(SOUND.READY, owner);
            EngineHost.Step(0.02f);
            AudioSource source = owner.GetComponentInChildren<AudioSource>();
            Assert.NotNull(source);
            Assert.Equal("ReadySound", source.clip.name);
            Assert.True(source.isPlaying);
            Assert.Equal(1f, source.volume);
            // A clip is dropped 0.1 s after its end.
            EngineHost.Step(0.2f);
            EngineHost.Step(0.02f);
            Assert.Null(owner.GetComponentInChildren<AudioSource>());

            // The call is made while sound is off and stepped once, so no source may appear under
            // the owner.
            sounds.soundEnable = false;
            sounds.playSound(SOUND.COLLECT, owner);
            EngineHost.Step(0.02f);
            sounds.soundEnable = true;
            Assert.Null(owner.GetComponentInChildren<AudioSource>());
        }

        [Fact]
        public void BackgroundMusicLoopsFollowsTheMusicSwitchAndStaysWhenANewClipIsMissing()
        {
            new Session(Path.Combine(TestData.Folder, "Data"), TextWriter.Null);
            SoundManager sounds = Singleton<SoundManager>.Instance;
            sounds.SetBackgroundMusic("Sound/CollectSound");
            EngineHost.Step(0.02f);
            AudioSource music = GameObject.Find("BackgroundMusic").GetComponent<AudioSource>();
            Assert.True(music.loop);
            Assert.True(music.isPlaying);

            sounds.musicEnable = false;
            // Turning music off mutes the existing source; it is not removed.
            Assert.True(music.mute);
            sounds.musicEnable = true;

            sounds.SetBackgroundMusic("Sound/NoSuchMusic");
            EngineHost.Step(0.02f);
            Assert.Equal("CollectSound", GameObject.Find("BackgroundMusic").GetComponent<AudioSource>().clip.name);
        }
    }
}
