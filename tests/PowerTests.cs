// Powers held on a board slot, and powers used from the power bar.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Tests on seeded rounds covering powers that the advantage talent puts on a board slot and that
/// are used by holding the slot, and powers tapped from the power bar, along with their cost in
/// power cells.
/// </summary>
public class PowerTests
{
    /// <summary>
    /// Reread on each use because each launch makes a new controller.
    /// </summary>
    static gameController Gc => gameController.gameControllerScript;

    /// <summary>A level-1 profile with these talents (tutorials done) made through the save path, launched.</summary>
    static void Profile(string talents, Action more = null)
    {
        TestGame.LaunchProfile(() =>
        {
            // Sets every savFitueValues entry to 1 before the talents are applied; the more action
            // runs last, so it can override any of these values.
            foreach (string key in gameController.savFitueValues.Keys.ToList()) gameController.savFitueValues[key] = 1;
            // RemoveEmptyEntries means that an empty or double-spaced talents string adds no blank
            // talent.
            foreach (string talent in talents.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                gameController.savSkilltree[talent] = 1;
                // A talent gets a single charge only when it already has a savPowerBagCharges
                // entry.
                if (gameController.savPowerBagCharges.ContainsKey(talent)) gameController.savPowerBagCharges[talent] = 1;
            }
            more?.Invoke();
        });
    }

    /// <summary>
    /// PLAY, the clue, Go, with seeded draws: seed 3 picks "IN" and lays it out as I at 0,1 and N at 1,1;
    /// seed 12 makes the "advantage" talent's first draw (99 of 100) a power on emptyTile0, the second (33) none.
    /// </summary>
    static void Play()
    {
        UnityEngine.Random.InitState(3);
        TestGame.Run("wait 3", "click PlayButton");
        // The seed is set again before each step that draws, so the word pick and its layout each
        // start from seed 3 whatever drew in between.
        UnityEngine.Random.InitState(3);
        TestGame.Run("wait 10");
        // Seed 12 goes in just before Go, where the advantage talent makes its two draws.
        UnityEngine.Random.InitState(12);
        TestGame.Run("click GoButton", "wait 1");
    }

    static string At(GameObject go)
    {
        Vector3 p = go.transform.localPosition;
        // Positions are rounded to whole cells and written as "x,y", the form the drag and hold
        // commands take; for example, (-0.9999, 1.0001) gives "-1,1".
        return Math.Round(p.x) + "," + Math.Round(p.y);
    }

    static GameObject Slot(int i) => Gc.emptyTiles[i];

    static bool Beside(GameObject a, GameObject b)
    {
        Vector3 d = a.transform.localPosition - b.transform.localPosition;
        // Only orthogonal neighbours pass. An offset of (0,1) gives a distance of 1 and a product
        // of 0, while a diagonal (1,1) gives a distance of 2 and fails.
        return Math.Round(Math.Abs(d.x) + Math.Abs(d.y)) == 1 && Math.Round(d.x * d.y) == 0;
    }

    /// <summary>Slides a letter into an empty slot beside it; true when that took a move.</summary>
    static bool SlideWorks()
    {
        int moves = gameController.totalMoves;
        // Pairs each letter with every active empty slot next to it and takes the first pair;
        // First throws when no letter can move, which fails the calling test.
        var (letter, slot) = Gc.letterObjects.SelectMany(l => Gc.emptyTiles.Where(e => e.activeSelf && Beside(l, e)).Select(e => (l, e))).First();
        string slotAt = At(slot);
        TestGame.Run("drag " + At(letter) + " " + slotAt, "wait 1");
        // A slide counts only when it used exactly one move and the letter now stands on the
        // slot's cell.
        return gameController.totalMoves == moves - 1 && At(letter) == slotAt;
    }

