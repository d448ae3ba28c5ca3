// Job 22: iOS (UNITY_PLATFORM=IPhonePlayer): Game Center, iCloud and the native bridge (stubs/ios).
using System;
using System.IO;
using Xunit;

public class IosTests : IDisposable
{
    readonly string icloud = TestGame.NewFolder();

    public IosTests()
    {
        Environment.SetEnvironmentVariable("UNITY_PLATFORM", "IPhonePlayer");
        Environment.SetEnvironmentVariable("IOS_ICLOUD_PATH", icloud);
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("UNITY_PLATFORM", null);
        Environment.SetEnvironmentVariable("IOS_ICLOUD_PATH", null);
    }

    [Fact]
    public void ICloudCopyPushedOnPlayIsAdoptedByAFreshInstallAfterGameCenterSignIn()
    {
        TestGame.Launch();
        gameController.savPlayerStats["level"] = 5;
        TestGame.Run("wait 2", "click PlayButton", "wait 1");
        Assert.True(File.Exists(Path.Combine(icloud, "icloud-save")));

        TestGame.Launch();
        string screen = TestGame.Run("wait 3", "show");

        Assert.True(UnityEngine.Social.localUser.authenticated);
        Assert.Contains("Level: 5\n", screen);
        Assert.Empty(TestGame.Exceptions);
    }

    [Fact]
    public void BridgeCallsGetTheIosSideAnswers()
    {
        string apps = TestGame.NewFolder();
        foreach (string name in new[] { "XDG_CONFIG_HOME", "XDG_DATA_HOME", "XDG_DATA_DIRS" })
        {
            Environment.SetEnvironmentVariable(name, apps);
        }
        try
        {
            TestGame.Launch();
            Assert.Equal("Yelp installed: 0\n", TestGame.Run("ios yelp"));
            File.WriteAllText(Path.Combine(apps, "mimeapps.list"), "[Default Applications]\nx-scheme-handler/yelp=yelp.desktop\n");
            Assert.Equal("Yelp installed: 1\n", TestGame.Run("ios yelp"));

            Assert.Equal("Message from iOS: hello Xcode\n", TestGame.Run("ios xcode hello Xcode", "ios message"));

            gameController.isMultiplayerGame = true;
            Assert.Equal("Message from iOS: leaving the match\n", TestGame.Run("ios leave", "ios message"));
            Assert.False(gameController.isMultiplayerGame);
        }
        finally
        {
            foreach (string name in new[] { "XDG_CONFIG_HOME", "XDG_DATA_HOME", "XDG_DATA_DIRS" })
            {
                Environment.SetEnvironmentVariable(name, null);
            }
        }
    }
}
