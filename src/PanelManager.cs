/*
 * Keeps the puzzle board as static state shared across the game and builds it. Initialize derives
 * the tile scale and the top-left cell position from BaseSize and PanelSize. Outside replay it
 * then creates a layout, shuffles it and clears the step log, and finally CreatePanels turns
 * ArrPanelinfo into tile objects. ArrPanelinfo holds the number at each [x, y] cell, with
 * PanelSize * PanelSize marking the empty cell. ArrPanels holds the tile object for the same cell,
 * or null at the empty one, and the lookups and Cleanup work on these two arrays.
 */
using TMPro;
using UnityEngine;
using static CommonData;

/// <summary>
/// パネルを管理するクラス
/// </summary>
internal static class PanelManager
{
    /// <summary>
    /// おおもとのオブジェクトプロパティ
    /// </summary>
    internal static GameObject BasePanel { get; set; }

    /// <summary>
    /// おおもとのオブジェクトを複製して並べるためのプロパティ
    /// </summary>
    internal static GameObject NumPanel { get; set; }

    /// <summary>
    /// 完成後の数字描画プロパティ
    /// </summary>
    internal static GameObject DispPanel { get; set; }

    /// <summary>
    /// 縦横の数のプロパティ
    /// </summary>
    internal static int PanelSize { get; set; }

    /// <summary>
    /// 配置パターンのプロパティ
    /// </summary>
    internal static int PanelLayoutIndex { get; set; }

    /// <summary>
    /// パネルの配置情報プロパティ
    /// </summary>
    internal static int[,] ArrPanelinfo { get; set; }

    /// <summary>
    /// 2Dのゲームオブジェクトの配列
    /// </summary>
    internal static GameObject[,] ArrPanels { get; set; }

    #region 初期化メソッド

    /// <summary>
    /// 初期化メソッド
    /// </summary>
    internal static void Initialize(int panelSize)
    {
        PanelSize = panelSize;   // パネル数を設定

        // The base is drawn at BaseSize * 1.01, which is 6.06 with the default BaseSize of 6.
        float baseScaleRate = 1.01f;

        // ベースパネルのサイズを設定
        if (BasePanel != null)
        {
            BasePanel.transform.localScale = new Vector3(BaseSize * baseScaleRate, BaseSize * baseScaleRate, 0f);
        }

        // Each tile is scaled to 0.95 / PanelSize, for example 0.2375 on a 4 by 4 board.
        float panelScaleRate = 0.95f;

        // パネルサイズをパネル数に合わせて設定
        PSize = (1f / PanelSize) * panelScaleRate;

        // パネルを盤面に配置するため、座標をシフトする値
        ShiftPosX = -((BaseSize / PanelSize) / 2f) * (PanelSize - 1);
        // ShiftPosX is the x of the left column's center: with BaseSize 6 and PanelSize 4 the cell
        // step is 1.5, so ShiftPosX = -(1.5 / 2) * 3 = -2.25, and ShiftPosY mirrors it to 2.25 for
        // the top row.
        ShiftPosY = -ShiftPosX;

        // パネルの左上の座標を調整する
        ShiftPosX += MarginX;
        // With the margins, that top-left cell center becomes (-2.25, 2.75), the origin
        // CreatePanels steps from.
        ShiftPosY += MarginY;


        // ステップ数は０に設定
        GameManager.StepCount = 0;

        // リプレイ中以外は初期化する
        if (GameManager.gameStatus != GameManager.GameStatus.RePlay)
        {
            // 配置情報を作る
            PanelLayout.CreatePanelInfo();

            // パネルを入れ替える
            ShuffleGame();

            // ステップ情報をクリアする
            CommonData.PanelStepLog.Clear();
        }

        // BasePanel が null の場合はエラー出力して終了
        if (BasePanel == null)
        {
            // Returning here skips CreatePanels and the DispPanel recolor, but the step count has
            // already been reset, and outside replay so have the layout and step log.
            Debug.LogError("PanelManager.CreatePanels: BasePanel is null. Assign the BasePanel in GameManager inspector or ensure GameObject named 'BasePanel' exists.");
            return;
        }

        // ArrPanelinfo が null の場合はエラー出力して終了
        if (ArrPanelinfo == null)
        {
            Debug.LogError("PanelManager.CreatePanels: ArrPanelinfo is null. CreatePanelInfo must populate ArrPanelinfo before creating panels.");
            return;
        }

        // パネルを作る
        CreatePanels(ArrPanelinfo);

        // 完成版の数字を変更する
        if (DispPanel != null)
        {
            var img = DispPanel.GetComponent<UnityEngine.UI.Image>();
            if (img != null)
            {
                img.color = ColorManager.GetSecondColor();
            }
        }

    }


