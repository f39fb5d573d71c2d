/*
 * Replays the recorded moves of the last run. OnClick saves the final step count and time,
 * switches to RePlay, rebuilds the board and schedules MoveStepPanel. Each tick clicks the tile at
 * the next logged point, and when the log is used up the saved step count is restored and the game
 * is marked Complete.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using static CommonData;

public class ButtonRePlay : MonoBehaviour
{

    // 再生中のステップ
    internal static int stepCounter;
    internal static int lastStepCounter;
    internal static float lastElapsedTime;

    public GameObject RePlayPanel;

    //　再生中の一時停止
    internal static bool IsPuse;

    public void OnClick()
    {
        // リプレイ開始
        Debug.Log("ButtonRePlay_Click");

        // リプレイなしでこのボタンを押下したら処理を抜ける
        if (CommonData.PanelStepLog.Any() == false)
        {
            // Without recorded steps there is nothing to replay, so the board and status stay as
            // they are.
            return;
        }

        // サウンドを再生する
        SoundManager.PlaySound(SoundManager.Sound_Clock);

        // 完成した時点で、ひと前のステップ数を格納しておく
        lastStepCounter = GameManager.StepCount;
        lastElapsedTime = GameManager.elapsedTime;

        // ステップ数のカウントを初期化する
        GameManager.StepCount = 0;
        stepCounter = 0;

        // RePlay is set before InitGame; that is the status under which PanelManager.Initialize
        // keeps the current layout and step log instead of shuffling.
        GameManager.gameStatus = GameManager.GameStatus.RePlay;

        // ゲームを初期化する
        GameManager.InitGame(GameManager.panelSize);

        // ステップを動かす時間間隔（単位：秒）。前回のリプレイの定期処理は止めてから登録する
        CancelInvoke("MoveStepPanel");
        InvokeRepeating("MoveStepPanel", 0.5f, 0.3f);
    }


    /// <summary>
    /// インスタンス破棄時に定期処理を停止する
    /// </summary>
    private void OnDestroy()
    {
        CancelInvoke("MoveStepPanel");
    }

    /// <summary>
    /// Invoked first 0.5 s after OnClick and then every 0.3 s. stepCounter only advances when the
    /// move lock is off and the tile accepts the click, so a refused step is tried again on the
    /// next tick.
    /// </summary>
    private void MoveStepPanel()
    {
        // 停止中は進めない
        if (IsPuse == true)
        {
            return;
        }

        // ステップ情報の数分
        if (CommonData.PanelStepLog.Count <= stepCounter)
        {
            // 完成した時点でのステップを戻す
            GameManager.StepCount = lastStepCounter;

            // ステップを初期化する
            stepCounter = 0;

            // 定期的な処理実行を停止する
            CancelInvoke("MoveStepPanel");

            // 再生終了状態に設定する
            GameManager.gameStatus = GameManager.GameStatus.Complete;
            return;
        }

        // ログ情報を取得する
        PanelStepRec stepLog = CommonData.PanelStepLog[stepCounter];

        // クリックしたゲームオブジェクトのパネルを取得する
        GameObject clickedObject = GameManager.arrPanels[stepLog.point.x, stepLog.point.y];

        // 移動ロック状態はスキップする
        if (!CommonData.IsMoveLock)
        {
            // クリック処理を実行する
            if (clickedObject.GetComponent<Panel>().OnClick())
            {
                // ステップを進める
                stepCounter++;
            }
        }
    }
}
