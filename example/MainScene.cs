/*
 * The game's scene, built in code the way the engine loads its scene file: the objects, their
 * components, the inspector references (private [SerializeField] fields set by reflection, as the
 * engine's loader does) and the buttons whose scripts have a public OnClick that they don't
 * register themselves (the engine's persistent listeners). Behaviours are added in the order their
 * Start calls need: the selectors before GameManager (its Start highlights their buttons and builds
 * the board with the layout they hold), ButtonDark after it (its Start recolours the tiles).
 * Animation clips, sounds and sprites are blank placeholders with a name.
 */
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the whole scene in one pass: world objects for the board and its tile template, a Canvas
/// tree of UI objects, then the game's behaviours with their references filled in. Child and Ui
/// create and parent each object, Set writes private fields by reflection, and Wire adds a script's
/// OnClick to its Button's onClick. Each AddComponent wakes the new behaviour at once if its object
/// is active in the hierarchy, so Awake does not see fields assigned after that call. Start runs on
/// the player loop's first frame, in the order the behaviours were added. Program calls Build
/// before that loop, so every Start sees the finished scene.
/// </summary>
public static class MainScene
{
    /// <summary>
    /// Objects are created before any behaviour, so each reference a behaviour is handed already
    /// exists when it is assigned.
    /// </summary>
    public static void Build()
    {
        new GameObject("Main Camera", typeof(Camera));
        new GameObject("EventSystem", typeof(EventSystem));
        // One clip object is shared by the board's Animator, both selectors and the new-game
        // button. The stub Animator finds a clip whose name equals the played state. A state with
        // no clip of that name reads normalizedTime 1 at once, while PanelMove reads 0.5 after
        // 0.25 s of its 0.5 s length.
        var panelMove = new AnimationClip("PanelMove", 0.5f);

        // The board; the tiles are clones of the template NumPanel, kept under an inactive holder.
        GameObject board = Child(null, "Board", typeof(Animator));
        board.GetComponent<Animator>().clips = new[] { panelMove };
        GameObject basePanel = Child(board, "BasePanel");
        GameObject templates = Child(null, "Templates");
        // The holder is deactivated before NumPanel is added, so the template's behaviours are
        // never woken or started. The template can't be clicked or found by GameObject.Find and is
        // left out of the printed board. Instantiate copies it under another parent and wakes the
        // copy there.
        templates.SetActive(false);
        GameObject numPanel = Child(templates, "NumPanel", typeof(SpriteRenderer));
        // The number text is a child, which the board printout reaches through
        // GetComponentInChildren from the object holding the SpriteRenderer.
        Child(numPanel, "PanelTextID", typeof(TextMeshPro));
        GameObject particle = Child(null, "CompleteParticle", typeof(ParticleSystem));

        // The UI: six panels that move between the landscape and the portrait container.
        GameObject canvas = Ui(null, "Canvas");
        GameObject horizontal = Ui(canvas, "PanelHorizontal");
        GameObject vertical = Ui(canvas, "PanelVertical");
        vertical.GetComponent<RectTransform>().sizeDelta = new Vector2(720, 1612);

        GameObject counters = Ui(vertical, "PanelCounter");
        GameObject stepText = Ui(counters, "StepText", typeof(TextMeshProUGUI), typeof(Button));
        GameObject timeText = Ui(counters, "TimeText", typeof(TextMeshProUGUI), typeof(Button));

        GameObject sizes = Ui(vertical, "PanelSize");
        var sizeButtons = new GameObject[6];
        // For i from 0 to 5, the name and ObjectID both use i + 3. For example, i = 2 gives Btn5x5
        // with ObjectID 5, so the IDs run 3 to 8 and sizeButtons[0] is the 3x3 button.
        for (int i = 0; i < 6; i++)
        {
            sizeButtons[i] = Ui(sizes, $"Btn{i + 3}x{i + 3}", typeof(Image), typeof(Button));
            sizeButtons[i].AddComponent<ObjectOption>().ObjectID = i + 3;
        }

        GameObject layouts = Ui(vertical, "PanelLayout");
        string[] layoutNames = { "BtnParalle", "BtnSnake", "BtnSpiral", "BtnParalle2", "BtnSnake2", "BtnSpiral2" };
        var layoutButtons = new GameObject[6];
        // Here ObjectID is the index into layoutNames, so BtnParalle is 0 and BtnSpiral2 is 5. The
        // array order fixes both the ID and the selector field each button is assigned to below.
        for (int i = 0; i < 6; i++)
        {
            layoutButtons[i] = Ui(layouts, layoutNames[i], typeof(Image), typeof(Button));
            layoutButtons[i].AddComponent<ObjectOption>().ObjectID = i;
        }

        GameObject menu = Ui(vertical, "PanelMenu");
        // This Animator holds PanelColorChange, the same clip object the ButtonColor script is
        // given below.
        GameObject buttonColor = Ui(menu, "ButtonColor", typeof(Image), typeof(Button), typeof(Animator));
        var panelColorChange = new AnimationClip("PanelColorChange", 0.3f);
        buttonColor.GetComponent<Animator>().clips = new[] { panelColorChange };
        GameObject buttonDark = Ui(menu, "ButtonDark", typeof(Image), typeof(Button));
        GameObject buttonSound = Ui(menu, "ButtonSound", typeof(Image), typeof(Button));
        GameObject buttonPause = Ui(menu, "ButtonPause", typeof(Image), typeof(Button));
        GameObject buttonRanking = Ui(menu, "ButtonRanking", typeof(Image), typeof(Button));
        // ButtonRefresh and ButtonLogOut have no Image, so the printed UI shows only their names.
        GameObject buttonRefresh = Ui(menu, "ButtonRefresh", typeof(Button));
        GameObject buttonLogOut = Ui(menu, "ButtonLogOut", typeof(Button));

        GameObject play = Ui(vertical, "PanelPlay");
        GameObject dispPanel = Ui(play, "DispPanel", typeof(Image));
        GameObject btnPanelComplete = Ui(play, "BtnPanelComplete");
        GameObject buttonNewGame = Ui(btnPanelComplete, "ButtonNewGame", typeof(Button));
        GameObject buttonReplay = Ui(play, "ButtonReplay", typeof(Button));
        GameObject buttonReplayStop = Ui(play, "ButtonReplayStop", typeof(Button));
        GameObject buttonReplayPause = Ui(buttonReplayStop, "ButtonReplayPause", typeof(Button));
        GameObject btnPanelPause = Ui(play, "BtnPanelPause");
        GameObject pauseMark = Ui(btnPanelPause, "PauseMark", typeof(Image));

        GameObject records = Ui(vertical, "PanelRecords");
        GameObject recordPanel = Ui(records, "RecordPanel");
        GameObject recordText = Ui(recordPanel, "RecordText", typeof(TextMeshProUGUI));
        GameObject buttonDelete = Ui(recordPanel, "ButtonDelete", typeof(Button));

        // The panels and dialogs over the game.
        GameObject completePanel = Ui(canvas, "CompletePanel", typeof(Animator));
        var completeClip = new AnimationClip("CompletePanel", 1f);
        completePanel.GetComponent<Animator>().clips = new[] { completeClip };
        // The CanvasRenderer makes the printed UI line show this text's alpha, which starts at 1.
        GameObject rankinText = Ui(completePanel, "RankinText", typeof(TextMeshProUGUI), typeof(CanvasRenderer));
        GameObject imageBest = Ui(completePanel, "ImageBest", typeof(Image));
        // The printed UI names this sprite as BadgeBest.
        imageBest.GetComponent<Image>().sprite = new Sprite("BadgeBest");
        GameObject pausePanel = Ui(canvas, "PausePanel", typeof(Animator));
        var pauseClip = new AnimationClip("PauseAnimation", 1f);
        pausePanel.GetComponent<Animator>().clips = new[] { pauseClip };
        GameObject logOutPanel = Ui(canvas, "LogOutPanel");
        GameObject logOutOK = Ui(logOutPanel, "LogOutOK", typeof(Button));
        GameObject logOutCancel = Ui(logOutPanel, "LogOutCancel", typeof(Button));
        GameObject refreshPanel = Ui(canvas, "RefreshPanel");
        GameObject refreshOK = Ui(refreshPanel, "RefreshOK", typeof(Button));
        GameObject refreshCancel = Ui(refreshPanel, "RefreshCancel", typeof(Button));

        // The game's behaviours, in the order their Start calls need.
        GameObject manager = Child(null, "GameManager");
        manager.AddComponent<DataManager>();
        manager.AddComponent<CommonData>();
        manager.AddComponent<PanelLayout>();
        manager.AddComponent<CompleteCheck>();
        manager.AddComponent<ObjectLerpOpen>();
        // The template's Panel is added while its holder is inactive, so it stays unwoken. Each
        // clone gets its own Panel, with public and [SerializeField] fields copied from this one.
        numPanel.AddComponent<Panel>();

        // After PlayOneShot, a clip's length is how long AudioSource.isPlaying stays true; for
        // example, Complete keeps it true for 1.5 s.
        SoundManager sound = Child(null, "SoundManager").AddComponent<SoundManager>();
        sound.sound_BGM = new AudioClip("BGM", 120f);
        sound.sound_Move = new AudioClip("Move", 0.1f);
        sound.sound_Complete = new AudioClip("Complete", 1.5f);
        sound.sound_PanelChange = new AudioClip("PanelChange", 0.3f);
        sound.sound_OpenClose = new AudioClip("OpenClose", 0.2f);
        sound.sound_Pause = new AudioClip("Pause", 0.2f);
        sound.sound_Step = new AudioClip("Step", 0.1f);
        sound.sound_Clock = new AudioClip("Clock", 0.2f);
        sound.sound_EndApp = new AudioClip("EndApp", 1f);
        sound.sound_LightOnOff = new AudioClip("LightOnOff", 0.2f);

        // The six buttons go in by size, sizeButtons[0] to Btn3x3 through sizeButtons[5] to
        // Btn8x8.
        PanelSizeSelector sizeSelector = sizes.AddComponent<PanelSizeSelector>();
        // Both selectors and the new-game button drive the board's single Animator, so whichever
        // calls Play last sets its state.
        sizeSelector.animator = board.GetComponent<Animator>();
        sizeSelector.PanelMove = panelMove;
        sizeSelector.Panel_Refresh = refreshPanel;
        sizeSelector.Btn3x3 = sizeButtons[0];
        sizeSelector.Btn4x4 = sizeButtons[1];
        sizeSelector.Btn5x5 = sizeButtons[2];
        sizeSelector.Btn6x6 = sizeButtons[3];
        sizeSelector.Btn7x7 = sizeButtons[4];
        sizeSelector.Btn8x8 = sizeButtons[5];

        PanelLayoutSelector layoutSelector = layouts.AddComponent<PanelLayoutSelector>();
        layoutSelector.animator = board.GetComponent<Animator>();
        layoutSelector.PanelMove = panelMove;
        layoutSelector.BtnParalle = layoutButtons[0];
        layoutSelector.BtnSnake = layoutButtons[1];
        layoutSelector.BtnSpiral = layoutButtons[2];
        layoutSelector.BtnParalle2 = layoutButtons[3];
        layoutSelector.BtnSnake2 = layoutButtons[4];
        layoutSelector.BtnSpiral2 = layoutButtons[5];

        // CompleteLog sits on the manager object. Its text and badge components belong to the same
        // objects GameManager receives below through Set.
        CompleteLog completeLog = manager.AddComponent<CompleteLog>();
        completeLog.RankinText = rankinText.GetComponent<TextMeshProUGUI>();
        completeLog.RecordText = recordText.GetComponent<TextMeshProUGUI>();
        completeLog.ImageBest = imageBest.GetComponent<Image>();

        // GameManager's references are private fields, written by name with Set. A name that
        // matches no private field of GameManager's own class makes GetField return null, and the
        // call throws and stops Build.
        GameManager gameManager = manager.AddComponent<GameManager>();
        Set(gameManager, "_completePanel", completePanel);
        Set(gameManager, "_pausePanel", pausePanel);
        Set(gameManager, "_basePanel", basePanel);
        Set(gameManager, "_numPanel", numPanel);
        Set(gameManager, "_logOutPanel", logOutPanel);
        Set(gameManager, "_refrash_panel", refreshPanel);
        Set(gameManager, "_gameStepTextBox", stepText);
        Set(gameManager, "_gameTimeTextBox", timeText);
        Set(gameManager, "_btnPanelPause", btnPanelPause);
        Set(gameManager, "_btnPanelComplete", btnPanelComplete);
        Set(gameManager, "_recordPanel", recordPanel);
        Set(gameManager, "_recordPanelText", recordText);
        Set(gameManager, "_btnReplay", buttonReplay);
        Set(gameManager, "_btnReplayStop", buttonReplayStop);
        Set(gameManager, "_imageBest", imageBest);
        Set(gameManager, "_rankinText", rankinText);
        Set(gameManager, "_dispPanel", dispPanel);
        // CompleteParticle is public, so it is assigned directly.
        gameManager.CompleteParticle = particle.GetComponent<ParticleSystem>();

        ButtonDark dark = buttonDark.AddComponent<ButtonDark>();
        // PanelVertical is the container that holds all six moving panels at this point.
        dark.PanelVertical = vertical;
        dark.DarkMode = new Sprite("IconDarkMode");
        dark.LightMode = new Sprite("IconLightMode");

        ButtonColor color = buttonColor.AddComponent<ButtonColor>();
        color.animator = buttonColor.GetComponent<Animator>();
        color.PanelColorChange = panelColorChange;
        color.dispPanel = dispPanel;
        // When a Button is present, a click invokes its onClick, and OnMouseDown is then not
        // called on that object.
        Wire(buttonColor, color.OnClick);

        ButtonSound soundButton = buttonSound.AddComponent<ButtonSound>();
        soundButton.VolumeOn = new Sprite("IconVolumeOn");
        soundButton.VolumeOff = new Sprite("IconVolumeOff");
        soundButton.imgSound0 = new Sprite("IconSound0");
        soundButton.imgSound1 = new Sprite("IconSound1");
        soundButton.imgSound2 = new Sprite("IconSound2");
        Wire(buttonSound, soundButton.OnClick);

        // One pair of sprites is shared by the button's Image, ButtonPause and PauseIcon, so the
        // Image starts on the same object both scripts hold as PauseImage.
        var pauseImage = new Sprite("IconPause");
        var playImage = new Sprite("IconPlay");
        buttonPause.GetComponent<Image>().sprite = pauseImage;
        ButtonPause pause = buttonPause.AddComponent<ButtonPause>();
        pause.PauseImage = pauseImage;
        pause.PlayImage = playImage;
        pause.PauseBtn1 = buttonPause;
        pause.PauseBtn2 = pauseMark;
        Wire(buttonPause, pause.OnClick);
        // PauseIcon sits on the same button with the same four references; only ButtonPause is
        // wired to the click.
        PauseIcon pauseIcon = buttonPause.AddComponent<PauseIcon>();
        pauseIcon.PauseImage = pauseImage;
        pauseIcon.PlayImage = playImage;
        pauseIcon.PauseBtn1 = buttonPause;
        pauseIcon.PauseBtn2 = pauseMark;
        pausePanel.AddComponent<ButtonPauseAnimation>().PauseAnimation = pauseClip;

        ButtonRankingOpen ranking = buttonRanking.AddComponent<ButtonRankingOpen>();
        ranking.RecordPanel = recordPanel;
        ranking.OpenImage = new Sprite("IconRecordOpen");
        ranking.CloseImage = new Sprite("IconRecordClose");
        // The button starts on the open icon, so the printed screen names IconRecordOpen before
        // the first click.
        buttonRanking.GetComponent<Image>().sprite = ranking.OpenImage;
        Wire(buttonRanking, ranking.OnClick);
        Wire(buttonDelete, buttonDelete.AddComponent<ButtonDelete>().OnClick);

        // The refresh dialog opens the way the quit dialog does.
        foreach (var (button, dialog) in new[] { (buttonRefresh, refreshPanel), (buttonLogOut, logOutPanel) })
        {
            ButtonLogOut open = button.AddComponent<ButtonLogOut>();
            open.Panel_LogOut = dialog;
            open.PausePanel = pausePanel;
            Wire(button, open.OnClick);
        }
        // The dialogs get their OK and Cancel Button components rather than their objects; Build
        // adds no listener to those buttons.
        LogOutPanel logOut = logOutPanel.AddComponent<LogOutPanel>();
        logOut.ButtonOK = logOutOK.GetComponent<Button>();
        logOut.ButtonCancel = logOutCancel.GetComponent<Button>();
        RefreshPanelButton refresh = refreshPanel.AddComponent<RefreshPanelButton>();
        refresh.RefreshOkButton = refreshOK.GetComponent<Button>();
        refresh.RefreshCancelButton = refreshCancel.GetComponent<Button>();

        ButtonComplete newGame = buttonNewGame.AddComponent<ButtonComplete>();
        newGame.animator = board.GetComponent<Animator>();
        newGame.PanelMove = panelMove;
        Wire(buttonNewGame, newGame.OnClick);
        ButtonRePlay replay = buttonReplay.AddComponent<ButtonRePlay>();
        // RePlayPanel is ButtonReplayStop, the parent of ButtonReplayPause. Deactivating it or
        // scaling it to zero also hides the pause button from clicks and from the printout.
        replay.RePlayPanel = buttonReplayStop;
        Wire(buttonReplay, replay.OnClick);
        Wire(buttonReplayStop, buttonReplayStop.AddComponent<ButtonRePlayStop>().OnClick);
        Wire(buttonReplayPause, buttonReplayPause.AddComponent<ButtonRePlayPause>().OnClick);

        completePanel.AddComponent<CompletePanelAnimation>().CompletePanel = completeClip;
        rankinText.AddComponent<UGUI_Animation>();
        stepText.AddComponent<ButtonStep>();
        timeText.AddComponent<ButtonClock>();
        recordPanel.AddComponent<ClickBlocker>();
        logOutPanel.AddComponent<ClickBlocker>();
        refreshPanel.AddComponent<ClickBlocker>();

        // The detector gets both containers and the six panels by position, panel1 being the
        // counters and panel6 the records.
        OrientationChangeDetector orientation = canvas.AddComponent<OrientationChangeDetector>();
        orientation.panelHorizontal = horizontal;
        orientation.panelVertical = vertical;
        orientation.panel1 = counters;
        orientation.panel2 = sizes;
        orientation.panel3 = layouts;
        orientation.panel4 = menu;
        orientation.panel5 = play;
        orientation.panel6 = records;
    }