    /// <summary>
    /// パネルを作る
    /// </summary>
    /// <param name="arrInfo"></param>
    internal static void CreatePanels(int[,] arrInfo)
    {
        // NumPanel is the template cloned for every tile and BasePanel is the parent of the
        // clones, so both are required.
        if (BasePanel == null || NumPanel == null)
        {
            Debug.LogError("PanelManager.CreatePanels: BasePanel or NumPanel is null - cannot instantiate panels.");
            return;
        }

        // サイズに応じて初期化
        ArrPanels = new GameObject[PanelSize, PanelSize];

        // パネルをクリアする
        foreach (Transform child in BasePanel.transform)
        {
            Object.Destroy(child.gameObject);
        }

        for (int y = 0; y < PanelSize; y++)
        {
            for (int x = 0; x < PanelSize; x++)
            {

                int num = arrInfo[x, y];

                // The cell holding PanelSize * PanelSize (16 on a 4 by 4 board) is the empty slot:
                // no object is made for it, and ArrPanels keeps null there.
                if (num != PanelSize * PanelSize)   // 番号がのパネルのときは作らない（空きの部分）
                {
                    // 座標を正規化されたパネルサイズをもとに算出する
                    float setSize = BaseSize / PanelSize;
                    // Columns step right and rows step down by BaseSize / PanelSize, so on a 4 by
                    // 4 board cell (3, 3) lands at (3 * 1.5 - 2.25, -3 * 1.5 + 2.75) = (2.25,
                    // -1.75).
                    Vector3 setPos = new Vector3(x * setSize + ShiftPosX, -y * setSize + ShiftPosY, 0f);

                    // 数字のパネルを作る
                    GameObject numPanelClone = Object.Instantiate(NumPanel, setPos, Quaternion.identity, BasePanel.transform);    // パネル（数字が書かれた部分）のインスタンスを作る
                    // PSize comes from Initialize, which must already have run for the current
                    // PanelSize.
                    numPanelClone.transform.localScale = new Vector3(PSize, PSize, 0f);         // スケールを設定する
                    var spr = numPanelClone.GetComponent<SpriteRenderer>();
                    if (spr != null)
                    {
                        spr.color = ColorManager.GetColor(); // 暗黙的に Color へ変換
                    }
                    numPanelClone.name = num.ToString();    // パネルをゲームオブジェクトの名前検索で特定できるように表示する数字を名前に設定する

                    // A clone without a PanelTextID child holding a TextMeshPro shows no number,
                    // but it is still placed and stored.
                    Transform t = numPanelClone.transform.Find("PanelTextID");
                    if (t != null)
                    {
                        TextMeshPro tmpro = t.GetComponent<TextMeshPro>();
                        if (tmpro != null)
                        {
                            tmpro.text = num.ToString();
                        }
                    }
                    // dispID を設定
                    var panelComp = numPanelClone.GetComponent<Panel>();
                    if (panelComp != null)
                    {
                        panelComp.dispID = num;
                    }

                    ArrPanels[x, y] = numPanelClone;
                }
            }
        }

        // ダークモードの場合ダーク化する
        ButtonDark.ChangeDark();
    }
    #endregion


