// The game's scene, built in code as Unity would load it: every object the scripts find or are handed, with blank art.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// Start is called from Engine.Step, which the host runs only after Load returns. Every field
    /// set below is therefore in place before any Start reads it.
    /// </summary>
    public static void Load()
    {
        // The ball comes first, so that its Start (ResetBall) runs before the HUD's, as in the game's scene
        GameObject ball = Make("Ball", null, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(BallManager));
        // The stand below spans y from -2 to -1, so the ball starts half a unit above its top.
        ball.transform.position = new Vector3(0f, -0.5f, 0f);
        BallManager ballManager = ball.GetComponent<BallManager>();
        Make("BallSprite", ball.transform, typeof(SpriteRenderer));

        // Cameras, each following the ball
        GameObject mainCamera = Make("Main Camera", null, typeof(Camera), typeof(AudioSource), typeof(CameraHandler), typeof(ViewportHandler));
        // Camera.main finds the main camera by this tag.
        mainCamera.tag = "MainCamera";
        GameObject bridgeCam = Make("BridgeCam", null, typeof(Camera), typeof(CameraHandler));
        foreach (GameObject cam in new[] { mainCamera, bridgeCam })
        {
            // Six units tall. On the main camera, ViewportHandler recomputes this each Update as
            // its width over twice the aspect: 10.67 / (2 × 1.78) = 3 at 1920 by 1080, so the
            // value holds there.
            cam.GetComponent<Camera>().orthographicSize = 3f;
            // Both cameras are given the same speed and the same ball transform to follow.
            cam.GetComponent<CameraHandler>()._Speed = 5f;
            cam.GetComponent<CameraHandler>()._BallManagerTransform = ball.transform;
        }
        CamPerspectiveMovement bgCam = Make("BgCam", null, typeof(Camera), typeof(CamPerspectiveMovement)).GetComponent<CamPerspectiveMovement>();
        bgCam.obj = ball.transform;
        // This camera's cam field is its own transform.
        bgCam.cam = bgCam.transform;
        bgCam.multiplierValX = bgCam.multiplierValY = 0.2f;
        bgCam.multiplierValZ = 0.05f;
        BuildingCameraHandler buildingCam = Make("BuildingCam", null, typeof(Camera), typeof(BuildingCameraHandler)).GetComponent<BuildingCameraHandler>();
        buildingCam._Speed = 5f;
        buildingCam._BallManagerTransform = ball.transform;
        foreach (GameObject cam in new[] { mainCamera, bridgeCam, bgCam.gameObject, buildingCam.gameObject })
            cam.transform.position = new Vector3(0f, 0f, -10f);

        GameplayManager gameplayManager = Make("GameplayManager", null, typeof(GameplayManager)).GetComponent<GameplayManager>();
        SoundHandler sound = Make("SoundHandler", null, typeof(AudioSource), typeof(SoundHandler)).GetComponent<SoundHandler>();
        // The handler plays through the AudioSource on its own object. Each clip is blank and
        // known only by its name.
        sound._AudioSource = sound.GetComponent<AudioSource>();
        sound._ThrowSound = new AudioClip { name = "throw" };
        sound._PropertyHitSound = new AudioClip { name = "hit" };
        sound._WaterSound = new AudioClip { name = "water" };
        sound._ScoreSound = new AudioClip { name = "score" };
        sound._UpgradeSound = new AudioClip { name = "upgrade" };
        Make("ExternalInterfaceHandler", null, typeof(ExternalInterfaceHandler));

        // The world: the ground, the stand the ball rests on, the triggers, the city
        Box(Make("Ground", null, typeof(BoxCollider2D)), new Vector3(1475f, -7.6f, 0f), new Vector2(3050f, 10f), false);
        // A solid 1 by 1 block spanning x from -0.5 to 0.5, with its top at y -1.
        Box(Make("Stand", null, typeof(BoxCollider2D)), new Vector3(0f, -1.5f, 0f), new Vector2(1f, 1f), false);
        // Triggers report an overlap without blocking the ball.
        GameObject instructionTrigger = Box(Make("InstructionTrigger", null, typeof(BoxCollider2D)), new Vector3(-3.5f, 1.5f, 0f), new Vector2(0.5f, 0.5f), true);
        // Two hundred units tall, the line spans y from -100 to 100 at x -14, so a ball crossing
        // left of it at any height meets it.
        GameObject borderLine = Box(Make("BorderLine", null, typeof(BoxCollider2D)), new Vector3(-14f, 0f, 0f), new Vector2(1f, 200f), true);
        // The shoot area covers x from -10 to 10 and y from -6 to 6 around the stand. The host's
        // swipe command checks this collider before sending the gesture.
        GameObject shootBG = Box(Make("ShootBG", null, typeof(BoxCollider2D), typeof(SwipeGesture)), new Vector3(0f, 0f, 0f), new Vector2(20f, 12f), true);
        // A solid body with OnCollision, placed at x -20, beyond the border line at -14.
        Box(Make("Crate", null, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(OnCollision)), new Vector3(-20f, 0f, 0f), new Vector2(1f, 1f), false);
        // The screen command prints this mesh as shown or hidden.
        Make("ViewLimitMesh", null, typeof(MeshRenderer), typeof(CameraViewLimit)).transform.position = new Vector3(2f, 0f, 0f);

        EnvironmentHandler environment = Make("EnvironmentHandler", null, typeof(EnvironmentHandler)).GetComponent<EnvironmentHandler>();
        // The property is a prefab; EnvironmentHandler is handed the asset and makes copies of it.
        environment._Property = Prefab("Property", typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(PolygonCollider2D), typeof(Property));
        // Tags let collision code tell properties and water apart.
        environment._Property.tag = "Property";
        environment._Property.transform.position = new Vector3(30f, 0f, 0f);
        // A pool drops onto Ground on the polygon that SetProperties gives it; its trigger reaches above that
        environment._Water = Box(Prefab("Water", typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(BoxCollider2D)), Vector3.zero, new Vector2(6f, 1.5f), true);
        environment._Water.tag = "Water";
        // At 100 pixels a unit, 600 by 50 pixels is 6 by 0.5 units, as wide as the trigger.
        environment._Water.GetComponent<SpriteRenderer>().sprite = Blank("Water", 600, 50);
        environment._SpecialImages = new[] { Blank("Statue", 400, 2000), Blank("Tower", 500, 1600), Blank("Skyscraper", 500, 1800), Blank("Gate", 400, 1200) };
        environment._Sprites = new Sprite[16];
        // Widths cycle through 200, 250, 300 and 350 pixels, and heights through 300 to 700 pixels
        // in steps of 100. Building6 (i = 5) is 250 by 300 pixels, or 2.5 by 3 units.
        for (int i = 0; i < 16; i++)
            environment._Sprites[i] = Blank("Building" + (i + 1), 200 + 50 * (i % 4), 300 + 100 * (i % 5));

        // The ball's world-space parts
        ballManager._rigidBody = ball.GetComponent<Rigidbody2D>();
        // The collider's sharedMaterial is this same object, so a bounciness set through
        // physicsMat reaches the collider.
        ballManager.physicsMat = new PhysicsMaterial2D { name = "BallMaterial", bounciness = 0.2f };
        ball.GetComponent<CircleCollider2D>().sharedMaterial = ballManager.physicsMat;
        // The ball is given the gesture and its shoot area, which SwipeGesture also switches off
        // when a throw starts.
        ballManager._SwipeGesture = shootBG.GetComponent<SwipeGesture>();
        ballManager._ShootBG = shootBG;
        ballManager._InstructionColliderObj = instructionTrigger;
        ballManager._BorderLineObject = borderLine;
        ballManager._Shadow = Make("Shadow", null, typeof(SpriteRenderer)).transform;
        // Thirteen trail prefabs, each kept out of the scene until instantiated.
        ballManager._Trails = new GameObject[13];
        for (int i = 0; i < 13; i++)
            ballManager._Trails[i] = Prefab("Trail" + (i + 1), typeof(SpriteRenderer));
        // Seventeen ball sprites, matching the buttons Ball1 to Ball17 made below.
        ballManager._sprits = new Sprite[17];
        for (int i = 0; i < 17; i++)
            ballManager._sprits[i] = Blank("Ball" + (i + 1), 100, 100);
        // The result boards are world-space objects with no parent, so they sit outside the
        // canvas.
        ballManager._DestinationPanel = Panel("DestinationPanel", null, "DistanceText");
        ballManager._BestScorePanel = Panel("BestScorePanel", null, "BestDistanceText");
        ballManager._MaxDistanceObj = Make("MaxDistanceFlag", null, typeof(SpriteRenderer));
        // The particles are prefabs, copied in by Instantiate when needed.
        ballManager._GroundHitParticle = Prefab("GroundHitParticle");
        ballManager._waterParticle = Prefab("WaterParticle");
        ballManager._propertyParticle = Prefab("PropertyParticle");
        // The planes stay put until their controller's _movementStart is set.
        ballManager._aeroplaneObject1 = Make("Aeroplane1", null, typeof(SpriteRenderer), typeof(AeroplaneController));
        ballManager._aeroplaneObject2 = Make("Aeroplane2", null, typeof(SpriteRenderer), typeof(AeroplaneController));

        // The HUD
        GameObject canvas = Make("Canvas", null, typeof(RectTransform), typeof(GameplayHUD));
        GameplayHUD hud = canvas.GetComponent<GameplayHUD>();
        gameplayManager._GameplayHUD = hud;
        // Each listener is bound to this hud's method, so the host's click calls it directly. The
        // tap button starts inactive, and the host can't click it until something activates it.
        hud._TapObj = Button("Tap", canvas.transform, hud.OnTapClicked).gameObject;
        hud._TapObj.SetActive(false);
        hud._TapInstructionImage = Make("TapInstruction", canvas.transform, typeof(RectTransform));
        hud._ScoreText = Text("Score", canvas.transform, "0 m");
        hud._totalCoinsText = Text("Coins", canvas.transform, "$0");
        // The three upgrade buttons share x 154 and step down the canvas by about 124 units each:
        // -98, -221.5 and -345.3.
        hud._powerButtonObject = UpgradeButton("Power", canvas.transform, -98f, hud.OnPowerButtonClicked);
        hud._strengthButtonObject = UpgradeButton("Strength", canvas.transform, -221.5f, hud.OnStrengthButtonClicked);
        hud._bounceButtonObject = UpgradeButton("Bounce", canvas.transform, -345.3f, hud.OnBounceButtonClicked);

        Button("Balls", canvas.transform, hud.OnBallSelectionClicked);
        hud._BallSelectionScreen = Make("BallSelection", canvas.transform, typeof(RectTransform));
        GameObject ballsPage = Make("BallsPage", hud._BallSelectionScreen.transform, typeof(RectTransform));
        for (int i = 1; i <= 17; i++)
        {
            // The copy matters. A lambda that captured i would see the for loop's single variable,
            // which is 18 after the loop, for every button.
            int number = i;
            Button("Ball" + number, ballsPage.transform, () => hud.OnBallButtonClicked(number));
        }
        // The method name is used as it stands.
        Button("BallsBack", ballsPage.transform, hud.BallSelectiobBackButtonClicked);
        hud._BallSelectionScreen.SetActive(false);

        hud._ResultScreen = Make("ResultScreen", canvas.transform, typeof(RectTransform));
        // Continue sits inside ResultPopup, which sits inside ResultScreen, so Continue can only
        // be found while the result screen is active.
        Button("Continue", Make("ResultPopup", hud._ResultScreen.transform, typeof(RectTransform)).transform, hud.OnContinueButtonClicked);
        hud._ResultScreen.SetActive(false);

        hud._InstructionPanel = Make("InstructionPanel", canvas.transform, typeof(RectTransform));
        HandMoveScript hand = Make("Hand", hud._InstructionPanel.transform, typeof(RectTransform), typeof(HandMoveScript)).GetComponent<HandMoveScript>();
        hand.speed = 1f;
        // The hand moves between these two points, from the panel's origin to (300, 300).
        hand.pointA = Make("HandFrom", hud._InstructionPanel.transform, typeof(RectTransform));
        hand.pointB = Make("HandTo", hud._InstructionPanel.transform, typeof(RectTransform));
        hand.pointB.transform.localPosition = new Vector3(300f, 300f, 0f);
        hud._InstructionPanel.SetActive(false);

        hud._ballUnlockedPanel = Make("BallUnlockedPanel", canvas.transform, typeof(RectTransform));
        Button("Equip", hud._ballUnlockedPanel.transform, hud.OnEquipButtonClicked);
        Button("Cancel", hud._ballUnlockedPanel.transform, hud.OnCancelButtonClicked);
        hud._ballUnlockedImage = Make("BallUnlockedImage", hud._ballUnlockedPanel.transform, typeof(RectTransform));
        Make("NewBall", hud._ballUnlockedImage.transform, typeof(SpriteRenderer));
        hud._ballUnlockedPanel.SetActive(false);

        Button("Settings", canvas.transform, hud.SettingsPanelButtonClicked);
        GameObject settingsPanel = Make("SettingsPanel", canvas.transform, typeof(RectTransform));
        // Private serialized fields have no public setter, so reflection puts these objects where
        // the scene file would.
        Serialized(hud, "_settingsPanel", settingsPanel);
        // One sound listener passes 1 and the other passes 0, and the vibrate pair below follows
        // the same pattern.
        Serialized(hud, "_soundOnButton", Button("SoundOn", settingsPanel.transform, () => hud.SoundOnOrOff(1)).gameObject);
        Serialized(hud, "_soundOffButton", Button("SoundOff", settingsPanel.transform, () => hud.SoundOnOrOff(0)).gameObject);
        Serialized(hud, "_vibrateOnButton", Button("VibrateOn", settingsPanel.transform, () => hud.VibrateOnOrOff(1)).gameObject);
        Serialized(hud, "_vibrateOffButton", Button("VibrateOff", settingsPanel.transform, () => hud.VibrateOnOrOff(0)).gameObject);
        Button("SettingsBack", settingsPanel.transform, hud.SettingsBackButton);
        settingsPanel.SetActive(false);

        Text fps = Text("FPS", canvas.transform, "");
        // The FPS text is handed to its own HUDFPS component, which writes into it.
        fps.gameObject.AddComponent<HUDFPS>().fpsText = fps;
        // Unlike the other panels, the theme panel is left active, so the screen command lists it
        // from the start.
        Make("ThemePanel", canvas.transform, typeof(RectTransform), typeof(CloseThemeScript));

        GameObject comment = Make("CommentText", canvas.transform, typeof(RectTransform), typeof(Image), typeof(CommentText));
        // Four blank comment sprites, each 4 by 1 units; the screen command prints whichever one
        // is set while it is on screen.
        comment.GetComponent<CommentText>()._Sprites = new[] { Blank("Nice", 400, 100), Blank("Great", 400, 100), Blank("Awesome", 400, 100), Blank("Incredible", 400, 100) };
        ballManager._CommentText = comment;

        Image progress = Make("ScoreProgress", canvas.transform, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        // The children are made in order: fill, from, to, then a marker holding the best label.
        Make("ProgressFill", progress.transform, typeof(RectTransform), typeof(Image));
        Text("ProgressFrom", progress.transform, "");
        Text("ProgressTo", progress.transform, "");
        Text("ProgressBest", Make("ProgressMarker", progress.transform, typeof(RectTransform)).transform, "");
        // The ball is given the progress bar itself, with its children reached below it.
        ballManager._scoreProgressBG = progress;
    }

    static GameObject Make(string name, Transform parent, params Type[] components)
    {
        // The components are attached as the GameObject is built. SetParent with null leaves a
        // root object.
        GameObject obj = new GameObject(name, components);
        obj.transform.SetParent(parent);
        return obj;
    }

    // An object kept out of the scene, for Instantiate
    static GameObject Prefab(string name, params Type[] components)
    {
        GameObject prefab = Make(name, null, components);
        // The prefab is taken out of the scene straight after it is built.
        Engine.MakePrefab(prefab);
        return prefab;
    }

    static GameObject Box(GameObject obj, Vector3 position, Vector2 size, bool isTrigger)
    {
        obj.transform.position = position;
        obj.GetComponent<BoxCollider2D>().size = size;
        obj.GetComponent<BoxCollider2D>().isTrigger = isTrigger;
        return obj;
    }

    // A blank placeholder sprite, 100 pixels a unit
    static Sprite Blank(string name, int width, int height) =>
        Sprite.Create(new Texture2D(width, height) { name = name }, new Rect(0f, 0f, width, height), new Vector2(0.5f, 0.5f), 100f);

    static Text Text(string name, Transform parent, string text)
    {
        // Every label gets a RectTransform so it can sit on the canvas.
        Text label = Make(name, parent, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
        label.text = text;
        return label;
    }

    static Button Button(string name, Transform parent, UnityAction onClick)
    {
        Button button = Make(name, parent, typeof(RectTransform), typeof(Button)).GetComponent<Button>();
        // One listener per button, in the order clicks call them.
        button.onClick.AddListener(onClick);
        return button;
    }

    // A world-space board whose text is at GetChild(0).GetChild(0)
    static GameObject Panel(string name, Transform parent, string textName)
    {
        // A bare object with only its transform; the board below is its first child.
        GameObject panel = Make(name, parent);
        Text(textName, Make(name + "Board", panel.transform).transform, "");
        // The panels start hidden.
        panel.SetActive(false);
        return panel;
    }

    // Children as GameplayHUD indexes them: 0 level, 1 coin, 2 price, 3 name, 4 max label, 5 lock, 6 video icon
    static Button UpgradeButton(string name, Transform parent, float y, UnityAction onClick)
    {
        Button button = Button(name, parent, onClick);
        // The button's x is fixed at 154; only y varies.
        button.GetComponent<RectTransform>().anchoredPosition = new Vector2(154f, y);
        // The order of these seven calls sets the child indexes, so moving one shifts every index
        // after it.
        Text(name + "Level", button.transform, "");
        Make(name + "Coin", button.transform, typeof(RectTransform));
        Text(name + "Price", button.transform, "");
        Text(name + "Name", button.transform, name);
        // The MAX label starts hidden, as does the video icon below.
        Text(name + "Max", button.transform, "MAX").gameObject.SetActive(false);
        Make(name + "Lock", button.transform, typeof(RectTransform));
        Text(name + "Video", button.transform, "watch video").gameObject.SetActive(false);
        return button;
    }

    // Sets a [SerializeField] private field, as the scene's serialized data would
    static void Serialized(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
}
