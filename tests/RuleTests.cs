/*
 * Each test starts from chosen saved prefs through Play.NewGame and checks the thresholds the
 * upgrade, unlock and kick jobs depend on. It reads both the saved prefs and what the screen
 * shows, such as texts, lock icons and whether a button is interactable. A click the host refuses
 * comes back from Play.Do as "can't click NAME".
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The rules and branches the jobs rest on
public class RuleTests
{
    [Fact]
    public void UpgradePriceRisesFivePercentFromLevel50AndStopsAtTheMax()
    {
        // Buying Strength from level 49 to 50 at 1000 makes the next price 1000 × 1.05 = 1050.
        // Buying Power from level 129 reaches 130, the maximum.
        Play.NewGame(("TotalCoins", "5000"), ("StrengthLevel", 49), ("StrengthValue", "1000"), ("PowerLevel", 129), ("PowerValue", "2000"), ("ShowInstruction", 1));

        Play.Do("wait 1", "click Strength", "click Power");
        Assert.Equal("1050", PlayerPrefs.GetString("StrengthValue"));
        Assert.Equal(130, PlayerPrefs.GetInt("PowerLevel"));
        Assert.NotNull(Play.Find("PowerMax"));
        Assert.Null(Play.Find("PowerPrice"));
        // At the maximum, PowerMax replaces the price, the button turns non-interactable and the
        // host refuses the click.
        Assert.False(Play.Find("Power").GetComponent<Button>().interactable);
        Assert.Contains("can't click Power", Play.Do("click Power"));
    }

    [Fact]
    public void ButtonIsLockedWhileTheCoinsFallShort()
    {
        // An upgrade costs 100 at level 1 here, so one Bounce buy takes 150 down to $50. That is
        // below the next prices, so both Bounce and Strength lock.
        Play.NewGame(("TotalCoins", "150"), ("ShowInstruction", 1), ("PowerLevel", 1), ("StrengthLevel", 1), ("BounceLevel", 1));

        Play.Do("wait 1");
        Assert.True(Play.Find("Bounce").GetComponent<Button>().interactable);
        Assert.Null(Play.Find("BounceLock"));

        Play.Do("click Bounce");
        Assert.False(Play.Find("Bounce").GetComponent<Button>().interactable);
        Assert.NotNull(Play.Find("BounceLock"));
        Assert.Contains("can't click Strength", Play.Do("click Strength"));
        Assert.Equal("$50", Play.Text("Coins"));
    }

    [Fact]
    public void UnwatchedVideoOfferLapsesAfterTwoThrows()
    {
        Play.NewGame(("ShowInstruction", 1));
        // A Tap followed by 5 s with no swipe is a miss, and Continue returns the game to the
        // start.
        string[] missedThrow = { "click Tap", "wait 5", "click Continue", "wait 1.5" };

        Play.Do("wait 1");
        Play.Do(missedThrow);
        // After one missed throw the Power video offer is still shown. After the second it lapses,
        // Power stays locked with no coins, and the offer moves to Strength.
        Assert.NotNull(Play.Find("PowerVideo"));
        Play.Do(missedThrow);
        Assert.Null(Play.Find("PowerVideo"));
        Assert.False(Play.Find("Power").GetComponent<Button>().interactable);
        Assert.NotNull(Play.Find("StrengthVideo"));
    }

    [Fact]
    public void BestPastEach600UnlocksBallsAndEach500MovesTheLevelProgress()
    {
        Play.NewGame(("ShowInstruction", 1), ("PowerLevel", 55), ("StrengthLevel", 45));

        Play.Throw();
        int best = PlayerPrefs.GetInt("BestDistance");
        // Each 600 m of best unlocks the next ball, so 1200–1799 reaches balls 2 and 3 but not
        // ball 4 at 1800. Each unlock saves its own number, and the latest one, 3, becomes the
        // new-ball index.
        Assert.InRange(best, 1200, 1799);
        Assert.Equal(2, PlayerPrefs.GetInt("BallUnlock2"));
        Assert.Equal(3, PlayerPrefs.GetInt("BallUnlock3"));
        Assert.Equal(0, PlayerPrefs.GetInt("BallUnlock4"));
        Assert.Equal(3, PlayerPrefs.GetInt("NewBallUnlockedIndex"));
        Assert.Equal(best / 500 * 500, PlayerPrefs.GetInt("LevelProgressScore"));

        Play.Do("click Cancel", "click Continue", "wait 1.5");
        // With a best of 1500, the bar runs from 1500 to 2000, the 500 m band that holds the best.
        Assert.Equal((best / 500 * 500).ToString(), Play.Text("ProgressFrom"));
        Assert.Equal((best / 500 * 500 + 500).ToString(), Play.Text("ProgressTo"));
    }

    [Fact]
    public void ThrowShortOfTheBestUnlocksNothing()
    {
        // This throw can't beat a saved best and progress of 5000. The text drops "New Best",
        // nothing unlocks and the result screen opens directly.
        Play.NewGame(("ShowInstruction", 1), ("PowerLevel", 30), ("StrengthLevel", 30), ("BestDistance", 5000), ("LevelProgressScore", 5000));

        Play.Throw();
        int distance = PlayerPrefs.GetInt("TempDist");
        Assert.Equal("Distance\n" + distance + " m", Play.Text("DistanceText"));
        Assert.Equal(5000, PlayerPrefs.GetInt("BestDistance"));
        Assert.Equal(0, PlayerPrefs.GetInt("BallUnlock2"));
        Assert.NotNull(Play.Find("ResultScreen"));
    }

    [Fact]
    public void SwipeTooShortDoesNotKick()
    {
        Play.NewGame(("ShowInstruction", 1));

        // A 20 by 20 swipe is too short to kick: the ball stays eFLICKABLE and the swipe area
        // keeps its collider for another try.
        Play.Do("wait 1", "click Tap", "wait 1.2", "swipe 20 20");
        Assert.Equal(BallState.eFLICKABLE, Play.Ball._BallState);
        Assert.True(Play.Find("ShootBG").GetComponent<BoxCollider2D>().enabled);
    }
}