    /// <summary>
    /// パネルを入れ替える
    /// </summary>
    internal static void ShuffleGame()
    {

        GameManager.StepCount = 0;          // ステップ数を初期化
        GameManager.elapsedTime = 0f;       // 経過時間を初期化

        // 入れ替える回数
        int shuffleCount = PanelSize * 300;

        // The empty cell makes PanelSize * 300 moves (1200 on a 4 by 4 board), so the result can
        // always be slid back to the layout CreatePanelInfo built.
        for (int i = 0; i < shuffleCount; i++)
        {
            // 空きのパネルの現在位置を取得する
            Vector2Int nowPos = GetPanelinfoPos(PanelSize * PanelSize);

            // 乱数で方向を決める
            int dir = Random.Range(1, 5);

            // Random.Range(1, 5) with ints gives 1 to 4, and each branch swaps the empty cell with
            // one neighbour, where up means y - 1.
            if (dir == 1) // 上
            {
                if (nowPos.y - 1 < 0)
                {
                    // A move off the board is retried by stepping i back, so exactly PanelSize *
                    // 300 real moves are made.
                    i--;
                    continue;
                }

                // The neighbour's number moves into the old empty cell and the neighbour becomes
                // empty, so only one cell holds the empty value after each move.
                int temp = ArrPanelinfo[nowPos.x, nowPos.y - 1];
                ArrPanelinfo[nowPos.x, nowPos.y - 1] = PanelSize * PanelSize;
                ArrPanelinfo[nowPos.x, nowPos.y] = temp;
            }
            else if (dir == 2) // 右
            {
                if (nowPos.x + 1 >= PanelSize)
                {
                    i--;
                    continue;
                }
                int temp = ArrPanelinfo[nowPos.x + 1, nowPos.y];
                ArrPanelinfo[nowPos.x + 1, nowPos.y] = PanelSize * PanelSize;
                ArrPanelinfo[nowPos.x, nowPos.y] = temp;
            }
            else if (dir == 3) // 下
            {
                if (nowPos.y + 1 >= PanelSize)
                {
                    i--;
                    continue;
                }

                int temp = ArrPanelinfo[nowPos.x, nowPos.y + 1];
                ArrPanelinfo[nowPos.x, nowPos.y + 1] = PanelSize * PanelSize;
                ArrPanelinfo[nowPos.x, nowPos.y] = temp;
            }
            else if (dir == 4) // 左
            {
                if (nowPos.x - 1 < 0)
                {
                    i--;
                    continue;
                }
                int temp = ArrPanelinfo[nowPos.x - 1, nowPos.y];
                ArrPanelinfo[nowPos.x - 1, nowPos.y] = PanelSize * PanelSize;
                ArrPanelinfo[nowPos.x, nowPos.y] = temp;
            }
        }
    }

    // =========================================
    // パネルの情報を取得して返す
    internal static Vector2Int GetPanelinfoPos(int dispId)
    {
        // パネル配列内ループ
        for (int y = 0; y < PanelSize; y++)
        {
            for (int x = 0; x < PanelSize; x++)
            {
                if (ArrPanelinfo[x, y] == dispId)
                {
                    return new Vector2Int(x, y);
                }
            }
        }
        // With no match the result is (0, 0), the same as a real match in the top-left cell.
        return new Vector2Int(0, 0);
    }

    // =========================================
    // ２Dゲームオブジェクトのパネルの情報を取得して返す
    internal static Vector2Int GetPanelsPos(int dispId)
    {
        // pos remembers the last null cell met in row-by-row order. It is returned when no tile
        // has the requested dispID, and stays (0, 0) if there is no null cell.
        Vector2Int pos = new Vector2Int();
        // パネル配列内ループ
        for (int y = 0; y < PanelSize; y++)
        {
            for (int x = 0; x < PanelSize; x++)
            {
                if (ArrPanels[x, y] == null)
                {
                    pos.x = x;
                    pos.y = y;
                }
                else
                {
                    var p = ArrPanels[x, y].GetComponent<Panel>();
                    if (p != null && p.dispID == dispId)
                    {
                        return new Vector2Int(x, y);
                    }
                }
            }
        }
        return pos;
    }

    // =========================================
    // シーン遷移時に呼び出すクリーンアップ
    internal static void Cleanup()
    {
        if (BasePanel != null)
        {
            // 生成したパネルをすべて破棄
            foreach (Transform child in BasePanel.transform)
            {
                // Object.Destroy only works in play mode, so DestroyImmediate is used outside it.
                if (Application.isPlaying)
                    Object.Destroy(child.gameObject);
                else
                    Object.DestroyImmediate(child.gameObject);
            }
        }

        // With both arrays dropped, Initialize must run again before the lookups or ShuffleGame
        // are used.
        ArrPanels = null;
        ArrPanelinfo = null;
    }

    internal static float ShiftPosX { get; set; } = 0f;
    internal static float ShiftPosY { get; set; } = 0f;
    internal static float MarginX { get; set; } = 0;

    // Y方向だけ開始をずらして最上部が切れるのを防ぐ
    internal static float MarginY { get; set; } = 0.5f;

    // パネルのサイズ
    internal static float PSize { get; set; } = 0f;

    // 盤面のサイズ
    internal static float BaseSize { get; set; } = 6f;
}