    [Fact]
    public void APowerGivenAtTheStartIsHeldOverHalfASecondForAnExtraMove()
    {
        Profile("advantage extraintellect");
        Play();
        // The show output names the power, its slot and that slot's cell.
        Assert.Contains("power on emptyTile0 (" + At(Slot(0)) + "): extraintellect", TestGame.Run("show"));

        // A 0.3 s hold is under the half-second threshold, so the moves stay at the round's
        // starting 13.
        TestGame.Run("hold " + At(Slot(0)) + " 0.3", "wait 2");
        Assert.Equal(13, gameController.totalMoves);
        // At 0.6 s the hold acts: extraintellect raises the moves from 13 to 14 and leaves the
        // slot empty.
        TestGame.Run("hold " + At(Slot(0)) + " 0.6", "wait 2");

        Assert.Equal(14, gameController.totalMoves);
        Assert.DoesNotContain("power on", TestGame.Run("show"));
        Assert.True(SlideWorks());
        Assert.Empty(TestGame.Exceptions);
    }

    [Theory]
    [InlineData("longswap")]
    [InlineData("unravel")]
    [InlineData("switch")]
    public void APowerHeldThenUsedOnALetterMovesItForOneMove(string power)
    {
        Profile("advantage " + power);
        Play();
        GameObject slot = Slot(0), first = Gc.letterObjects[0], second = Gc.letterObjects[1];
        string slotAt = At(slot), firstAt = At(first), secondAt = At(second);
        Assert.Equal(("0,1", "1,1"), (firstAt, secondAt));   // the seeded layout

        // Holding the slot arms the power, and dragging the first letter onto the second uses it;
        // that spends one move, from 13 to 12.
        TestGame.Run("hold " + slotAt + " 0.6", "drag " + firstAt + " " + secondAt, "wait 1");

        Assert.Equal(12, gameController.totalMoves);
        // longswap trades the first letter with the slot, switch trades the two letters, and
        // unravel leaves on the first letter's cell a letter matching the word's second character,
        // N for "IN".
        if (power == "longswap") Assert.Equal((slotAt, firstAt), (At(first), At(slot)));
        if (power == "switch") Assert.Equal((secondAt, firstAt), (At(first), At(second)));
        if (power == "unravel") Assert.Contains(Gc.letterObjects, l => At(l) == firstAt && l.name[0] == gameController.wordOri[1]);
        Assert.True(SlideWorks());
        Assert.Empty(TestGame.Exceptions);
    }

    [Fact]
    public void RevealUsedOnALetterAlreadyInPlaceLeavesItAndSlidesGoOn()
    {
        Profile("advantage unravel");
        Play();
        GameObject first = Gc.letterObjects[0];
        TestGame.Run("drag 0,1 -1,1", "wait 3");    // I in its place, green in easy mode

        // Dragging the letter onto its own cell applies unravel to a letter already placed; the
        // letter must stay at -1,1.
        TestGame.Run("hold " + At(Slot(0)) + " 0.6", "drag -1,1 -1,1", "wait 1");

        Assert.Equal("-1,1", At(first));
        Assert.True(SlideWorks());
        Assert.Empty(TestGame.Exceptions);
    }

    [Theory]
    [InlineData("extratile", "   0  _  _  _\n")]           // the extra slot, for 10 s
    [InlineData("powerexchange", "slot emptyTile1 (0,0) looks like ")]
    [InlineData("powerswap", "power on emptyTile0")]       // refilled, for 5 s
    public void APowerHeldActsAtOnceAndSlidesGoOn(string power, string shown)
    {
        Profile("advantage " + power);
        Play();

        // The show output taken one second after the 0.6 s hold must already contain the power's
        // effect.
        Assert.Contains(shown, TestGame.Run("hold " + At(Slot(0)) + " 0.6", "wait 1", "show"));
        TestGame.Run("wait 10");

        // After ten more seconds the extra slot from extratile is gone again, so three slots are
        // active as at the start, and none of these powers spent a move.
        Assert.Equal(3, Gc.emptyTiles.Count(e => e.activeSelf));
        Assert.Equal(13, gameController.totalMoves);
        Assert.True(SlideWorks());
        Assert.Empty(TestGame.Exceptions);
    }

