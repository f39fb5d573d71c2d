/*
 * Switches between light and dark mode. A click flips IsDark, retints the button and swaps its
 * icon, recolors the tile numbers and starts a one-second fade of the camera background, which
 * Update drives. ChangeDark applies the same mode instantly and is also called after tiles are
 * rebuilt. Start copies the sprites and this button object into static fields so the static
 * methods can reach them, and OnDestroy clears those fields.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ButtonDark : MonoBehaviour
{
    // 暗転開始
    public GameObject PanelVertical;

    // アイコン
    public Sprite DarkMode;
    public Sprite LightMode;
    /// <summary>
    /// Static copies of the inspector sprites, set in Start together with buttonDark.
    /// </summary>
    static Sprite darkMode;
    static Sprite lightMode;
    
    // 当ゲームオブジェクト
    static GameObject buttonDark;

    // ダークモード
    static internal bool IsDark;
    /// <summary>
    /// True while a background fade is running; Update clears it when the fade ends.
    /// </summary>
    bool IsOnClick;

    /// <summary>
    /// 入れ替える色を宣言
    /// </summary>
    static Color32 colorWhite = new Color32(250, 250, 250, 255);
    /// <summary>
    /// Dark mode uses RGB 60 for the background and button and light mode uses RGB 250, while tile
    /// numbers use 210 in dark mode and 250 in light mode.
    /// </summary>
    static Color32 colorBlack = new Color32(60, 60, 60, 255);
    static Color32 colorBlackChar = new Color32(210, 210, 210, 255);

    // 入れ替える期間
    float duration = 1f;
    /// <summary>
    /// startColor and endColor are the two ends of the fade, set by ChangeDarkLeap and read by
    /// Update.
    /// </summary>
    static Color32 startColor;
    static Color32 endColor;

    // オブジェクトのレンダラー
    Renderer objectRenderer;

    // 経過時間
    float timeElapsed;

    // Start is called before the first frame update
    void Start()
    {
        // 各アイコン
        darkMode = DarkMode;
        lightMode = LightMode;
        buttonDark = gameObject;

        // ボタンのクリックイベントにOnClickメソッドを登録する
        gameObject.GetComponent<Button>().onClick.AddListener(OnClick);

        // ダークモードの場合ダーク化する
        ChangeDark();
    }

    /// <summary>
    /// インスタンス破棄時にリスナー登録解除を行い参照切れを防ぐ
    /// </summary>
    private void OnDestroy()
    {
        Button btn = gameObject.GetComponent<Button>();
        if (btn != null)
        {
            btn.onClick.RemoveListener(OnClick);
        }

        // 静的フィールドの参照を解除して再生成時の参照切れを防ぐ（建っていればnull設定）
        buttonDark = null;
        // After the button is destroyed, the static methods still change the background and tile
        // text but skip the icon.
        darkMode = null;
        lightMode = null;
    }

    // Update is called once per frame
    void Update()
    {
        // クリック中だったら
        if (IsOnClick)
        {
            // 時間内なら条件を引き続き続ける
            if (timeElapsed < duration)
            {
                // 時間を計測する
                timeElapsed += Time.deltaTime;

                // 終了色を待つ内容を更新する
                float t = timeElapsed / duration;

                // 背景の色を入れ替える
                Camera.main.backgroundColor = Color.Lerp(startColor, endColor, t);
            }
            else
            {
                // クリックフラグを戻し、経過時間を初期化する
                IsOnClick = false;
                // The last Lerp frame may push timeElapsed past duration, but Color.Lerp clamps t
                // to 1, so the background ends exactly at endColor. For example, at timeElapsed
                // 0.5, t = 0.5 and the background sits midway between the two colors.
                timeElapsed = 0;
            }
        }
    }

    /// <summary>
    /// クリック時に呼ばれるメソッド
    /// </summary>
    public void OnClick()
    {

        // Update starts the fade on the next frame, after ChangeDarkLeap below has set both fade
        // colors.
        IsOnClick = true;

        // ダークモードフラグを更新する
        if (IsDark)
        {
            IsDark = false;
        }
        else
        {
            IsDark = true;
        }

        // ダーク、ブライトモードに変更する
        ChangeDarkLeap();

        // サウンドを再生する
        SoundManager.PlaySound(SoundManager.Sound_LightOnOff);
    }

    /// <summary>
    /// ダークモードに変更する
    /// </summary>
    static internal void ChangeDarkLeap()
    {
        // 暗転の色を取得
        if (IsDark)
        {
            // Only the fade target is set here; the background itself changes gradually in Update.
            endColor = colorBlack;

            // アイコンを変更して、当該フォルダを暗色にする
            if (buttonDark != null)
            {
                buttonDark.GetComponent<Image>().color = colorBlack;
                buttonDark.GetComponent<Image>().sprite = darkMode;
            }
        }
        else
        {
            endColor = colorWhite;

            // アイコンを変更して、当該フォルダを明色にする
            if (buttonDark != null)
            {
                buttonDark.GetComponent<Image>().color = colorWhite;
                buttonDark.GetComponent<Image>().sprite = lightMode;
            }
        }

        // 現在の背景の色を取得
        startColor = Camera.main.backgroundColor;

        // パネルの中の文字も状態に応じて変更する
        ChangePanelCharDark();

    }

    /// <summary>
    /// ダークモードに変更する
    /// </summary>
    static internal void ChangeDark()
    {
        // 暗転の色を取得
        if (IsDark)
        {
            // 背景の色を入れ替える
            Camera.main.backgroundColor = colorBlack;

            // アイコンを変更して、当該フォルダを暗色にする
            if (buttonDark != null)
            {
                buttonDark.GetComponent<Image>().color = colorBlack;
                buttonDark.GetComponent<Image>().sprite = darkMode;
            }
        }
        else
        {
            // 背景の色を入れ替える
            Camera.main.backgroundColor = colorWhite;

            // アイコンを変更して、当該フォルダを明色にする
            if (buttonDark != null)
            {
                buttonDark.GetComponent<Image>().color = colorWhite;
                buttonDark.GetComponent<Image>().sprite = lightMode;
            }
        }

        // パネルの中の文字も状態に応じて変更する
        ChangePanelCharDark();
    }

    // =========================================
    // パネルの内容を明暗に応じて変更する
    private static void ChangePanelCharDark()
    {
        // パネル配列内ループ
        GameObject[,] panelArrs = GameManager.arrPanels;
        // Reads GameManager.arrPanels and walks every cell between its bounds, skipping the null
        // empty cell and tiles without a TextMeshPro child.
        int upperBoundX = panelArrs.GetUpperBound(0);
        int upperBoundY = panelArrs.GetUpperBound(1);
        for (int i = panelArrs.GetLowerBound(0); i <= upperBoundX; i++)
        {
            for (int j = panelArrs.GetLowerBound(1); j <= upperBoundY; j++)
            {
                if (panelArrs[i, j] != null)
                {
                    if (panelArrs[i, j].GetComponentInChildren<TextMeshPro>() != null)
                    {
                        TextMeshPro panelfont = panelArrs[i, j].GetComponentInChildren<TextMeshPro>();

                        if (IsDark)
                        {
                            panelfont.color = colorBlackChar;
                        }
                        else
                        {
                            panelfont.color = colorWhite;
                        }
                    }
                }
            }
        }
    }
}
