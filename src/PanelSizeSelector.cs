/*
 * Handles the six board-size buttons. Start copies their Inspector references into static fields
 * so that the static ChangetButtonBackground can reach them, then connects each button to OnClick.
 * A click is ignored during replay, during pause, or while the panel-move animation is still
 * running. Otherwise it rebuilds the board, highlights the chosen button, plays the move animation
 * and sound, and shows the records.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelSizeSelector : MonoBehaviour
{
	// 変数宣言
	public Animator animator;
	public AnimationClip PanelMove;
    public GameObject   Panel_Refresh;
    public GameObject   Btn3x3;
    public GameObject   Btn4x4;
    public GameObject   Btn5x5;
    public GameObject   Btn6x6;
    public GameObject   Btn7x7;
    public GameObject   Btn8x8;

    /// <summary>
    /// These static fields are shared by all instances and must be filled by Start before
    /// ChangetButtonBackground is called.
    /// </summary>
    static GameObject btn3x3;
    static GameObject btn4x4;
    static GameObject btn5x5;
    static GameObject btn6x6;
    static GameObject btn7x7;
    static GameObject btn8x8;

    private void Start()
    {
        btn3x3 = Btn3x3;
        btn4x4 = Btn4x4;
        btn5x5 = Btn5x5;
        btn6x6 = Btn6x6;
        btn7x7 = Btn7x7;
        btn8x8 = Btn8x8;

        // ボタンにコールバック登録
        btn3x3.GetComponent<Button>().onClick.AddListener(() => { OnClick(btn3x3); });
        btn4x4.GetComponent<Button>().onClick.AddListener(() => { OnClick(btn4x4); });
        btn5x5.GetComponent<Button>().onClick.AddListener(() => { OnClick(btn5x5); });
        btn6x6.GetComponent<Button>().onClick.AddListener(() => { OnClick(btn6x6); });
        btn7x7.GetComponent<Button>().onClick.AddListener(() => { OnClick(btn7x7); });
        btn8x8.GetComponent<Button>().onClick.AddListener(() => { OnClick(btn8x8); });

    }

    /// <summary>
    /// オブジェクト破棄時
    /// </summary>
    private void OnDestroy()
    {
        // ボタン
        if (btn3x3 != null)
        {
            // The lambdas have no stored references to remove them individually, so all runtime
            // listeners are cleared.
            btn3x3.GetComponent<Button>().onClick.RemoveAllListeners();
        }
        if (btn4x4 != null)
        {
            btn4x4.GetComponent<Button>().onClick.RemoveAllListeners();
        }
        if (btn5x5 != null)
        {
            btn5x5.GetComponent<Button>().onClick.RemoveAllListeners();
        }
        if (btn6x6 != null)
        {
            btn6x6.GetComponent<Button>().onClick.RemoveAllListeners();
        }
        if (btn7x7 != null)
        {
            btn7x7.GetComponent<Button>().onClick.RemoveAllListeners();
        }
        if (btn8x8 != null)
        {
            btn8x8.GetComponent<Button>().onClick.RemoveAllListeners();
        }
        btn8x8 = null;
        btn7x7 = null;
        btn6x6 = null;
        btn5x5 = null;
        btn4x4 = null;
        btn3x3 = null;
    }

    /// <summary>
	/// サイズ選択ボタンの背景色を切り替えて、現在どのサイズが選択中かをわかりやすくしてみる
    /// <param name="id">選択中のモードの数字</param>
	/// </summary>
	public static void ChangetButtonBackground(int id)
    {
        ConvHtmlColor("#B3B3B3");
        GameObject[] btns = new GameObject[6] { btn3x3, btn4x4, btn5x5, btn6x6, btn7x7, btn8x8 };
        for (int i = 0; i < btns.Length; i++)
        {
            // Array index 0 is the 3x3 button, so id 5 turns index 2 (the 5x5 button) gray and
            // makes the others clear.
            if (i == id - 3)
                btns[i].GetComponent<Image>().color = Color.gray;
            else
                btns[i].GetComponent<Image>().color = Color.clear;
        }
    }

    private static Color32 ConvHtmlColor(string htmlColor)
    {
        ColorUtility.TryParseHtmlString(htmlColor, out Color color);
        return color;
    }

    /// <summary>
	/// クリックしてゲームを始める
	/// </summary>
	private void OnClick(GameObject sender)
    {
        Debug.Log("ButtonXxX_Click");

        // プレイ中は何もしない
        if (GameManager.gameStatus == GameManager.GameStatus.RePlay) { return; }

        // ポーズ中は何もしない
        if (GameManager.gameStatus == GameManager.GameStatus.Pause) { return; }

        // パネルアニメーション中は何もしない
        AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
        // A normalizedTime below 1 means the clip's first pass has not finished; both conditions
        // must hold, so a finished or different state lets the click through.
        if (stateInfo.normalizedTime < 1.0f && stateInfo.IsName(PanelMove.name)){ return; }

        // ボタンのコンポーネントから番号を取得する
        int id = sender.GetComponent<ObjectOption>().ObjectID;

        // The same ObjectID is later used for the highlight index, so it must be the size itself,
        // from 3 to 8.
        GameManager.InitGame(id);
        GameManager.gameStatus = GameManager.GameStatus.Wait;

        ChangetButtonBackground(id);
        animator.Play(PanelMove.name);
        SoundManager.PlaySound(SoundManager.Sound_PanelChange);

        // Runs after InitGame, so it shows the records for the newly built board.
        CompleteLog.DispLogData(GameManager.panelSize, GameManager.panelLayout);
    }
}
