/*
 * Runs one throw of the ball, from reset to the result screen. Start records the spawn and shadow
 * positions and calls ResetBall, which restores physics, cameras, the trail and the distance and
 * progress UI from PlayerPrefs. BallJump swaps in the chosen sprite, and after a random delay
 * CreateBall launches the ball in the eFLICKABLE state; the eFLYING state is read here but not set
 * in this class. While flying, Update turns x into a score of x times 5 metres, fills the progress
 * bar, scales the child sprite by camera distance and records height milestones. The trigger and
 * collision callbacks end the throw; OnBallStopped saves the best distance, unlocks balls and
 * raises level progress, and OnGameOver slides in the result screen unless a new-ball unlock is
 * pending.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BallManager : MonoBehaviour
{
    public static BallManager mInstance;
    public GameObject _aeroplaneObject1, _aeroplaneObject2;
    public BallState _BallState;
    public Rigidbody2D _rigidBody;
    public SwipeGesture _SwipeGesture;
    public Transform _Shadow;
    public GameObject[] _Trails;
    public Sprite[] _sprits;
    public GameObject _DestinationPanel;
    public GameObject _BestScorePanel;
    public GameObject _MaxDistanceObj;
    public GameObject _InstructionColliderObj;
    public GameObject _BorderLineObject, _CommentText;
    /// <summary>
    /// Captured once in Start; ResetBall moves the ball back here before every throw.
    /// </summary>
    private Vector3 mInitialPos;
    /// <summary>
    /// Only its starting value comes from the shadow; Update overwrites all three components every
    /// frame.
    /// </summary>
    private Vector3 mShadowPos;

    public GameObject _BalloonBlast;
    public GameObject _ShootBG;
    public Image _scoreProgressBG;
    public PhysicsMaterial2D physicsMat;
    public GameObject _GroundHitParticle;
    public GameObject _waterParticle;
    public GameObject _propertyParticle;
    /// <summary>
    /// Converts world x into displayed metres, so x = 14.2 gives (int)71 m; dividing a stored
    /// BestDistance by it turns metres back into world x for placing markers.
    /// </summary>
    float scoreMultiplier = 5f;

    /// <summary>
    /// Integer height milestones compared with the truncated world y; BestHeight is only ever saved
    /// as 160, 240 or 320.
    /// </summary>
    int[] _heightMarks = { 80, 160, 240, 320 };

    /// <summary>
    /// Lets only the first "Property" trigger of a throw spawn particles and vibrate; ResetBall
    /// clears it.
    /// </summary>
    bool IsPropertyTouched;
    /// <summary>
    /// Once true, every trigger and collision callback returns at once until ResetBall clears it,
    /// so a throw is scored only once.
    /// </summary>
    bool gameOver;
    /// <summary>
    /// Counts physics steps of contact while flying; it is reset only by ResetBall, so separate
    /// contacts in one throw add up.
    /// </summary>
    float stayCount;
    /// <summary>
    /// Tracks whether the trail is hidden in favour of the enlarged child sprite; Update switches
    /// it at a child scale of 0.5.
    /// </summary>
    bool _isFireBallEnabled;
    bool _isCommentTextEnabled;

    GameObject mTrail;
    /// <summary>
    /// The last "Property" object hidden by a hit, reactivated by ResetBall.
    /// </summary>
    GameObject _ColliderObject;
    /// <summary>
    /// Lets the first ResetAllCamera call, made from Start, skip enabling the HUD buttons.
    /// </summary>
    bool _IsFirstTime;


    /// <summary>
    /// Update maps camera distance 12..300 to child scale minimumDistanceScale..3, times 5; with
    /// the default minimum of 0, distance 156 gives (156-12)/288 = 0.5, a scale of 1.5, and 7.5
    /// after the factor.
    /// </summary>
    float minimumDistance = 12;
    float maximumDistance = 300;
    float minimumDistanceScale;
    float maximumDistanceScale = 3;

    public static BallManager Instance { get { return mInstance; } }

    void Awake()
    {
        mInstance = this;
    }

    // Use this for initialization
    void Start()
    {
        _ColliderObject = null;
        // Must be recorded before ResetBall runs, because ResetBall moves the ball to this
        // position.
        mInitialPos = transform.position;
        mShadowPos = _Shadow.position;
        _IsFirstTime = true;

        ResetBall();
    }

    /// <summary>
    /// Restores all camera zooms and positions; the main camera's y depends on aspect ratio, so 4:3
    /// (1.33) gives y 1, 1.6 gives 0.57, and 16:9 (1.78) gives 0.
    /// </summary>
    void ResetAllCamera()
    {
        GameObject.Find("Main Camera").GetComponent<Camera>().orthographicSize = 3f;
        GameObject.Find("BridgeCam").GetComponent<Camera>().orthographicSize = 3f;

        if (_IsFirstTime == false)
        {
            GameplayManager.Instance._GameplayHUD.EnableButtons(true);
        }
        else
        {
            _IsFirstTime = false;
        }
        // Re-enables the component that BallJump switches off for the throw.
        GameObject.Find("Main Camera").GetComponent<ViewportHandler>().enabled = true;
        float _Aspect = (float)Screen.width / Screen.height;
        float yPos = 0f;
        if (_Aspect < 1.5f)
        {
            yPos = 1f;
        }
        else if (_Aspect >= 1.5f && _Aspect < 1.7f)
        {
            yPos = .57f;
        }
        GameObject.Find("Main Camera").transform.position = new Vector3(0f, yPos, -10f);
        GameObject.Find("Main Camera").GetComponent<CameraHandler>().isStartCameraMovement = false;
        GameObject.Find("BgCam").transform.position = new Vector3(0f, 0f, -10f);
        GameObject.Find("BuildingCam").transform.position = new Vector3(0f, 0f, -10f);
        GameObject.Find("BridgeCam").transform.position = new Vector3(0f, 0f, -10f);
    }

    /// <summary>
    /// Switches following on or off for all four cameras; each is looked up by name, so renaming a
    /// camera object breaks this call.
    /// </summary>
    public void StartOrStop(bool value)
    {
        GameObject.Find("Main Camera").GetComponent<CameraHandler>().isStartCameraMovement = value;
        GameObject.Find("BridgeCam").GetComponent<CameraHandler>().isStartCameraMovement = value;
        GameObject.Find("BgCam").GetComponent<CamPerspectiveMovement>().isStartCameraMovement = value;
        GameObject.Find("BuildingCam").GetComponent<BuildingCameraHandler>().isStartCameraMovement = value;
    }

    public void ResetBall()
    {
        // Once ShowInstruction is 1, the trigger object is switched off, so the instruction branch
        // of OnTriggerEnter2D cannot fire again.
        if (PlayerPrefs.GetInt("ShowInstruction") == 1)
        {
            _InstructionColliderObj.SetActive(false);
        }
        _isCommentTextEnabled = false;
        _BorderLineObject.SetActive(false);
        _isFireBallEnabled = false;
        IsPropertyTouched = false;
        gameOver = false;
        stayCount = 0;
        _ShootBG.GetComponent<BoxCollider2D>().enabled = true;
        ResetAllCamera();
        _BallState = BallState.eNONE;

        // Destroying the previous trail first keeps a single trail child on the ball.
        if (mTrail != null)
            Destroy(mTrail);


        // BestDistance is in metres, so dividing by 5 gives world x; the marker appears only past
        // x 70 (350 m), and a best of 400 m places it at x 80.
        if (PlayerPrefs.GetInt("BestDistance") / scoreMultiplier > 70)
        {
            _BestScorePanel.SetActive(true);
            _BestScorePanel.gameObject.transform.position = new Vector3(PlayerPrefs.GetInt("BestDistance") / scoreMultiplier, 0, 0);
            _BestScorePanel.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "Best\nDistance\n" + (PlayerPrefs.GetInt("BestDistance")) + " m";
            _MaxDistanceObj.transform.position = new Vector3(PlayerPrefs.GetInt("BestDistance") / scoreMultiplier, 0, 0);
        }
        else
        {
            _BestScorePanel.SetActive(false);
            // Moves the unused marker far left, away from the course.
            _MaxDistanceObj.transform.position = new Vector3(-100, 0, 0);
        }
        // Integer Random.Range excludes its upper bound, so indices 0 to 12 are drawn and _Trails
        // needs at least 13 entries.
        mTrail = Instantiate(_Trails[Random.Range(0,13)]);
        mTrail.transform.SetParent(transform);
        mTrail.transform.localPosition = Vector3.zero;
        // Hidden until OnEnableTrail or Update shows it during flight.
        mTrail.SetActive(false);

        transform.position = mInitialPos;
        transform.eulerAngles = Vector3.zero;
        // Undoes the Static body type set by OnStopBall or by the instruction trigger.
        _rigidBody.bodyType = RigidbodyType2D.Dynamic;
        _rigidBody.velocity = Vector3.zero;
        _rigidBody.angularVelocity = 0.0f;
        // Undoes the trigger mode set by a water hit, so the ball is solid again.
        gameObject.GetComponent<CircleCollider2D>().isTrigger = false;
        _DestinationPanel.SetActive(false);
        // Parked at y 10 so that OnBallStopped can drop it to y 0 with a tween.
        _DestinationPanel.transform.position = new Vector3(_DestinationPanel.transform.position.x, 10, _DestinationPanel.transform.position.z);
        // Normal radius; CreateBall widens it to 1.25 while the ball is flickable.
        gameObject.GetComponent<CircleCollider2D>().radius = 0.5f;
        if (_ColliderObject)
        {
            _ColliderObject.gameObject.SetActive(true);
        }

        int _bestDistance = PlayerPrefs.GetInt("BestDistance");
        int _levelProgressScore = PlayerPrefs.GetInt("LevelProgressScore");

        // The best-distance marker sits 0.792 UI units per metre past the level base, starting at
        // -194; with base 500 and best 750, x = 250 * 0.792 - 194 = 4. If best is not above the
        // base, x keeps its previous value.
        if (PlayerPrefs.GetInt("BestDistance") > 0)
        {
            Vector3 position = _scoreProgressBG.transform.GetChild(3).GetComponent<RectTransform>().anchoredPosition;
            if (((_bestDistance - _levelProgressScore) * 0.792f > 409f) && (_bestDistance <= (_levelProgressScore + 500)))
            {
                position.x = 215;
            }
            else if (_bestDistance - _levelProgressScore > 0)
            {
                position.x = (_bestDistance - _levelProgressScore) * 0.792f - 194f;
            }

            _scoreProgressBG.transform.GetChild(3).GetComponent<RectTransform>().anchoredPosition = position;
        }
        // The labels show the best distance, the level base and the base plus 500, so each level
        // spans 500 m of the bar.
        _scoreProgressBG.transform.GetChild(3).transform.GetChild(0).GetComponent<Text>().text = string.Empty + PlayerPrefs.GetInt("BestDistance");
        _scoreProgressBG.transform.GetChild(1).GetComponent<Text>().text = string.Empty + PlayerPrefs.GetInt("LevelProgressScore");
        _scoreProgressBG.transform.GetChild(2).GetComponent<Text>().text = string.Empty + (PlayerPrefs.GetInt("LevelProgressScore") + 500);
        _scoreProgressBG.transform.GetChild(0).GetComponent<Image>().fillAmount = 0;

        // Cleared for each throw; OnGameOver reads it to decide whether the result screen opens on
        // its own.
        PlayerPrefs.SetInt("NewBallUnlocked", 0);
        _aeroplaneObject2.GetComponent<AeroplaneController>()._movementStart = false;
        _aeroplaneObject1.GetComponent<AeroplaneController>()._movementStart = false;

        _aeroplaneObject2.gameObject.transform.position = new Vector3(70f, 7, 0);
        _aeroplaneObject1.gameObject.transform.position = new Vector3(40f, 5, 0);

        GameplayManager.Instance._GameplayHUD.SetScore(0);
        GameplayManager.Instance._GameplayHUD.OnCheckLevelUpgradeWatchVideoButton();
        // Keeps the child sprite invisible until Update scales it during flight.
        gameObject.transform.GetChild(0).localScale = Vector3.zero;

    }

    public void OnEnableTrail()
    {
        mTrail.SetActive(true);
    }

    public void BallJump()
    {
        // BallSelectedNumber is treated as one-based, so 1 selects _sprits[0].
        gameObject.GetComponent<SpriteRenderer>().sprite = _sprits[PlayerPrefs.GetInt("BallSelectedNumber") - 1];
        // Camera following is switched off for the pre-launch delay.
        StartOrStop(false);
        GameObject.Find("Main Camera").GetComponent<ViewportHandler>().enabled = false;
        // The float Random.Range delays launch by 0.5 to 0.9 seconds.
        StartCoroutine(CreateBall(Random.Range(0.5f, 0.9f)));
    }
    IEnumerator CreateBall(float delay)
    {

        yield return new WaitForSeconds(delay);
        // The wider radius lasts only until Update shrinks it once the ball passes left of x -2.5
        // and below y -1.
        gameObject.GetComponent<CircleCollider2D>().radius = 1.25f;
        _BallState = BallState.eFLICKABLE;
        _SwipeGesture.mIsFlickable = true;
        // ResetBall zeroes the rotation, so this is (-6.75, 6.75): up and to the left at 45
        // degrees, about 9.55 units per second.
        _rigidBody.velocity = (((transform.up * 0.75f) + (-transform.right * 0.75f)) * 9f);
        // Each BounceLevel adds 0.01 to a base of 0.2, so level 10 gives 0.3; collision handlers
        // later halve or zero physicsMat's bounciness.
        GetComponent<CircleCollider2D>().sharedMaterial.bounciness = 0.2f + (PlayerPrefs.GetInt("BounceLevel") * 0.01f);
        _aeroplaneObject2.GetComponent<AeroplaneController>()._movementStart = true;
        _aeroplaneObject1.GetComponent<AeroplaneController>()._movementStart = true;
        SoundHandler.Instance.PlayThrowSound();
    }

    /// <summary>
    /// Freezes the ball; a water hit calls it 0.02 s later by name through Invoke.
    /// </summary>
    void OnStopBall()
    {
        _rigidBody.bodyType = RigidbodyType2D.Static;
    }

    /// <summary>
    /// The checks below do not exclude each other, so a border-line hit also runs the later name
    /// and tag checks unless an earlier branch returns.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (gameOver)
            return;
        else if (collision.transform.name == "BorderLine" && _BallState == BallState.eFLYING)
        {
            // After each edit of physicsMat in this class, the collider's material is set to null
            // and back, handing it the changed material afresh.
            physicsMat.bounciness = 0;
            GetComponent<CircleCollider2D>().sharedMaterial = null;
            GetComponent<CircleCollider2D>().sharedMaterial = physicsMat;
            Invoke("CameraStop", 0.09f);
            _BallState = BallState.eNONE;
            // Ending at the border line records no distance for the throw.
            PlayerPrefs.SetInt("TempDist", 0);
            OnGameOver();
        }
        // The instruction page appears only while ShowInstruction is 0; the ball is frozen as
        // Static until ResetBall, and returning skips the water and property checks.
        if (collision.transform.name == "InstructionTrigger" && PlayerPrefs.GetInt("ShowInstruction") == 0)
        {
            GameplayManager.Instance._GameplayHUD.OnshowInstructionPage();
            _rigidBody.bodyType = RigidbodyType2D.Static;
            return;
        }

        else if (collision.transform.name == "Ground" || collision.transform.tag == "Property1")
        {
            GetComponent<CircleCollider2D>().isTrigger = false;
        }
        if (collision.transform.tag == "Property1")
        {
            SoundHandler.Instance.PlayPropertyHitSound();
        }

        // A water hit zeroes bounce, places a 1 s splash at the ball's x and the water's y, makes
        // the ball a trigger, drops it 2 units and freezes it; gameOver is set before scoring so
        // no further callback can score again.
        if (collision.transform.tag == "Water")
        {
            physicsMat.bounciness = 0;
            SoundHandler.Instance.PlayWaterSound();
            GameObject tempObj = Instantiate(_waterParticle);
            tempObj.transform.position = new Vector2(gameObject.transform.position.x, collision.transform.position.y);
            Destroy(tempObj, 1);
            GetComponent<CircleCollider2D>().sharedMaterial = null;
            GetComponent<CircleCollider2D>().sharedMaterial = physicsMat;
            GetComponent<CircleCollider2D>().isTrigger = true;
            Invoke("OnStopBall", 0.02f);
            gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y - 2, gameObject.transform.position.z);
            gameOver = true;
            OnBallStopped();
        }
        else if (collision.transform.tag == "Property" && !IsPropertyTouched)
        {
            GameObject tempObj = Instantiate(_propertyParticle);
            collision.gameObject.SetActive(false);
            _ColliderObject = collision.gameObject;
            Vector3 tempVec = transform.position;
            tempVec.x += 2f;
            tempObj.transform.position = tempVec;
            IsPropertyTouched = true;
            Destroy(tempObj, 1);
            // VibrateBoolean 0 means vibration is on.
            if (PlayerPrefs.GetInt("VibrateBoolean") == 0)
                Handheld.Vibrate();
            GetComponent<CircleCollider2D>().isTrigger = false;
        }
    }

    /// <summary>
    /// Runs once per physics step of contact; the 21st counted step while flying ends the throw as
    /// a resting ball.
    /// </summary>
    void OnCollisionStay2D(Collision2D collision)
    {
        if (gameOver)
            return;
        else if (_BallState == BallState.eFLYING)
        {
            if (collision.transform.name == "Ground" || collision.transform.tag == "Property" || collision.transform.tag == "Property1")
            {
                stayCount++;
                if (stayCount > 20)
                {

                    gameOver = true;
                    physicsMat.bounciness = 0;
                    GetComponent<CircleCollider2D>().sharedMaterial = null;
                    GetComponent<CircleCollider2D>().sharedMaterial = physicsMat;

                    GameObject tempObj = Instantiate(_GroundHitParticle);
                    tempObj.transform.position = transform.position;
                    Destroy(tempObj, 1);
                    // Only BridgeCam's y is snapped to 0; its x and z are kept.
                    Vector3 tempVec = GameObject.Find("BridgeCam").transform.position; tempVec.y = 0;
                    GameObject.Find("BridgeCam").transform.position = tempVec;

                    Invoke("CameraStop", 0.09f);
                    _BallState = BallState.eNONE;
                    OnBallStopped();
                }
            }
        }
    }

    /// <summary>
    /// A ground or "Property" hit ends a throw at zero distance while the ball is still flickable;
    /// while flying, each hit halves the bounce, 0.3 to 0.15 to 0.075, and the clamp keeps it from
    /// going negative.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collision)
    {

        if (gameOver)
            return;
        else if (collision.transform.name == "Ground" || collision.transform.tag == "Property")
        {
            SoundHandler.Instance.PlayPropertyHitSound();
            if (_BallState == BallState.eFLICKABLE)
            {
                _BallState = BallState.eNONE;
                PlayerPrefs.SetInt("TempDist", 0);
                OnGameOver();
            }
            else if (_BallState == BallState.eFLYING)
            {
                float _bounciness = physicsMat.bounciness;
                _bounciness /= 2f;
                if (_bounciness <= 0)
                {
                    _bounciness = 0;
                }
                physicsMat.bounciness = _bounciness;
                GetComponent<CircleCollider2D>().sharedMaterial = null;
                GetComponent<CircleCollider2D>().sharedMaterial = physicsMat;
            }
        }
    }

    /// <summary>
    /// CameraStop, OnStopBall, PlayScoreSound, showNewUnlockedBall, ShowGameOver and
    /// HideGameOverPage are called by name through Invoke, so renaming them stops those calls
    /// without a compile error.
    /// </summary>
    void CameraStop()
    {
        StartOrStop(false);
    }

    // Update is called once per frame
    void Update()
    {

        if (_BallState == BallState.eFLYING)
        {
            // The truncated _value gates the bar update, while the float value sets the fill
            // itself.
            int _value = (int)(transform.position.x * scoreMultiplier);
            float value = (transform.position.x * scoreMultiplier);
            int _levelProgressScore = PlayerPrefs.GetInt("LevelProgressScore");
            if (_value > 0)
            {
                if ((_value - _levelProgressScore) > 0)
                {
                    float fillAmt = 0;
                    if ((_value - _levelProgressScore)*0.002f > 1 && (_value) <= (_levelProgressScore + 500))
                    {
                        fillAmt = 1;
                    }
                    else if (_value - _levelProgressScore > 0)
                    {
                        // Each metre past the level base adds 0.002, so 500 m fills the bar; with
                        // base 500 and x 150, value 750 gives 0.5. Image clamps fillAmount to 0–1.
                        fillAmt = (value - _levelProgressScore) * 0.002f;
                    }
                    _scoreProgressBG.transform.GetChild(0).GetComponent<Image>().fillAmount = fillAmt;
                }
            }

            // The cast here truncates x before multiplying, so the score starts updating only once
            // x reaches 1; the value passed on is truncated after multiplying.
            if (((int)transform.position.x * scoreMultiplier) > 0f)
            {
                GameplayManager.Instance._GameplayHUD.SetScore((int)(transform.position.x * scoreMultiplier));
            }
            float distance = (transform.position - Camera.main.transform.position).magnitude;

            float lerpScale = (distance - minimumDistance) / (maximumDistance - minimumDistance);
            lerpScale = Mathf.Clamp01(lerpScale);
            Vector3 maximumScale = Vector3.one * maximumDistanceScale;
            Vector3 minimumScale = Vector3.one * minimumDistanceScale;
            gameObject.transform.GetChild(0).localScale = Vector3.Lerp(minimumScale, maximumScale, lerpScale) * 5;

            // The trail is hidden once the child scale reaches 0.5 and shown again when it falls
            // below 0.5; with a minimum scale of 0, that threshold is at distance 21.6.
            if (_isFireBallEnabled == false)
            {
                if (transform.GetChild(0).localScale.x >= 0.5f)
                {
                    mTrail.SetActive(false);
                    _isFireBallEnabled = true;
                }
            }
            else
            {
                if (transform.GetChild(0).localScale.x < .5f && _isFireBallEnabled == true)
                {
                    _isFireBallEnabled = false;
                    mTrail.SetActive(true);
                }
            }


            int _mheight = (int)(transform.position.y);
            // At most one comment is shown per throw, and its tier comes from the stored
            // BestHeight; with best 160 and height 245, tier 1 is shown, and then 240 is saved
            // below.
            if (_mheight >= PlayerPrefs.GetInt("BestHeight") && _mheight >= _heightMarks[0])
            {
                if (!_isCommentTextEnabled)
                {
                    _isCommentTextEnabled = true;
                    if (PlayerPrefs.GetInt("BestHeight") < _heightMarks[1] && _mheight >= _heightMarks[0])
                    {
                        _CommentText.GetComponent<CommentText>().SetComment(0);
                    }
                    else if (PlayerPrefs.GetInt("BestHeight") < _heightMarks[2] && _mheight >= _heightMarks[1])
                    {
                        _CommentText.GetComponent<CommentText>().SetComment(1);
                    }
                    else if (PlayerPrefs.GetInt("BestHeight") < _heightMarks[3] && _mheight >= _heightMarks[2])
                    {
                        _CommentText.GetComponent<CommentText>().SetComment(2);
                    }
                    else if (_mheight >= _heightMarks[3])
                    {
                        _CommentText.GetComponent<CommentText>().SetComment(3);
                    }
                }

            }
            // Only the highest reached mark of 160, 240 or 320 is saved, so heights from 80 to 159
            // never change BestHeight.
            if (PlayerPrefs.GetInt("BestHeight") < _mheight && _heightMarks[3] <= _mheight)
            {
                PlayerPrefs.SetInt("BestHeight", _heightMarks[3]);
            }
            else if (PlayerPrefs.GetInt("BestHeight") < _mheight && _heightMarks[2] <= _mheight)
            {
                PlayerPrefs.SetInt("BestHeight", _heightMarks[2]);
            }
            else if (PlayerPrefs.GetInt("BestHeight") < _mheight && _heightMarks[1] <= _mheight)
            {
                PlayerPrefs.SetInt("BestHeight", _heightMarks[1]);
            }

        }
        if (_BallState == BallState.eFLICKABLE)
        {
            if (transform.position.x < -2.5f)
            {
                if (transform.position.y < -1)
                {
                    gameObject.GetComponent<CircleCollider2D>().radius = 0.5f;
                }
            }
        }
        // The shadow follows x every frame at a fixed y of -2.63 and z of 1, whatever the state.
        mShadowPos.x = transform.position.x;
        mShadowPos.y = -2.63f;
        mShadowPos.z = 1;
        _Shadow.position = mShadowPos;

    }
    /// <summary>
    /// Only hides the trail and leaves _isFireBallEnabled unchanged, so Update may show it again
    /// later.
    /// </summary>
    public void TrailScaleUp()
    {
        mTrail.SetActive(false);
    }

    public void TrailScaleDown()
    {
    }

    void PlayScoreSound()
    {
        SoundHandler.Instance.PlayScoreSound();
    }
    /// <summary>
    /// Distance is the truncated x times 5; a positive distance drops the panel to y 0 over 1 s
    /// with an elastic tween and plays the score sound 0.5 s later.
    /// </summary>
    void OnBallStopped()
    {
        int ballDistance = (int)(transform.position.x * scoreMultiplier);
        if (ballDistance > 0)
        {
            _DestinationPanel.SetActive(true);
            _DestinationPanel.transform.position = new Vector3(transform.position.x, _DestinationPanel.transform.position.y, _DestinationPanel.transform.position.z);
            iTween.MoveTo(_DestinationPanel.gameObject, iTween.Hash("position", new Vector3(transform.position.x, 0, _DestinationPanel.transform.position.z), "islocal", true, "time", 1f, "easetype", iTween.EaseType.easeInOutElastic));
            Invoke("PlayScoreSound", 0.5f);
            if (PlayerPrefs.GetInt("BestDistance") < ballDistance)
            {
                PlayerPrefs.SetInt("BestDistance", ballDistance);
                _DestinationPanel.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "New Best\nDistance\n" + ballDistance + " m";
                int _OldValue = PlayerPrefs.GetInt("NewBallUnlockedIndex");
                // One ball unlocks per 600 m, capped at index 16; 1500 m gives index 2, so
                // BallUnlock1 to BallUnlock3 are set.
                int _index = (ballDistance / 600);
                if (_index > 16)//Checking for Trail and Unlock purpose
                {
                    _index = 16;
                }
                for (int j = 0; j <= _index; j++)
                {
                    int _key = j + 1;
                    if (PlayerPrefs.GetInt("BallUnlock" + _key) != _key)
                    {
                        PlayerPrefs.SetInt("BallUnlock" + _key, _key);
                        // This raises NewBallUnlockedIndex to _index + 1 the first time a new key
                        // exceeds it; later keys cannot exceed that value.
                        if (PlayerPrefs.GetInt("NewBallUnlockedIndex") < _key)
                        {
                            PlayerPrefs.SetInt("NewBallUnlockedIndex", (_index + 1));
                        }

                    }
                    PlayerPrefs.Save();
                }

                // A changed index sets NewBallUnlocked, which stops OnGameOver from opening the
                // result screen, and the unlock panel appears 1.5 s later instead.
                if (_OldValue != PlayerPrefs.GetInt("NewBallUnlockedIndex"))
                {
                    PlayerPrefs.SetInt("NewBallUnlocked", 1);
                    Invoke("showNewUnlockedBall", 1.5f);
                    PlayerPrefs.Save();
                }

            }
            else
            {
                _DestinationPanel.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "Distance\n" + ballDistance + " m";
            }
            PlayerPrefs.SetInt("TempDist", ballDistance);
            // Past the current level's 500 m span, the base jumps to the distance rounded down to
            // a multiple of 500, so base 0 and 1230 m give 1000; exactly base + 500 does not
            // advance it.
            if (ballDistance > PlayerPrefs.GetInt("LevelProgressScore") + 500)
            {
                int _level = ballDistance / 500;
                PlayerPrefs.SetInt("LevelProgressScore", _level * 500);
            }
        }
        else
        {
            ballDistance = 0;
            PlayerPrefs.SetInt("TempDist", 0);
        }

        // Every stop ends here, including zero-distance stops.
        OnGameOver();
    }
    void showNewUnlockedBall()
    {
        GameplayManager.Instance._GameplayHUD.NewBallUnlockedPanel();
    }

    void OnGameOver()
    {
        // Opens the result screen 1.5 s later, but only while no new-ball unlock is pending.
        if (PlayerPrefs.GetInt("NewBallUnlocked") == 0)
            Invoke("ShowGameOver", 1.5f);
    }

    public void ShowGameOver()
    {
        GameplayManager.Instance._GameplayHUD._ResultScreen.SetActive(true);
        gameObject.transform.GetChild(0).localScale = Vector3.zero;
        OnShowGameOverPopup(true);
    }

    /// <summary>
    /// With true, the result screen's first child starts 1536 units up and slides to the centre
    /// over 0.3 s; with false, it slides back up and the screen is deactivated after 1 s, once the
    /// slide has finished.
    /// </summary>
    public void OnShowGameOverPopup(bool value)
    {
        if (value == true)
        {
            GameplayManager.Instance._GameplayHUD._ResultScreen.transform.GetChild(0).gameObject.GetComponent<RectTransform>().localPosition = new Vector3(0, 1536f, 0);
            iTween.ValueTo(GameplayManager.Instance._GameplayHUD._ResultScreen.transform.GetChild(0).gameObject, iTween.Hash("from", GameplayManager.Instance._GameplayHUD._ResultScreen.transform.GetChild(0).gameObject.GetComponent<RectTransform>().localPosition, "to", Vector3.zero, "time", 0.3f, "onupdatetarget", gameObject, "onupdate", "MoveGameOverElement"));
        }
        else
        {
            iTween.ValueTo(GameplayManager.Instance._GameplayHUD._ResultScreen.transform.GetChild(0).gameObject, iTween.Hash("from", GameplayManager.Instance._GameplayHUD._ResultScreen.transform.GetChild(0).gameObject.GetComponent<RectTransform>().localPosition, "to", new Vector3(0, 1536f, 0), "time", 0.3f, "onupdatetarget", gameObject, "onupdate", "MoveGameOverElement"));
            Invoke("HideGameOverPage", 1f);
        }
    }

    void HideGameOverPage()
    {
        GameplayManager.Instance._GameplayHUD._ResultScreen.SetActive(false);
    }
    /// <summary>
    /// iTween calls this by name on this object with each tweened position, so its name and Vector3
    /// parameter must match the "onupdate" strings above.
    /// </summary>
    public void MoveGameOverElement(Vector3 position)
    {
        GameplayManager.Instance._GameplayHUD._ResultScreen.transform.GetChild(0).gameObject.GetComponent<RectTransform>().localPosition = position;
    }
}
