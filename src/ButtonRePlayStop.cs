/*
 * Ends a replay at once: it rebuilds the panels, restores the final step count and time, shows the
 * completion display and sets the game to Complete.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonRePlayStop : MonoBehaviour
{
    public void OnClick()
    {
        // 現在の配置を保持しておく
        int[,] keepLayout = new int[GameManager.panelSize, GameManager.panelSize];

        for (int y = 0; y < GameManager.panelSize; y++)
        {
            for (int x = 0; x < GameManager.panelSize; x++)
            {
                keepLayout[x, y] = GameManager.arrPanelinfo[x, y];
            }
        }

        // 配置情報を作る
        PanelLayout.CreatePanelInfo();

        // パネルを作る
        GameManager.CreatePanels(GameManager.arrPanelinfo);

        // 保持しておいた配置を並べたオブジェクトを、最終ステップの状態に表示する
        ButtonRePlay.stepCounter = CommonData.PanelStepLog.Count;
        // stepCounter was set to the log length just above, so the next MoveStepPanel tick takes
        // its end branch and cancels the repeating call.
        GameManager.StepCount = ButtonRePlay.lastStepCounter;
        GameManager.elapsedTime = ButtonRePlay.lastElapsedTime;

        // パネルのステップ数を表示する
        Panel.CompleteAndDisp();

        // 最終ステップの状態に表示されたパネルを取得して入れ替える
        for (int y = 0; y < GameManager.panelSize; y++)
        {
            for (int x = 0; x < GameManager.panelSize; x++)
            {
                // arrPanelinfo gets back the values that were copied before the rebuild.
                GameManager.arrPanelinfo[x, y] = keepLayout[x, y];
            }
        }
        // 状態を完了に設定する
        GameManager.gameStatus = GameManager.GameStatus.Complete;
    }
}
