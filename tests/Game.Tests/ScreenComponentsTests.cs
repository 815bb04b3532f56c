// The first commit's screen components as the screens hold them, played from the start.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class ScreenComponentsTests : IDisposable
{
	const string S = "UI Root/Settings(Clone)";

	public ScreenComponentsTests()
	{
		Session.Start();
	}

	public void Dispose()
	{
		Settings.musicVolume = 1f;
		Settings.soundVolume = 1f;
	}

	[Fact]
	public void MusicFollowsTheMusicSlider()
	{
		Session.Run("click UI Root/MainMenu/Main/Settings", "click " + S + "/PC/Music", "key LeftArrow", "key LeftArrow", "key LeftArrow",
			"click " + S + "/PC/Sound", "key LeftArrow", "key LeftArrow");
		string screen = Session.Screen();
		Assert.Contains("sound  AudioSystem: MainMenu (volume 0.7)\n", screen);   // SoundVolume on the music
		Assert.Contains(": ammoReload (volume 0.8)\n", screen);                   // the test sound, AudioEffectsAdjustVolume
	}
}
