/*
 * Drives the menu components frame by frame through the test engine: input is set on Input,
 * Engine.Step advances frames, and the loaded level, GameData fields, transforms and sprites are
 * then asserted. Each test starts from the GameData controller fetched in the constructor, and a
 * test that needs another starting scene calls Engine.Reset and fetches a new controller.
 * Components whose fields must be in place before they first run are added to an inactive object,
 * filled in, then activated. Carousel, Turn and Confirm are shared helpers that build the carousel
 * and feed it single turns and presses of "x".
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The menus, level cards, panels and buttons.
/// </summary>
public class MenuTests : Scene
{
    /// <summary>
    /// Shared game state, read for the menu music clip, the current user's AdMode and the control
    /// choices the options write; replaced when a test resets the scene.
    /// </summary>
    GameData data;

    public MenuTests()
    {
        data = Level.Controller();
    }

    [Fact]
    public void TheCarouselTurnsOneStepAtATimeAndOpensTheSelection()
    {
        CarrosselRotate carousel = Carousel();
        Assert.Equal("menu", data.GetComponent<AudioSource>().clip.name);
        // The third of the five items is expected 4 units from the carousel, compared to three
        // decimal places.
        Assert.Equal(4, Vector3.Distance(carousel.transform.position, carousel.max[2].position), 3);
        float start = carousel.transform.eulerAngles.y;
        // The axis is held for 30 frames and then released for 40, yet the carousel must still
        // advance exactly one step rather than one per held frame.
        Input.SetAxis("HorizontalJoy1", 1);
        Engine.Step(30);
        Input.SetAxis("HorizontalJoy1", 0);
        Engine.Step(40);
        // LerpAngle with t = 1 returns the difference wrapped into -180..180, so a turn that
        // crosses 360 still compares as 72, a fifth of a full turn for five items.
        Assert.Equal(72, Mathf.LerpAngle(0, carousel.transform.eulerAngles.y - start, 1), 2);
        // The selection reached after one right turn opens ControlsMultiplayer.
        Confirm();
        Assert.Equal("ControlsMultiplayer", Application.loadedLevelName);
    }

    [Fact]
    public void TheCarouselWrapsAndAdrenalineNeedsAdMode()
    {
        CarrosselRotate carousel = Carousel();
        // Three left turns from the start reach the selection that loads Level1 while AdMode is 0.
        Turn(-1);
        Turn(-1);
        Turn(-1);
        Confirm();
        Assert.Equal("Level1", Application.loadedLevelName);
        // With AdMode set to 1, confirming the same selection loads ControlsAdrenaline instead.
        data.currentUser.AdMode = 1;
        Confirm();
        Assert.Equal("ControlsAdrenaline", Application.loadedLevelName);
    }

    CarrosselRotate Carousel()
    {
        GameObject go = new GameObject("Carousel");
        go.AddComponent<AudioSource>();
        Transform[] items = new Transform[5];
        for (int i = 0; i < 5; i++) items[i] = Level.Child("Item" + i, null).transform;
        // AddComponent on an inactive object defers Awake and OnEnable until activation, so max is
        // assigned before the carousel first runs.
        go.SetActive(false);
        CarrosselRotate carousel = go.AddComponent<CarrosselRotate>();
        carousel.max = items;
        go.SetActive(true);
        // One frame lets the carousel run its start-up before any input arrives.
        Engine.Step();
        return carousel;
    }

    /// <summary>
    /// One frame of held axis followed by 60 idle frames, so each call gives one turn that has
    /// settled before the next input.
    /// </summary>
    static void Turn(float direction)
    {
        Input.SetAxis("HorizontalJoy1", direction);
        Engine.Step();
        Input.SetAxis("HorizontalJoy1", 0);
        Engine.Step(60);
    }

    /// <summary>
    /// Press and release of "x" in separate frames, so the key is seen going down once and is up
    /// again before the next press.
    /// </summary>
    static void Confirm()
    {
        Input.SetKey("x", true);
        Engine.Step();
        Input.SetKey("x", false);
        Engine.Step();
    }

    [Fact]
    public void CreditsGoBackUnlessBackLevelIsEmpty()
    {
        CreditsMenu credits = Level.Add<CreditsMenu>("Credits");
        // With backLevel empty, holding Button2 for two frames must leave Level1 loaded.
        credits.backLevel = string.Empty;
        Input.SetButton("Button2Joy1", true);
        Engine.Step(2);
        Assert.Equal("Level1", Application.loadedLevelName);
        // The button is still held, so a single further frame is enough for the non-empty
        // backLevel to load Menu.
        credits.backLevel = "Menu";
        Engine.Step();
        Assert.Equal("Menu", Application.loadedLevelName);
    }

    [Theory]
    [InlineData(0, true, 2)]
    [InlineData(1, false, 1)]
    public void ControlOptionsSetTheModeAndTheNextRunShowsIt(int option, bool gamePad, int mode)
    {
        // Starts in ControlsSingle, the scene name expected in lastMenu after the choice is made.
        Engine.Reset("ControlsSingle");
        data = Level.Controller();
        SinglePlayerControlOPT options = Level.Add<SinglePlayerControlOPT>("Options");
        Engine.Step();
        Assert.Equal("menu", data.GetComponent<AudioSource>().clip.name);
        options.SendMessage("SetOptions", option);
        Engine.Step();
        Assert.Equal(gamePad, data.isGamePad);
        Assert.Equal(mode, data.gameMode);
        Assert.Equal("ControlsSingle", data.lastMenu);
        Assert.Equal("MenuLevels", Application.loadedLevelName);

        BaseGamePad.instance.SetPlatformGamePad();
        Sprite[] sprites = { new Sprite(), new Sprite() };
        SpriteRenderer shown = Level.Add<SpriteRenderer>("ControlMode");
        shown.gameObject.SetActive(false);
        // Same deferred start as the carousel: sprites and spriteR are set by name before
        // VerifyControlMode is activated.
        VerifyControlMode verify = shown.gameObject.AddComponent<VerifyControlMode>();
        Level.Set(verify, "sprites", sprites);
        Level.Set(verify, "spriteR", shown);
        shown.gameObject.SetActive(true);
        // For mode 1 the first sprite is shown; for mode 2 the renderer keeps no sprite.
        Assert.Same(mode == 1 ? sprites[0] : null, shown.sprite);
    }

    [Fact]
    public void PromptsShowThePadOrRemoteSpriteAndBlink()
    {
        // With isGamePad true the pad sprite is expected when the prompt first activates.
        data.isGamePad = true;
        SpriteRenderer sprite = Level.Add<SpriteRenderer>("Prompt");
        sprite.gameObject.SetActive(false);
        ShowButton prompt = sprite.gameObject.AddComponent<ShowButton>();
        prompt.positivePad = new Sprite();
        prompt.PositiveRemote = new Sprite();
        prompt.transition = true;
        // With physics steps 0.03 s apart no step lands on an even second, where alpha is 0.
        Time.fixedDeltaTime = 0.03f;
        Engine.Step();
        sprite.gameObject.SetActive(true);
        Assert.Same(prompt.positivePad, sprite.sprite);
        Engine.Step(30);
        // 30 steps of 0.03 s is 0.9 s, where the blinking alpha is expected mid-way, between 0.4
        // and 0.6.
        Assert.InRange(sprite.color.a, 0.4f, 0.6f);
        Engine.Step(100);
        // After 100 more steps the remote sprite is expected, with isGamePad still true.
        Assert.Same(prompt.PositiveRemote, sprite.sprite);
    }

    [Fact]
    public void TheUnlockCodeUnlocksEverythingAndIsSaved()
    {
        Level.Add<AudioSource>("Unlock").gameObject.AddComponent<UnlockAll>();
        Engine.Step();
        // This sequence differs from the one below only in its third press and must leave AdMode
        // at 0.
        foreach (string button in new[] { "Button3Joy1", "Button4Joy1", "Button1Joy1", "Button1Joy1", "Button1Joy1" }) Level.Press(button);
        Assert.Equal(0, data.currentUser.AdMode);
        foreach (string button in new[] { "Button3Joy1", "Button4Joy1", "Button4Joy1", "Button1Joy1", "Button1Joy1" }) Level.Press(button);
        Assert.Equal("SuperUser", data.currentUser.name);
        // Engine.Reset discards the scene, and the new controller reads the saved user back: the
        // unlock survives a reload with AdMode 1, every level mark 2 and every level's points
        // 500000.
        Engine.Reset();
        GameData fresh = Level.Controller();
        Assert.Equal("SuperUser", fresh.currentUser.name);
        Assert.Equal(1, fresh.currentUser.AdMode);
        Assert.All(fresh.currentUser.levels, mark => Assert.Equal(2, mark));
        Assert.All(fresh.currentUser.levelPoints, points => Assert.Equal(500000, points));
    }

    [Fact]
    public void LevelCardsLineUpAndShowOnlyInTheirWindow()
    {
        // The card prefab carries a Status child wired into CardScript and is handed to
        // CreateLevelCards as Card.
        GameObject card = Engine.Prefab("Card");
        card.AddComponent<SpriteRenderer>();
        GameObject status = Level.Child("Status", card.transform);
        card.AddComponent<CardScript>().statusSprite = status;
        CreateLevelCards cards = Level.Add<CreateLevelCards>("Cards");
        cards.Card = card;
        Engine.Step(30);
        // 20 cards are expected under the Cards object after 30 frames.
        Assert.Equal(20, cards.transform.childCount);
        Transform near = cards.transform.GetChild(2), far = cards.transform.GetChild(10);
        Assert.Equal("LevelCards", near.name);
        // Card 2 lies inside the visible window and card 10, at local z 20, outside it: the near
        // card shows its status child and is opaque, the far one hides it and is almost
        // transparent.
        Assert.Equal(20, far.localPosition.z);
        Assert.True(near.GetChild(0).gameObject.activeSelf);
        Assert.False(far.GetChild(0).gameObject.activeSelf);
        Assert.True(near.GetComponent<SpriteRenderer>().color.a > 0.9f);
        Assert.True(far.GetComponent<SpriteRenderer>().color.a < 0.1f);
    }

    [Fact]
    public void APanelDragsWithinItsPathAndSnapsToTheNearestPoint()
    {
        // Camera.main finds a camera only by the MainCamera tag, so the tag is set here.
        Level.Add<Camera>("Main Camera").tag = "MainCamera";
        ScriptPan pan = Level.Add<ScriptPan>("Pan");
        Receiver receiver = pan.gameObject.AddComponent<Receiver>();
        pan.path = new Transform[3];
        // Path points at x 0, 5 and 10.
        for (int i = 0; i < 3; i++) (pan.path[i] = Level.Child("Point" + i, null).transform).position = new Vector3(5 * i, 0, 0);
        // Both curves are the straight line from (0, 0) to (1, 1).
        pan.lerpCurve = pan.sineCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        Input.mousePosition = new Vector3(640, 360, 0);
        Engine.Step();
        Input.SetMouseButton(0, true);
        Engine.Step();
        // Dragging 300 pixels left is expected to carry the panel to about x 5, the middle point.
        Input.mousePosition = new Vector3(640 - 300, 360, 0);
        Engine.Step(60);
        Assert.InRange(pan.transform.position.x, 4, 6);
        // Dragging 600 pixels right of the start goes past the first point; the panel may pass it
        // slightly, ending between -2 and just below 0.
        Input.mousePosition = new Vector3(640 + 600, 360, 0);
        Engine.Step(60);
        Assert.InRange(pan.transform.position.x, -2, -0.01f);
        Input.mousePosition = new Vector3(640 - 350, 360, 0);
        Engine.Step(60);
        // After the drag to 350 pixels left, release lets it settle for 120 frames onto exactly
        // (5, 0, 0), the nearest point, and the receiver records SetMessage with index 1.
        Input.SetMouseButton(0, false);
        Engine.Step(120);
        Assert.Equal(new Vector3(5, 0, 0), pan.transform.position);
        Assert.Equal("SetMessage 1", receiver.last);
    }

    [Fact]
    public void TheInstructionPanelSlidesInAndOut()
    {
        RollScreen roll = Level.Add<RollScreen>("Instructions");
        Engine.Step(30);
        // The flag stays false before any roll.
        Assert.False(GameDataStatic.instructionScreen);
        roll.SendMessage("RollIt");
        Engine.Step(40);
        // After the first RollIt the panel is expected at x 26.05444 to three decimals; the second
        // RollIt moves it to x 15.68195 and sets instructionScreen.
        Assert.Equal(26.05444f, roll.transform.position.x, 3);
        roll.SendMessage("RollIt");
        Engine.Step(70);
        Assert.Equal(15.68195f, roll.transform.position.x, 3);
        Assert.True(GameDataStatic.instructionScreen);
    }

    [Fact]
    public void AButtonPressScalesAndAClickReachesItsTarget()
    {
        Level.Add<Camera>("Main Camera").tag = "MainCamera";
        ScriptButton button = Level.Add<ScriptButton>("Button");
        // Placed on the default camera's forward axis at z 10, so the press at (640, 360) lands on
        // it.
        button.transform.position = new Vector3(0, 0, 10);
        button.kScaleClicked = 1.2f;
        button.clickTarget = Level.Add<Receiver>("Target").gameObject;
        button.message = "Clicked";
        Input.mousePosition = new Vector3(640, 360, 0);
        Input.SetMouseButton(0, true);
        Engine.Step();
        // While held the button is scaled to kScaleClicked; release restores 1 and sends "Clicked"
        // to clickTarget.
        Assert.Equal(1.2f, button.transform.localScale.x, 3);
        Input.SetMouseButton(0, false);
        Engine.Step();
        Assert.Equal(1f, button.transform.localScale.x, 3);
        Assert.Equal("Clicked Button", button.clickTarget.GetComponent<Receiver>().last);
        // Cleared so the next check sees only what the second press sends.
        button.clickTarget.GetComponent<Receiver>().last = null;
        Input.SetMouseButton(0, true);
        Engine.Step();
        // Moving 40 pixels off before release must restore the scale but send nothing.
        Input.mousePosition = new Vector3(680, 360, 0);
        Engine.Step();
        Input.SetMouseButton(0, false);
        Engine.Step();
        Assert.Equal(1f, button.transform.localScale.x, 3);
        Assert.Null(button.clickTarget.GetComponent<Receiver>().last);
    }

    [Fact]
    public void ClicksAndMessagesReachTheirReceivers()
    {
        Receiver parent = Level.Add<Receiver>("Parent");
        // ClickIt sits under Parent with func "Go", and its collider at z 10 lies under the
        // centre-screen press.
        ClickIt click = Level.Add<ClickIt>("Click", parent.transform);
        Level.Set(click, "func", "Go");
        click.gameObject.AddComponent<BoxCollider>();
        click.transform.position = new Vector3(0, 0, 10);
        // With GamePadOnMouseDown on a camera, the press is expected to reach Parent as "Go".
        Level.Add<Camera>("PadCamera").gameObject.AddComponent<GamePadOnMouseDown>();
        Input.mousePosition = new Vector3(640, 360, 0);
        Engine.Step();
        Input.SetMouseButton(0, true);
        Engine.Step();
        Assert.Equal("Go", parent.last);

        DestroyGameObj destroyer = Level.Add<DestroyGameObj>("Destroyer");
        destroyer.GOtoDestroy = parent.gameObject;
        // CallDestroy removes Parent and BeginGame loads start.scene; both show by the next frame.
        destroyer.SendMessage("CallDestroy");
        StartGame start = Level.Add<StartGame>("Start");
        start.scene = "Level2";
        start.SendMessage("BeginGame");
        Engine.Step();
        // A destroyed Unity object converts to false, which is what Assert.False checks here.
        Assert.False(parent);
        Assert.Equal("Level2", Application.loadedLevelName);
    }
}
