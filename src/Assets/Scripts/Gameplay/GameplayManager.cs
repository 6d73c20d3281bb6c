/*
 * Keeps a singleton and, in Awake, seeds PlayerPrefs with a new player's starting values only for
 * keys not yet present, so saved progress is kept. Coins and the three upgrade costs are stored as
 * numeric strings because GameplayHUD reads them with long.Parse; Start caps the frame rate at 60.
 */
using UnityEngine;

public class GameplayManager : MonoBehaviour
{
    public GameplayHUD _GameplayHUD;
    private static GameplayManager mInstance = null;


    void Awake()
    {
        // Each Awake overwrites the instance, so the last one loaded is returned.
        mInstance = this;
        // A new player's starting values
        if (!PlayerPrefs.HasKey("TotalCoins"))
            PlayerPrefs.SetString("TotalCoins", "0");
        if (!PlayerPrefs.HasKey("PowerValue"))
            PlayerPrefs.SetString("PowerValue", "100");
        if (!PlayerPrefs.HasKey("StrengthValue"))
            PlayerPrefs.SetString("StrengthValue", "100");
        if (!PlayerPrefs.HasKey("BounceValue"))
            PlayerPrefs.SetString("BounceValue", "100");
        if (!PlayerPrefs.HasKey("BallSelectedNumber"))
            PlayerPrefs.SetInt("BallSelectedNumber", 1);
        // Ball 1 stores 1, the value OnBallButtonClicked needs to treat it as unlocked.
        if (!PlayerPrefs.HasKey("BallUnlock1"))
            PlayerPrefs.SetInt("BallUnlock1", 1);
    }

    void Start()
    {
        Application.targetFrameRate = 60;
    }

    public static GameplayManager Instance
    {
        get { return mInstance; }
    }


}