    /// <summary>
    /// Components passed to the constructor are attached while the object is still a root, then
    /// SetParent appends it as its parent's last child. Creation order is therefore the order
    /// ShowUi prints children and GetComponentInChildren searches them. A null parent leaves a root
    /// object.
    /// </summary>
    static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        var gameObject = new GameObject(name, components);
        gameObject.transform.SetParent(parent?.transform, false);
        return gameObject;
    }

    /// <summary>
    /// Prepending RectTransform makes the constructor build a RectTransform, which marks a UI
    /// object. Show prints RectTransform roots as the UI tree and leaves them off the board.
    /// </summary>
    static GameObject Ui(GameObject parent, string name, params Type[] components) =>
        Child(parent, name, components.Prepend(typeof(RectTransform)).ToArray());

    static void Set(object component, string field, object value)
    {
        // Instance and NonPublic find private fields of the component's own class, not of its base
        // classes. The value is passed unconverted, so its type must fit the field's type or
        // SetValue throws.
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
    }

    /// <summary>
    /// The object must already have a Button. The listener runs when Player.Click invokes onClick
    /// on the press frame, which follows one hover frame.
    /// </summary>
    static void Wire(GameObject button, Action onClick) => button.GetComponent<Button>().onClick.AddListener(onClick);
}
