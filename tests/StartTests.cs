// The start, the saved profile and its integrity stamp.
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstLaunchMakesAndSavesAProfileThatALaterLaunchLoads()
    {
        // With no folder given, Launch creates a new temporary save folder, so this is a first
        // launch with no profile on disk.
        string save = TestGame.Launch();
        string screen = TestGame.Run("wait 3", "show");

        Assert.Contains("Level: 1\n", screen);
        Assert.Contains("Experience: 1/112\n", screen);
        Assert.Contains("Credits: 100\n", screen);
        Assert.Contains("Hearts: 3\n", screen);
        Assert.Contains("Gems: 0\n", screen);
        // Exceptions gathers every logged entry of type Exception, so this checks that nothing
        // threw while starting and running the commands.
        Assert.Empty(TestGame.Exceptions);
        Assert.True(File.Exists(Path.Combine(save, "binary.wm")));

        gameController.savPlayerStats["credits"] = 40;
        saveLoadManager.savePlayer();
        // Launch resets the game's statics to their first values before starting, so 40 can only
        // come from the file that savePlayer wrote.
        TestGame.Launch(save);
        Assert.Equal(40, gameController.savPlayerStats["credits"]);
    }

    [Fact]
    public void ASaveChangedByHandIsRefusedForAFreshProfile()
    {
        string save = TestGame.Launch();
        gameController.savPlayerStats["credits"] = 40;
        saveLoadManager.savePlayer();
        // The same save with its credits changed and the stamp left as it was.
        gameController.savPlayerStats["credits"] = 5000;
        using (FileStream file = new FileStream(Path.Combine(save, "binary.wm"), FileMode.Create))
        {
            // The file is overwritten directly instead of through savePlayer, so the stamp from
            // the earlier savePlayer call no longer matches.
            new BinaryFormatter().Serialize(file, new playerData());
        }
        TestGame.Launch(save);
        // 100 is the credits a fresh profile starts with, as the first test shows.
        Assert.Equal(100, gameController.savPlayerStats["credits"]);
    }
}