    [Theory]
    [InlineData("longswap", 12)]          // put on the slot, then used on the letter touched
    [InlineData("extratile", 13)]
    [InlineData("powerexchange", 13)]
    [InlineData("powerswap", 13)]
    public void ABarPowerIsUsedOnTheTappedSlotAndSlidesGoOn(string power, int movesLeft)
    {
        Profile(power);
        Play();

        TestGame.Run("tap PowerSlot0", "tap emptyTile1", "drag 0,1 1,1", "wait 11");

        Assert.Equal(movesLeft, gameController.totalMoves);
        Assert.Equal(9, gameController.savPlayerInventory["battery"]);
        Assert.True(SlideWorks());
        Assert.Empty(TestGame.Exceptions);
    }

    [Theory]
    [InlineData("1daypower", 0, 10)]
    [InlineData("7daypower", -8, 9)]      // bought 8 days ago: over
    [InlineData("powerfree", 0, 10)]      // a free power held first
    public void ABarPowerCostsAPowerCellUnlessFreeOrADayPowerIsOwned(string owned, int boughtDaysAgo, int cellsLeft)
    {
        // For powerfree, the profile also has advantage, so seed 12 puts a power on emptyTile0 to
        // be held first; for a day power, the purchase flag and a yyyyMMddHHmm timer are set.
        Profile(owned == "powerfree" ? "extraintellect powerfree advantage" : "extraintellect", () =>
        {
            if (!owned.EndsWith("daypower")) return;
            gameController.savPurchaseDict[owned] = 1;
            // The timer holds the purchase time: 0 days back is inside the period, so the cells
            // stay at 10; 8 days back is past seven days, so one cell is charged, from 10 to 9.
            gameController.savTimers[owned] = DateTime.Now.AddDays(boughtDaysAgo).ToString("yyyyMMddHHmm");
        });
        Play();
        if (owned == "powerfree") TestGame.Run("hold " + At(Slot(0)) + " 0.6", "wait 2");

        // PowerSlot0 holds extraintellect, described as Extra Move, and tapping emptyTile1 applies
        // it, raising the moves from 13 to 14.
        Assert.Contains("PowerDescription: |Extra Move|", TestGame.Run("tap PowerSlot0", "show"));
        TestGame.Run("tap emptyTile1", "wait 2");

        Assert.Equal(14, gameController.totalMoves);
        Assert.Equal(cellsLeft, gameController.savPlayerInventory["battery"]);
        Assert.Empty(TestGame.Exceptions);
    }

    [Theory]
    [InlineData("extraintellect")]
    [InlineData("longswap unravel switch extraintellect extratile")]   // more powers than the bar's 4
    public void EveryLockedSlotShowsItsMessage(string talents)
    {
        Profile(talents);
        Play();
        Text message = Gc.lockPopUpMessage.GetComponent<Text>();
        // A slot counts as locked when its image's sprite is named "lock", and at least one slot
        // must be locked.
        var locked = Gc.powerBagLocks.Where(s => s.GetComponent<Image>().sprite.name == "lock").ToList();
        Assert.NotEmpty(locked);
        foreach (GameObject slot in locked)
        {
            // The message is cleared before each tap, so each "Locked!" can only come from that
            // tap.
            message.text = "";
            TestGame.Run("tap " + slot.name);
            Assert.Equal("Locked!", message.text);
        }
    }

    [Fact]
    public void WithNoPowerCellsTheBarOpensTheAdPopUpAndItsStoreOffer()
    {
        Profile("extraintellect", () => gameController.savPlayerInventory["battery"] = 0);
        Play();
        // With no cells left, the show output marks PowerSlot0 with battery.
        Assert.Contains("PowerSlot0 battery", TestGame.Run("show"));

        TestGame.Run("tap PowerSlot0", "wait 1");
        Assert.True(Gc.adPop.activeSelf);
        // Buying from the ad pop-up opens the store and hides the board; the moves stay at 13
        // because no power was used.
        TestGame.Run("click AdPopBuyButton", "wait 1");

        Assert.True(Gc.store.activeSelf);
        Assert.False(Gc.letterBoard.activeSelf);
        Assert.Equal(13, gameController.totalMoves);
        Assert.Empty(TestGame.Exceptions);
    }
}
