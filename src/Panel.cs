/*
 * Makes each number tile clickable and animated. A click checks whether the tile shares a row or
 * column with the empty slot, shifts every tile between them one cell toward it in
 * PanelManager.ArrPanels, and gives each moved tile a new world target. Update then slides tiles
 * toward their targets while holding CommonData.IsMoveLock, so no click is accepted until the
 * moving tile arrives. A move made during play raises the step count, is appended to
 * CommonData.PanelStepLog, and ends with a solved-board check that logs the result and switches to
 * Complete.
 */
using TMPro;
using UnityEngine;

public class Panel : MonoBehaviour
{
    /// <summary>
    /// Tile number; the empty slot is the tile whose number equals PanelSize squared.
    /// </summary>
    public int dispID;
    /// <summary>
    /// World units per second; replay triples it to 60.
    /// </summary>
    readonly float speed = 20f;
    float _move = 0;     //移動幅を指定
    /// <summary>
    /// A tile counts as moving while it is more than 0.001 units from this point; ReplacePanel sets
    /// it on each tile that shifts.
    /// </summary>
    public Vector3 targetPosition;
    Transform _cachedTransform;
    SpriteRenderer _spriteRenderer;
    TMP_Text _textMesh;

    //スタート
    internal void Start()
    {
        // Cache components for performance
        _cachedTransform = transform;
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _textMesh = GetComponentInChildren<TMP_Text>();
        // パネルのサイズで移動先とスピードを調整する。
        if (PanelManager.PanelSize != 0)
        {
            _move = PanelManager.BaseSize / PanelManager.PanelSize;
        }
        else
        {
            _move = 0;
        }

        // The target starts at the current position, so a new tile stays still until it is moved.
        //移動先
        targetPosition = _cachedTransform.position;
    }

    // 更新
    void Update()
    {
        // 現在位置と目的位置の距離を求めて、一定の距離なら移動の必要がなしと判断する。
        if (Vector3.Distance(_cachedTransform.position, targetPosition) > 0.001f)
        {
            // The lock and id are written on every frame of movement, so the last tile to update
            // holds them, and only that tile clears them when it arrives.
            CommonData.IsMoveLock = true;
            CommonData.IsMoveId = dispID;
            // 指定した位置に移動させる。スピード調整のためspeedをかける。
            if(GameManager.gameStatus == GameManager.GameStatus.RePlay)
            {
                _cachedTransform.position = Vector3.MoveTowards(_cachedTransform.position, targetPosition, speed * Time.deltaTime *3);
            }
            else
            {
                _cachedTransform.position = Vector3.MoveTowards(_cachedTransform.position, targetPosition, speed * Time.deltaTime );
            }

        }
        else
        {
            // 移動完了時にロック解除
            if (CommonData.IsMoveLock && CommonData.IsMoveId == dispID)
            {
                CommonData.IsMoveLock = false;
                CommonData.IsMoveId = 0;
            }
        }
    }

    /// <summary>
    /// パネルがクリックされた時に実行する。
    /// </summary>
    void OnMouseDown()
    {
	    // Clicks are ignored while any tile is sliding or another UI is open.
	    if(CommonData.IsMoveLock){
		    return;
	    }
	    if(CommonData.IsDispUI){
		    return;
	    }
        // The first click on a waiting board starts the clock with a sound and also counts as the
        // first move.
        if(GameManager.gameStatus == GameManager.GameStatus.Wait){
            GameManager.gameStatus = GameManager.GameStatus.Start;
            SoundManager.PlaySound(SoundManager.Sound_Clock);
        }
        if(GameManager.gameStatus == GameManager.GameStatus.Start )
        {
            OnClick();
        }
        
    }

