using UnityEngine;

public class GameplayManager : MonoBehaviour
{
    public GameplayHUD _GameplayHUD;
    private static GameplayManager mInstance = null;


    void Awake()
    {
        mInstance = this;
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
