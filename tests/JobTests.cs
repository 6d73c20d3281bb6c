/*
 * Each test starts from Play.NewGame, which resets the engine, clears the prefs and saves only the
 * given values: ints as ints, and coin totals and prices as strings. It then drives the game with
 * host commands through Play.Do and checks objects found by name, shown texts and saved prefs.
 * Sounds, the ad line, vibration and refused clicks come back as printed text, so they are
 * asserted as substrings. Random is seeded to 7 on every start, so each throw lands the same way
 * on every run. The tests run one at a time because they share the static engine, prefs and Screen
 * size.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// One short test for each of the game's jobs, played through the example's scene
public class JobTests
{
    [Fact]
    public void StartUpLaysOutTheCityAndShowsTheSavedHud()
    {
        Play.NewGame(("TotalCoins", "250"), ("StrengthLevel", 3), ("StrengthValue", "133"), ("VibrateBoolean", 1));
        // Right after the first frame the Tap button is not yet shown; it appears only after the
        // wait below.
        Assert.Null(Play.Find("Tap"));

        Play.Do("wait 3", "click Settings");

        Property[] buildings = Object.FindObjectsOfType<Property>();
        Assert.Equal(163, buildings.Length + Object.FindObjectsOfType<BoxCollider2D>().Count(c => c.tag == "Water"));
        // Position minus half the sprite's height is taken as a building's base, and every
        // building must stand at y = -2.6 to one decimal place.
        Assert.All(buildings, b => Assert.Equal(-2.6f, b.transform.position.y - b.GetComponent<SpriteRenderer>().sprite.bounds.extents.y, 1));
        Assert.Equal("$250", Play.Text("Coins"));
        Assert.Equal("Level:3", Play.Text("StrengthLevel"));
        Assert.Equal("$133", Play.Text("StrengthPrice"));
        // VibrateBoolean saved as 1 shows VibrateOff, so 1 means vibration is switched off; sound
        // was never muted, so SoundOn shows.
        Assert.NotNull(Play.Find("SoundOn"));
        Assert.NotNull(Play.Find("VibrateOff"));
        Assert.NotNull(Play.Find("Tap"));
        Assert.Equal(-146f, Play.Find("Power").GetComponent<RectTransform>().anchoredPosition.x, 1);
    }

    [Fact]
    public void TapTossesTheSelectedBall()
    {
        // BallSelectedNumber 3 picks the third ball's sprite, and ShowInstruction 1 skips the
        // first-throw instruction so the toss runs straight to the kickable state.
        Play.NewGame(("BallSelectedNumber", 3), ("ShowInstruction", 1));

        string printed = Play.Do("wait 1", "click Tap");
        Assert.Null(Play.Find("Tap"));
        Assert.Null(Play.Find("TapInstruction"));
        // Clicking Tap hides the button and its hint at once, but the ball leaves eNONE only after
        // the toss has had a second to run.
        Assert.Equal(BallState.eNONE, Play.Ball._BallState);

        printed += Play.Do("wait 1");
        Assert.Contains("sound: throw", printed);
        Assert.Equal(BallState.eFLICKABLE, Play.Ball._BallState);
        Assert.True(Play.Ball._SwipeGesture.mIsFlickable);
        Assert.Equal("Ball3", Play.Ball.GetComponent<SpriteRenderer>().sprite.name);
        // The tossed ball waits left of x = -1 and above y = 0 for the swipe.
        Assert.True(Play.Ball.transform.position.x < -1f && Play.Ball.transform.position.y > 0f);
        // Tapping once saves ShowTapInstruction as 1.
        Assert.Equal(1, PlayerPrefs.GetInt("ShowTapInstruction"));
    }

    [Fact]
    public void FirstThrowShowsTheInstructionUntilTheKick()
    {
        // With ShowInstruction not saved, the first throw pauses on the instruction panel.
        Play.NewGame();

        Play.Do("wait 1", "click Tap", "wait 1.5");
        Vector3 ballAt = Play.Ball.transform.position, handAt = Play.Find("Hand").transform.position;
        Play.Do("wait 0.3");
        Assert.NotNull(Play.Find("InstructionPanel"));
        // During the 0.3 s wait the ball stays put while the hand keeps moving, so the toss is
        // held and only the hint animates.
        Assert.Equal(ballAt, Play.Ball.transform.position);
        Assert.NotEqual(handAt, Play.Find("Hand").transform.position);

        // The kick, the landing and Continue end the first throw. The second toss must then reach
        // eFLICKABLE with no panel, because ShowInstruction is now saved as 1.
        Play.Do("swipe 300 300", "wait 15", "click Continue", "wait 1", "click Tap", "wait 1.5");
        Assert.Null(Play.Find("InstructionPanel"));
        Assert.Equal(1, PlayerPrefs.GetInt("ShowInstruction"));
        Assert.Equal(BallState.eFLICKABLE, Play.Ball._BallState);
    }

    [Fact]
    public void SwipeKicksHarderWithPowerAndStrength()
    {
        // The index level / 20 maps level 0 to slot 0 and level 20 to slot 1.
        float[] speeds = new float[2];
        foreach (int level in new[] { 0, 20 })
        {
            Play.NewGame(("ShowInstruction", 1), ("PowerLevel", level), ("StrengthLevel", level));
            Play.Kick();
            speeds[level / 20] = Play.Ball._rigidBody.velocity.magnitude;
        }
        // Twenty levels of both Power and Strength add more than 10 units of launch speed. The
        // checks below run on the level-20 game, the last one started.
        Assert.True(speeds[1] > speeds[0] + 10f);
        Assert.Equal(BallState.eFLYING, Play.Ball._BallState);
        // Once the ball is kicked, the swipe area's collider is disabled and the border line
        // appears.
        Assert.False(Play.Find("ShootBG").GetComponent<BoxCollider2D>().enabled);
        Assert.NotNull(Play.Find("BorderLine"));

        Vector3 plane = Play.Find("Aeroplane1").transform.position;
        Play.Do("wait 1");
        // After a second in the air the ball's second child is active, the plane has moved, and
        // every camera has followed the ball past x = 1.
        Assert.True(Play.Ball.transform.GetChild(1).gameObject.activeSelf);
        Assert.NotEqual(plane, Play.Find("Aeroplane1").transform.position);
        foreach (string cam in new[] { "Main Camera", "BridgeCam", "BgCam", "BuildingCam" })
            Assert.True(Play.Find(cam).transform.position.x > 1f, cam);
    }

    [Fact]
    public void FlightShowsDistanceProgressAndHeightComment()
    {
        // A high Strength with the steep swipe 100 300 sends the ball high enough for a height
        // comment.
        Play.NewGame(("ShowInstruction", 1), ("StrengthLevel", 80));

        Play.Kick("swipe 100 300");
        Play.Do("wait 3");
        // The score is five metres per world unit of x, truncated: x = 12.4 gives 62 m.
        int distance = (int)(Play.Ball.transform.position.x * 5);
        Assert.Equal(distance + " m", Play.Text("Score"));
        // The progress bar fills by 0.002 per metre, so it is full at 500 m; 62 m gives 0.124.
        Assert.Equal(distance * 0.002f, Play.Find("ProgressFill").GetComponent<UnityEngine.UI.Image>().fillAmount, 2);
        Assert.True(Play.Find("BallSprite").transform.localScale.x > 0f);
        Assert.Equal("Nice", Play.Find("CommentText").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.True(Play.Find("CommentText").transform.localPosition.x < Screen.width);

        Play.Do("wait 5");
        // After the landing the peak height is saved as BestHeight, which is 160 for this seeded
        // throw.
        Assert.Equal(160, PlayerPrefs.GetInt("BestHeight"));
    }

    [Fact]
    public void LandingSavesTheBestDistanceAndShowsTheResult()
    {
        Play.NewGame(("ShowInstruction", 1), ("PowerLevel", 30), ("StrengthLevel", 30));

        string printed = Play.Kick();
        // Stepping 0.02 s at a time stops on the first frame whose output holds the hit sound, so
        // the bounciness is read right at the first hit.
        while (!printed.Contains("sound: hit"))
            printed += Play.Do("wait 0.02");
        Assert.Equal(0.1f, Play.Ball.physicsMat.bounciness, 3);
        printed += Play.Do("wait 15");
        int best = PlayerPrefs.GetInt("BestDistance");
        // Vibration is on by default, so this landing prints vibrate. The second game below saves
        // VibrateBoolean 1, and nothing prints it.
        Assert.Contains("vibrate", printed);
        Assert.True(best > 600);
        Assert.Equal(best, PlayerPrefs.GetInt("TempDist"));
        // LevelProgressScore is the best rounded down to a multiple of 500 by integer division:
        // 730 gives 500.
        Assert.Equal(best / 500 * 500, PlayerPrefs.GetInt("LevelProgressScore"));
        Assert.Equal("New Best\nDistance\n" + best + " m", Play.Text("DistanceText"));
        Assert.Equal(0f, Play.Find("DestinationPanel").transform.position.y, 1);

        Play.NewGame(("ShowInstruction", 1), ("PowerLevel", 30), ("StrengthLevel", 30), ("VibrateBoolean", 1));
        Assert.DoesNotContain("vibrate", Play.Throw());
    }

    [Fact]
    public void WaterSinksTheBallAndEndsTheThrow()
    {
        // Level 60 for both Power and Strength sends the seeded throw into the water.
        Play.NewGame(("ShowInstruction", 1), ("PowerLevel", 60), ("StrengthLevel", 60));

        string printed = Play.Throw();
        Assert.Contains("sound: water", printed);
        // The sunk ball's body turns Static, and the distance reached before the water is still
        // saved and shown.
        Assert.Equal(RigidbodyType2D.Static, Play.Ball._rigidBody.bodyType);
        Assert.True(PlayerPrefs.GetInt("TempDist") > 0);
        Assert.EndsWith(PlayerPrefs.GetInt("TempDist") + " m", Play.Text("DistanceText"));
    }

    [Theory]
    [InlineData("wait 0")]
    [InlineData("swipe -300 100")]
    public void MissEndsTheThrowAtZero(string kick)
    {
        // A toss left with no swipe and a backward swipe both count as a miss. The saved best of
        // 100 must survive either one.
        Play.NewGame(("ShowInstruction", 1), ("BestDistance", 100));

        Play.Throw(kick);
        Assert.Equal(0, PlayerPrefs.GetInt("TempDist"));
        Assert.Equal(100, PlayerPrefs.GetInt("BestDistance"));
        Assert.NotNull(Play.Find("ResultScreen"));
        // A miss goes straight to the result screen with no destination panel.
        Assert.Null(Play.Find("DestinationPanel"));
    }

    [Theory]
    [InlineData("Equip", 2)]
    [InlineData("Cancel", 1)]
    public void NewBestPast600UnlocksABall(string choice, int selected)
    {
        // Level 30 for both lands past 600 m from a best of zero, which unlocks ball 2 before the
        // result screen is shown.
        Play.NewGame(("ShowInstruction", 1), ("PowerLevel", 30), ("StrengthLevel", 30));

        Play.Throw();
        Assert.NotNull(Play.Find("BallUnlockedPanel"));
        Assert.Null(Play.Find("ResultScreen"));
        Assert.Equal("Ball2", Play.Find("NewBall").GetComponent<SpriteRenderer>().sprite.name);

        // Equip selects the new ball (2), while Cancel keeps the default ball (1). Either choice
        // closes the panel and brings the result popup to y = 0.
        Play.Do("click " + choice, "wait 1");
        Assert.Equal(selected, PlayerPrefs.GetInt("BallSelectedNumber"));
        Assert.Null(Play.Find("BallUnlockedPanel"));
        Assert.Equal(0f, Play.Find("ResultPopup").transform.localPosition.y, 1);
    }

    [Fact]
    public void ContinueAddsTheDistanceToTheCoinsAndResetsTheBall()
    {
        // Coins are saved as the string "40", and Continue adds this throw's metres to them.
        Play.NewGame(("ShowInstruction", 1), ("PowerLevel", 20), ("StrengthLevel", 20), ("TotalCoins", "40"));

        Play.Throw();
        int distance = PlayerPrefs.GetInt("TempDist");
        Play.Do("click Continue", "wait 1.5");
        Assert.Equal("$" + (40 + distance), Play.Text("Coins"));
        Assert.Null(Play.Find("ResultScreen"));
        // Continue returns the ball to (0, -0.5) in eNONE and the main camera to (0, 0, -10).
        Assert.Equal(new Vector3(0f, -0.5f, 0f), Play.Ball.transform.position);
        Assert.Equal(BallState.eNONE, Play.Ball._BallState);
        Assert.Equal(new Vector3(0f, 0f, -10f).ToString(), Play.Find("Main Camera").transform.position.ToString());
        // The best-distance flag sits at metres / 5 in x, the inverse of the score's five metres
        // per unit: 300 m puts it at 60.
        Assert.Equal(distance / 5, (int)Play.Find("MaxDistanceFlag").transform.position.x);
        Assert.Equal("Best\nDistance\n" + distance + " m", Play.Text("BestDistanceText"));
        Assert.NotNull(Play.Find("Tap"));
    }

    [Fact]
    public void UpgradesCostCoinsAndBounceMakesTheBallBouncier()
    {
        // The 300 coins pay for Strength at level 0 and Bounce at 200, leaving $0, so Strength's
        // first price is 100. Each buy raises the price by a tenth here, 100 to 110 and 200 to
        // 220.
        Play.NewGame(("TotalCoins", "300"), ("ShowInstruction", 1), ("BounceLevel", 11), ("BounceValue", "200"));

        Play.Do("wait 1", "click Strength", "click Bounce");
        Assert.Equal("Level:1", Play.Text("StrengthLevel"));
        Assert.Equal("$110", Play.Text("StrengthPrice"));
        Assert.Equal("Level:12", Play.Text("BounceLevel"));
        Assert.Equal("$220", Play.Text("BouncePrice"));
        Assert.Equal("$0", Play.Text("Coins"));

        Play.Do("click Tap", "wait 1");
        // At Bounce level 12 the tossed ball gets a bounciness of 0.32.
        Assert.Equal(0.32f, Play.Ball.physicsMat.bounciness, 3);
    }

    [Fact]
    public void VideoUpgradeIsFreeAfterTheAd()
    {
        // With no coins, clicking Power runs the video offer. The VideoAdsPlugin used here prints
        // its line and answers "true" at once, so the level rises to 1, the coins stay at $0 and
        // the offer goes away.
        Play.NewGame();

        string printed = Play.Do("wait 1", "click Power");
        Assert.Contains("video ad: watched", printed);
        Assert.Equal(1, PlayerPrefs.GetInt("PowerLevel"));
        Assert.Equal("$0", Play.Text("Coins"));
        Assert.Null(Play.Find("PowerVideo"));
    }

    [Fact]
    public void BallSelectionTakesOnlyUnlockedBalls()
    {
        // BallUnlock2 saved as 2 unlocks the second ball, while the third stays locked.
        Play.NewGame(("ShowInstruction", 1), ("BallUnlock2", 2));

        Play.Do("wait 1", "click Balls", "wait 0.5");
        Assert.Equal(0f, Play.Find("BallsPage").transform.localPosition.y, 1);
        // Clicking the locked Ball3 leaves the selection at 1.
        Play.Do("click Ball3");
        Assert.Equal(1, PlayerPrefs.GetInt("BallSelectedNumber"));
        Play.Do("click Ball2", "wait 1.5");
        Assert.Equal(2, PlayerPrefs.GetInt("BallSelectedNumber"));
        Assert.Null(Play.Find("BallSelection"));

        Play.Do("click Tap", "wait 1");
        Assert.Equal("Ball2", Play.Ball.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void SettingsMuteAndStopVibrationAcrossARestart()
    {
        Play.NewGame();

        // Clicking SoundOn mutes the sound and clicking VibrateOn switches vibration off. Both
        // must persist through Restart, which reloads the scene but keeps the saved prefs.
        Play.Do("wait 1", "click Settings", "click SoundOn", "click VibrateOn", "click SettingsBack");
        Assert.Null(Play.Find("SettingsPanel"));
        Play.Restart();

        Assert.True(Play.Find("Main Camera").GetComponent<AudioSource>().mute);
        Assert.Equal(1, PlayerPrefs.GetInt("VibrateBoolean"));
        // While the source is muted, PlayOneShot prints nothing, so a whole toss emits no sound
        // line.
        Assert.DoesNotContain("sound:", Play.Do("wait 1", "click Tap", "wait 1", "click Settings"));
        Assert.NotNull(Play.Find("SoundOff"));
        Assert.NotNull(Play.Find("VibrateOff"));
    }

    [Fact]
    public void FpsTextShowsTheFrameRate()
    {
        Play.NewGame();
        Play.Do("wait 2");
        Assert.Equal("FPS: 60", Play.Text("FPS"));
    }

    [Fact]
    public void MeshOutsideTheCameraIsHidden()
    {
        Play.NewGame(("ShowInstruction", 1));
        // The mesh renderer is fetched once and then read after each step.
        MeshRenderer mesh = Play.Find("ViewLimitMesh").GetComponent<MeshRenderer>();

        Play.Do("wait 1");
        Assert.True(mesh.enabled);
        Play.Do("click Tap", "wait 1.5", "swipe 300 300", "wait 2");
        // After the kick sends the camera away with the ball, the mesh's renderer is disabled.
        Assert.False(mesh.enabled);
    }

    [Fact]
    public void TouchClosesThePanel()
    {
        Play.NewGame();
        Play.Do("touch ThemePanel");
        Assert.Null(Play.Find("ThemePanel"));
    }

    [Fact]
    public void RestingCameraKeepsItsWidthOnAnyScreen()
    {
        // Screen is shared static state, so the 1920×1080 size is put back even if the assertion
        // fails.
        try
        {
            Screen.width = 1024;
            Screen.height = 768;
            Play.NewGame();
            Play.Do("wait 1");
            // The kept width is 2·3·16/9 ≈ 10.67 units. At 1024×768 the aspect is 1.333, and 10.67
            // / (2 · 1.333) = 4; at 1920×1080 the same width gives 3.
            Assert.Equal(4f, Play.Find("Main Camera").GetComponent<Camera>().orthographicSize, 3);
        }
        finally
        {
            Screen.width = 1920;
            Screen.height = 1080;
        }
    }
}