    /// <summary>
    /// パネルがクリックされた時に実行する。
    /// </summary>
    public bool OnClick()
    {
        //移動中はクリックを無効にする。
        Debug.Log("Click:"+dispID);
        // A tile still sliding cannot be moved again; a click that moves nothing returns false and
        // counts no step.
        if (Vector3.Distance(_cachedTransform.position, targetPosition) > 0.001f)
        {
            return false;
        }
        PanelManager.GetPanelsPos(dispID);
        if(!ReplacePanel())
        {
            return false;
        }
        // One step per click, even when the click shifts several tiles.
        GameManager.StepCount += 1;
        SoundManager.PlaySound(SoundManager.Sound_Move, 2);
        CompleteAndDisp();
        return true;
    }

    /// <summary>
    /// パネル移動
    /// </summary>
    /// <returns></returns>
    bool ReplacePanel()
    {
        (int, int, int) direction = MoveAbleDirection();

        // Sign gives the unit step of ±1 along the axis, and the third value gives how many tiles
        // shift. Mathf.Sign(0) is 1, but only the axis with a non-zero direction is used.
        int idX = (int)Mathf.Sign(direction.Item1);
        int idY = (int)Mathf.Sign(direction.Item2);
        int moveCnt = Mathf.Abs(direction.Item3);
        var panelsPos = PanelManager.GetPanelsPos(dispID);

        // 下のパネルに移動可能の場合
        // スライダーの対象へ移動する処理
        if (direction.Item3 == 0)
        {
            return false;
        }

        if (direction.Item2 != 0)
        {
            int size = PanelManager.PanelSize;
            for (int i = 0; i < moveCnt; i++)
            {
                // Tiles move starting with the one next to the empty slot. A tile at (1,3) with
                // the slot at (1,1) gives (0,1,2): i=0 moves (1,2) into (1,1), i=1 moves (1,3)
                // into (1,2), and (1,3) is left null. A smaller y index is a higher world y, hence
                // + _move*idY.
                Vector2Int replacepanelPos = new Vector2Int(panelsPos.x , panelsPos.y - direction.Item3 + (i * idY));
                int srcX = replacepanelPos.x;
                int srcY = replacepanelPos.y +idY;
                int dstX = replacepanelPos.x;
                int dstY = replacepanelPos.y;

                // An index outside the board logs an error and reports that nothing moved.
                if (srcX < 0 || srcX >= size || srcY < 0 || srcY >= size || dstX < 0 || dstX >= size || dstY < 0 || dstY >= size)
                {
                    Debug.LogError($"ReplacePanel: index out of range (y-move). src=({srcX},{srcY}) dst=({dstX},{dstY}) psize={size}");
                    return false;
                }

                GameObject tmpPanel = PanelManager.ArrPanels[srcX, srcY];
                PanelManager.ArrPanels[dstX, dstY] = tmpPanel;
                PanelManager.ArrPanels[srcX, srcY] = null;

                if (tmpPanel != null)
                {
                    Panel p = tmpPanel.GetComponent<Panel>();
                    if (p != null)
                        p.targetPosition = new Vector3(tmpPanel.transform.position.x, tmpPanel.transform.position.y + (_move * idY), tmpPanel.transform.position.z);
                }
            }
        }

        // 右のパネルに移動可能の場合
        // スライダーの対象へ移動する処理
        else if (direction.Item1 != 0)
        {
            int size = PanelManager.PanelSize;
            for (int i = 0; i < moveCnt; i++)
            {
                // Example: a tile at (0,2) with the slot at (2,2) gives (1,0,2); i=0 moves (1,2)
                // into (2,2), i=1 moves (0,2) into (1,2), and each moved tile's target shifts one
                // cell to the right.
                Vector2Int replacepanelPos = new Vector2Int(panelsPos.x + direction.Item3 - (i * idX), panelsPos.y );
                int srcX = replacepanelPos.x - (idX);
                int srcY = replacepanelPos.y;
                int dstX = replacepanelPos.x;
                int dstY = replacepanelPos.y;

                if (srcX < 0 || srcX >= size || srcY < 0 || srcY >= size || dstX < 0 || dstX >= size || dstY < 0 || dstY >= size)
                {
                    Debug.LogError($"ReplacePanel: index out of range (x-move). src=({srcX},{srcY}) dst=({dstX},{dstY}) psize={size}");
                    return false;
                }

                GameObject tmpPanel = PanelManager.ArrPanels[srcX, srcY];
                PanelManager.ArrPanels[dstX, dstY] = tmpPanel;
                PanelManager.ArrPanels[srcX, srcY] = null;
                if (tmpPanel != null)
                {
                    Panel p = tmpPanel.GetComponent<Panel>();
                    if (p != null)
                        p.targetPosition = new Vector3(tmpPanel.transform.position.x + (_move * idX), tmpPanel.transform.position.y, tmpPanel.transform.position.z);
                }
            }
        }
        
        // Moves made outside the Start state, such as during replay, are not added to the log.
        if(GameManager.gameStatus == GameManager.GameStatus.Start)
        {
            // ログを取る
            CommonData.PanelStepRec panelStepRec= new CommonData.PanelStepRec();

            // Each record keeps the clicked cell, the direction and the signed tile count, which
            // is enough to repeat the slide.
            panelStepRec.point = new Vector2Int(panelsPos.x , panelsPos.y);
            panelStepRec.direction = new Vector2Int(direction.Item1, direction.Item2);
            panelStepRec.count = direction.Item3;
            CommonData.PanelStepLog.Add(panelStepRec);
        }

        return true;
    }

