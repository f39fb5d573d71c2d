/*
 * Drives the game screen: it hands the inspector panels to PanelManager, builds the board, and
 * each frame turns the shared static gameStatus into which panels, buttons and counters are shown.
 * Board state lives in PanelManager, and the static properties here only forward to it, so the
 * same values can be reached through either class. Other classes move the state machine by writing
 * gameStatus, while this class advances elapsedTime during play and displays StepCount. Ranking
 * data is loaded at start and saved on quit, and board objects and the step log are cleared on
 * quit, scene unload and destroy.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
   [SerializeField]
    GameObject _completePanel;
    public GameObject CompletePanel
    {
        get { return _completePanel; }
    }
    [SerializeField]
    GameObject _pausePanel;
    public GameObject PausePanel
    {
        get { return _pausePanel; }
    }
    [SerializeField]
    GameObject _basePanel;
    public GameObject BasePanel
    {
        get { return _basePanel; }
    }
    [SerializeField]
    GameObject _numPanel;
    public GameObject NumPanel
    {
        get { return _numPanel; }
    }
    [SerializeField]
    GameObject _logOutPanel;
    public GameObject LogOutPanel
    {
        get { return _logOutPanel; }
    }
    [SerializeField]
    GameObject _refrash_panel;
    public GameObject RefrashPanel
    {
        get { return _refrash_panel; }
    }
    [SerializeField]
    GameObject _gameStepTextBox;
    public GameObject GameStepTextBox
    {
        get { return _gameStepTextBox; }
    }
    [SerializeField]
    GameObject _gameTimeTextBox;
    public GameObject GameTimeTextBox
    {
        get { return _gameTimeTextBox; }
    }
    [SerializeField]
    GameObject _btnPanelPause;
    public GameObject btnPanelPause
    {
        get { return _btnPanelPause; }
    }
    [SerializeField]
    GameObject _btnPanelComplete;
    public GameObject btnPanelComplete
    {
        get { return _btnPanelComplete; }
    }
    [SerializeField]
    GameObject _recordPanel;
    public GameObject RecordPanel
    {
        get { return _recordPanel; }
    }
    [SerializeField]
    GameObject _recordPanelText;
    public GameObject RecordPanelText
    {
        get { return _recordPanelText; }
    }
    [SerializeField]
    GameObject _btnReplay;
    public GameObject btnReplay
    {
        get { return _btnReplay; }
    }
    [SerializeField]
    GameObject _btnReplayStop;
    public GameObject btnReplayStop
    {
        get { return _btnReplayStop; }
    }
    [SerializeField]
    GameObject _imageBest;
    public GameObject ImageBest
    {
        get { return _imageBest; }
    }
    [SerializeField]
    GameObject _rankinText;
    public GameObject RankinText
    {
        get { return _rankinText; }
    }
    [SerializeField]
    GameObject _dispPanel;
    public GameObject DispPanel
    {
        get { return _dispPanel; }
    }

    /// <summary>
    /// Copied into the static completeParticle in Start so static code can reach it.
    /// </summary>
    public ParticleSystem CompleteParticle;
    internal static ParticleSystem completeParticle;

    /// <summary>
    /// Text components are looked up once in Start; the last written strings let the waiting state
    /// skip redundant text updates.
    /// </summary>
    TextMeshProUGUI _cachedGameStepText;
    TextMeshProUGUI _cachedGameTimeText;
    string _lastStepText = string.Empty;
    string _lastTimeText = string.Empty;

    // Delegate to PanelManager for panel logic
    internal static GameObject basePanel
    {
        get { return PanelManager.BasePanel; }
        set { PanelManager.BasePanel = value; }
    }
    internal static GameObject numPanel
    {
        get { return PanelManager.NumPanel; }
        set { PanelManager.NumPanel = value; }
    }
    internal static GameObject dispPanel
    {
        get { return PanelManager.DispPanel; }
        set { PanelManager.DispPanel = value; }
    }
    public static int panelSize
    {
        get { return PanelManager.PanelSize; }
        set { PanelManager.PanelSize = value; }
    }
    public static int panelLayout
    {
        get { return PanelManager.PanelLayoutIndex; }
        set { PanelManager.PanelLayoutIndex = value; }
    }
    internal static float shiftPosX
    {
        get { return PanelManager.ShiftPosX; }
        set { PanelManager.ShiftPosX = value; }
    }
    internal static float shiftPosY
    {
        get { return PanelManager.ShiftPosY; }
        set { PanelManager.ShiftPosY = value; }
    }
    internal static float marginX
    {
        get { return PanelManager.MarginX; }
        set { PanelManager.MarginX = value; }
    }
    internal static float marginY
    {
        get { return PanelManager.MarginY; }
        set { PanelManager.MarginY = value; }
    }
    internal static int[,] arrPanelinfo
    {
        get { return PanelManager.ArrPanelinfo; }
        set { PanelManager.ArrPanelinfo = value; }
    }
    public static GameObject[,] arrPanels
    {
        get { return PanelManager.ArrPanels; }
        set { PanelManager.ArrPanels = value; }
    }
    internal static float pSize
    {
        get { return PanelManager.PSize; }
        set { PanelManager.PSize = value; }
    }
    internal static float baseSize
    {
        get { return PanelManager.BaseSize; }
        set { PanelManager.BaseSize = value; }
    }

    // ゲームの進行状態を定義する列挙型
    internal enum GameStatus
    {
        Wait,       // 待機状態
        Start,      // ゲーム開始
        Pause,      // ポーズ中
        Complete,   // 完成時
        RePlay,     // リプレイ中
        Title       // タイトル表示中
    }

    // 経過時間と歩数のカウント
    public static Time GameTime = new Time();
    /// <summary>
    /// Panel.OnClick adds one per click that moves tiles, however many tiles that click shifts.
    /// </summary>
    public static int StepCount = 0;
    /// <summary>
    /// Seconds of play, accumulated from Time.deltaTime only in the Start state, so pause,
    /// completion and replay freeze the clock.
    /// </summary>
    public static float elapsedTime = 0f;

    // 現在のゲーム状態
    internal static GameStatus gameStatus = GameStatus.Wait;
    internal static GameStatus gameLastStatus = GameStatus.Wait;

    // ゲームの初期化処理
    void Start()
    {
        // Unity honors targetFrameRate only with vSync off, so both are set to cap rendering at
        // 120 frames per second.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 120;

        // Saved results are read first; SaveData writes them back on quit.
        CompleteLog.LoadData();

        // Missing inspector references are filled by a scene lookup. Only BasePanel is created
        // when it is absent, while a missing NumPanel or DispPanel stays null and is passed on as
        // null.
        if (_basePanel == null)
        {
            GameObject foundBase = GameObject.Find("BasePanel");
            if (foundBase != null)
            {
                _basePanel = foundBase;
                Debug.LogWarning("GameManager: _basePanel was null in Inspector. Found GameObject 'BasePanel' and assigned automatically.");
            }
            else
            {
                _basePanel = new GameObject("BasePanel");
                Debug.LogWarning("GameManager: _basePanel was null in Inspector and 'BasePanel' was not found. Created a new GameObject 'BasePanel' automatically.");
            }
        }
        if (_numPanel == null)
        {
            GameObject foundNum = GameObject.Find("NumPanel");
            if (foundNum != null)
            {
                _numPanel = foundNum;
                Debug.LogWarning("GameManager: _numPanel was null in Inspector. Found GameObject 'NumPanel' and assigned automatically.");
            }
        }
        if (_dispPanel == null)
        {
            GameObject foundDisp = GameObject.Find("DispPanel");
            if (foundDisp != null)
            {
                _dispPanel = foundDisp;
                Debug.LogWarning("GameManager: _dispPanel was null in Inspector. Found GameObject 'DispPanel' and assigned automatically.");
            }
        }

        // PanelManager must hold the panels and baseSize before InitGame builds the board;
        // baseSize 6 on a 4×4 board gives each tile a 1.5-unit step in Panel.Start.
        basePanel = _basePanel;
        numPanel = _numPanel;
        dispPanel = _dispPanel;
        baseSize = 6;

        if (_completePanel != null) _completePanel.SetActive(false);
        if (_pausePanel != null) _pausePanel.SetActive(false);
        // Builds the board at the size PanelManager already holds; this method does not set it.
        InitGame(panelSize);
        completeParticle =CompleteParticle;
        if (_btnPanelPause != null) _btnPanelPause.SetActive(false);
        if (_btnPanelComplete != null) _btnPanelComplete.SetActive(false);
        if (_btnReplay != null) _btnReplay.SetActive(false);
        if (_btnReplayStop != null) _btnReplayStop.SetActive(false);
        // Highlights the selector buttons for the current size and layout so the menus match the
        // board just built.
        PanelSizeSelector.ChangetButtonBackground(panelSize);
        PanelLayoutSelector.ChangetPanelLayout(panelLayout);
        // A y scale of 0 collapses the record, log-out and refresh panels so they start hidden
        // without being deactivated.
        var scale = new Vector3(1f, 0f, 1f);
        if (_recordPanel != null) _recordPanel.GetComponent<Transform>().localScale = scale;
        if (_logOutPanel != null) _logOutPanel.GetComponent<Transform>().localScale = scale;
        if (_refrash_panel != null) _refrash_panel.GetComponent<Transform>().localScale = scale;

        if (_gameStepTextBox != null)
        {
            _cachedGameStepText = _gameStepTextBox.GetComponent<TextMeshProUGUI>();
            if (_cachedGameStepText == null)
            {
                Debug.LogWarning("GameStepTextBox に TextMeshProUGUI がアタッチされていません。");
            }
        }
        if (_gameTimeTextBox != null)
        {
            _cachedGameTimeText = _gameTimeTextBox.GetComponent<TextMeshProUGUI>();
            if (_cachedGameTimeText == null)
            {
                Debug.LogWarning("GameTimeTextBox に TextMeshProUGUI がアタッチされていません。");
            }
        }

        // Removed again in OnDestroy so a destroyed component is not called on later unloads.
        SceneManager.sceneUnloaded += SceneUnloadedHandler;
    }

    // ゲーム終了時
    void OnApplicationQuit()
    {
        CompleteLog.SaveData();
        PanelManager.Cleanup();
        CommonData.PanelStepLog.Clear();
    }

    // シーンアンロード時
    void SceneUnloadedHandler(Scene scene)
    {
        PanelManager.Cleanup();
    }

    // シーン破棄時
    void OnDestroy()
    {
        SceneManager.sceneUnloaded -= SceneUnloadedHandler;
        PanelManager.Cleanup();
        CommonData.PanelStepLog.Clear();
    }

    // 毎フレームの更新処理
    void Update()
    {
        // ゲーム開始時はゼロ表示を一度だけ確定して終了
        if(gameStatus == GameStatus.Wait) 
        {
            // Each text is compared with the last written string, so it is touched only when the
            // value changes; the clock reads 00:00 until the first click starts play.
            if (_cachedGameTimeText != null)
            {
                string timeText = "00:00";
                if (timeText != _lastTimeText)
                {
                    _cachedGameTimeText.text = timeText;
                    _lastTimeText = timeText;
                }
            }
            if (_cachedGameStepText != null)
            {
                string stepText = StepCount.ToString();
                if (stepText != _lastStepText)
                {
                    _cachedGameStepText.text = stepText;
                    _lastStepText = stepText;
                }
            }
            if (_btnReplay != null) _btnReplay.SetActive(false);
            if (_btnReplayStop != null) _btnReplayStop.SetActive(false);
        }
        else
        {
            // The other states write the texts without the cache, so it is cleared while they last
            // and a new puzzle writes 00:00 and 0 again.
            _lastTimeText = _lastStepText = string.Empty;
        }
        
        // ゲーム開始中の処理
        if (gameStatus == GameStatus.Start)
        {
            // 経過時間を加算して表示
            elapsedTime += Time.deltaTime;
            // Time and steps are rewritten every frame in play without the cached-string check,
            // and both replay buttons stay hidden.
            var result = CompleteLog.GetStringElapsedTime(elapsedTime);
            if (_cachedGameTimeText != null) _cachedGameTimeText.text = result;
            if (_btnReplay != null) _btnReplay.SetActive(false);
            if (_btnReplayStop != null) _btnReplayStop.SetActive(false);
            if (_cachedGameStepText != null) _cachedGameStepText.text = StepCount.ToString();
            CompletePanelAnimation.IsAnimation = false;
        }

        // 完成時の処理
        if (gameStatus == GameStatus.Complete)
        {
            // Completion re-shows its panel, its buttons and the ranking every frame it lasts,
            // offering Replay and hiding ReplayStop.
            if (_completePanel != null) _completePanel.SetActive(true);
            if (_pausePanel != null) _pausePanel.SetActive(false);
            if (_btnPanelPause != null) _btnPanelPause.SetActive(false);
            if (_btnPanelComplete != null) _btnPanelComplete.SetActive(true);
            CompleteLog.DispRankin(true);
            if (_btnReplay != null) _btnReplay.SetActive(true);
            if (_btnReplayStop != null) _btnReplayStop.SetActive(false);
            if (_cachedGameStepText != null) _cachedGameStepText.text = StepCount.ToString();
        }
        else if (_completePanel != null)
        {
            _completePanel.SetActive(false);
        }

        // ポーズ中の処理
        if (gameStatus == GameStatus.Pause)
        {
            // The pause panel opens only while no other UI is showing, but IsDispUI does not close
            // a pause panel that is already open.
            if (!CommonData.IsDispUI && _pausePanel != null)
            {
                _pausePanel.SetActive(true);
            }
            if (_completePanel != null) _completePanel.SetActive(false);
            if (_btnPanelPause != null) _btnPanelPause.SetActive(true);
            if (_btnPanelComplete != null) _btnPanelComplete.SetActive(false);
        }
        else if (_pausePanel != null)
        {
            _pausePanel.SetActive(false);
        }

        // リプレイ中の処理
        if (gameStatus == GameStatus.RePlay)
        {
            // During replay the step counter keeps updating and only the stop button is offered.
            if (_cachedGameStepText != null) _cachedGameStepText.text = StepCount.ToString();
            if (_btnReplay != null) _btnReplay.SetActive(false);
            if (_btnReplayStop != null) _btnReplayStop.SetActive(true);
            CompletePanelAnimation.IsAnimation = false;
        }
    }

    /// <summary>
    /// These static wrappers let other classes reach PanelManager's board operations through
    /// GameManager.
    /// </summary>
    internal static void InitGame(int PanelSize)
    {
        PanelManager.Initialize(PanelSize);
    }

    internal static void CreatePanels(int[,] arrInfo)
    {
        PanelManager.CreatePanels(arrInfo);
    }

    internal static void ShuffleGame()
    {
        PanelManager.ShuffleGame();
    }

    internal static Vector2Int GetPanelinfoPos(int dispId)
    {
        return PanelManager.GetPanelinfoPos(dispId);
    }

    internal static Vector2Int GetPanelsPos(int dispId)
    {
        return PanelManager.GetPanelsPos(dispId);
    }

    ColorManager colorManager = new ColorManager();
}
