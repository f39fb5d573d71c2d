/*
 * Lets the player pick one of six layout patterns and rebuilds the board with it. Start stores the
 * six buttons in static fields and in arrButtons and wires each one to OnClick. A click that is
 * not blocked saves the button's ObjectID as PanelManager.PanelLayoutIndex, highlights that
 * button, rebuilds the board and refreshes the record panel for the new size and layout.
 * ChangetPanelLayout is static, so the highlight can be set without an instance.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static CommonData;

public class PanelLayoutSelector : MonoBehaviour
{
    // 配置のパターンID
    public static int panelLayoutId = 0;

    // 作成するボタン
    public GameObject BtnParalle;
    public GameObject BtnSpiral;
    public GameObject BtnSnake;
    public GameObject BtnParalle2;
    public GameObject BtnSpiral2;
    public GameObject BtnSnake2;

    // オブジェクトのアクセス用変数
    public static GameObject btnParalle;
    public static GameObject btnSpiral;
    public static GameObject btnSnake;
    public static GameObject btnParalle2;
    public static GameObject btnSpiral2;
    public static GameObject btnSnake2;
    /// <summary>
    /// An index into this array is the layout id that ChangetPanelLayout highlights, so ObjectID
    /// values must follow the order filled in Start, not the declaration order above.
    /// </summary>
    private static GameObject[] arrButtons = new GameObject[6];

    public Animator animator;                   // アニメーター
    public AnimationClip PanelMove;             // パネルアニメーション

    // Start is called before the first frame update
    void Start()
    {
        // 破棄時にクリアされていれば作り直す
        if (arrButtons == null)
        {
            // OnDestroy sets the array to null, so a fresh array is needed when the scene loads
            // again.
            arrButtons = new GameObject[6];
        }

        // ゲームオブジェクトを格納しておく
        btnParalle = BtnParalle;
        btnSnake = BtnSnake;
        btnSpiral = BtnSpiral;
        btnParalle2 = BtnParalle2;
        btnSnake2 = BtnSnake2;
        btnSpiral2 = BtnSpiral2;
        // Order 0 to 5: Paralle, Snake and Spiral, then the three second variants in the same
        // order.
        arrButtons[0] = btnParalle;
        arrButtons[1] = btnSnake;
        arrButtons[2] = btnSpiral;
        arrButtons[3] = btnParalle2;
        arrButtons[4] = btnSnake2;
        arrButtons[5] = btnSpiral2;

        // 変更ボタンを作る
        btnParalle.GetComponent<Button>().onClick.AddListener(() => OnClick(btnParalle));
        btnSnake.GetComponent<Button>().onClick.AddListener(() => OnClick(btnSnake));
        btnSpiral.GetComponent<Button>().onClick.AddListener(() => OnClick(btnSpiral));
        btnParalle2.GetComponent<Button>().onClick.AddListener(() => OnClick(btnParalle2));
        btnSnake2.GetComponent<Button>().onClick.AddListener(() => OnClick(btnSnake2));
        btnSpiral2.GetComponent<Button>().onClick.AddListener(() => OnClick(btnSpiral2));

        // 初期化してある配置を設定する
        panelLayoutId = PanelManager.PanelLayoutIndex;
    }

    /// <summary>
    /// インスタンス破棄時にリスナー登録解除を行い参照切れを防ぐ
    /// </summary>
    private void OnDestroy()
    {
        // 保持しているボタンの参照からリスナーを削除する
        if (btnParalle != null)
        {
            // RemoveAllListeners drops only listeners added from script, such as the lambdas from
            // Start.
            btnParalle.GetComponent<Button>().onClick.RemoveAllListeners();
        }
        if (btnSnake != null)
        {
            btnSnake.GetComponent<Button>().onClick.RemoveAllListeners();
        }
        if (btnSpiral != null)
        {
            btnSpiral.GetComponent<Button>().onClick.RemoveAllListeners();
        }

        if (btnParalle2 != null)
        {
            btnParalle2.GetComponent<Button>().onClick.RemoveAllListeners();
        }
        if (btnSnake2 != null)
        {
            btnSnake2.GetComponent<Button>().onClick.RemoveAllListeners();
        }
        if (btnSpiral2 != null)
        {
            btnSpiral2.GetComponent<Button>().onClick.RemoveAllListeners();
        }

        // 静的参照をクリアして建っていればnull設定（再生成時に古い参照を残さない）
        btnParalle = null;
        btnSnake = null;
        btnSpiral = null;
        btnParalle2 = null;
        btnSnake2 = null;
        btnSpiral2 = null;
        arrButtons = null;
    }

    /// <summary>
    /// パネルの配置を変更する
    /// </summary>
    /// <param name="id"></param>
    public static void ChangetPanelLayout(int id)
    {
        // An id outside 0 to 5 is still stored, but it leaves every button gray.
        panelLayoutId = id;

        //色を作る前に作っておく
        ColorUtility.TryParseHtmlString("#C7C7C7", out Color SubColor);

        // 背景色を変更する
        for (int i = 0; i < arrButtons.Length; i++)
        {
            if (i == id)
            {
                arrButtons[i].GetComponent<Image>().color = Color.white;
            }
            else
            {
                arrButtons[i].GetComponent<Image>().color = SubColor;
            }
        }
    }

    /// <summary>
    /// ボタンをクリックしたとき
    /// </summary>
    /// <param name="sender"></param>
    public void OnClick(GameObject sender)
    {
        // リプレイ中はクリックしてもスルーする
        if (GameManager.gameStatus == GameManager.GameStatus.RePlay)
        {
            // Layout changes are refused during replay and pause, leaving the current board and
            // status untouched.
            return;
        }

        // ポーズ中はクリックしてもスルーする
        if (GameManager.gameStatus == GameManager.GameStatus.Pause)
        {
            return;
        }

        // アニメーションの再生状況
        AnimatorStateInfo panelAnim = animator.GetCurrentAnimatorStateInfo(0);

        // アニメーションが再生中であれば処理を抜ける
        if (panelAnim.normalizedTime < 1f && panelAnim.IsName(PanelMove.name))
        {
            // While the PanelMove animation on layer 0 has not reached normalizedTime 1, clicks
            // are ignored, so a layout change cannot restart it midway.
            return;
        }

        // クリックしたボタンのIDを取得する
        int buttonId = sender.GetComponent<ObjectOption>().ObjectID;

        // IDを配置タイプのIDに格納する
        PanelManager.PanelLayoutIndex = buttonId;

        // ボタンの色を変更する
        ChangetPanelLayout(buttonId);

        // 配置をいれかえる
        GameManager.InitGame(GameManager.panelSize);

        // Because replay clicks return above, InitGame always runs outside RePlay, and Wait is set
        // only after the new board is built.
        GameManager.gameStatus = GameManager.GameStatus.Wait;

        // アニメーション
        animator.Play(PanelMove.name);

        // サウンドを再生する
        SoundManager.PlaySound(SoundManager.Sound_PanelChange);

        // 記録パネルの初期化
        CompleteLog.DispLogData(PanelManager.PanelSize, PanelManager.PanelLayoutIndex);
    }
}