    /// <summary>
    /// A result goes to the ranking only from the Start state, while the sound and the switch to
    /// Complete happen whenever the board is solved.
    /// </summary>
    internal static void CompleteAndDisp()
    {   
        //正しい順序かを判定する。
        if (CompleteCheck.Complete())
        {
            Debug.Log("Success!!");
            if(GameManager.gameStatus == GameManager.GameStatus.Start){
                CompleteLog.LoggingComplete(PanelManager.PanelSize,PanelManager.PanelLayoutIndex,GameManager.elapsedTime,GameManager.StepCount);
            }
            SoundManager.PlaySound(SoundManager.Sound_Complete);
            GameManager.gameStatus = GameManager.GameStatus.Complete;
        }
    }

    /// <summary>
    /// パネルが移動可能な方向を調べる。
    /// result.Item1==1 →右移動可能
    /// result.Item1==-1 →左移動可能
    /// result.Item2==1 →上移動可能
    /// result.Item2==-1 →下移動可能
    /// </summary>
    (int, int, int) MoveAbleDirection()
    {
        // The empty slot is the tile numbered size×size, for example 16 on a 4×4 board. The
        // returned count has the same sign as the non-zero direction component. A tile outside the
        // slot's row and column, or the slot itself, gets all zeros.
        var size = PanelManager.PanelSize;
        Vector2Int panelsPos= PanelManager.GetPanelsPos(dispID);
        Vector2Int emptyPos= PanelManager.GetPanelsPos(size * size);

        if (panelsPos.x == emptyPos.x && panelsPos.y > emptyPos.y)
        {
            int sendValue=panelsPos.y-emptyPos.y;
            return (0, 1, sendValue);
        }
        else if (panelsPos.x < emptyPos.x && panelsPos.y == emptyPos.y)
        {
            int sendValue=emptyPos.x-panelsPos.x;
            return (1, 0, sendValue);
        }
        else if (panelsPos.x == emptyPos.x && panelsPos.y < emptyPos.y)
        {
            int sendValue=emptyPos.y-panelsPos.y;
            return (0, -1, -sendValue);
        }
        else if (panelsPos.x > emptyPos.x && panelsPos.y == emptyPos.y)
        {
            int sendValue=panelsPos.x-emptyPos.x;
            return (-1, 0, -sendValue);
        }
        else
        {
            return (0, 0, 0);
        }
    }
}
