/*
 * Opens the logout dialog unless a replay is running, and pauses the game while the dialog is
 * shown.
 */
using UnityEngine;

/// <summary>
/// ログアウトボタンをクリックしたときの処理
/// </summary>
public class ButtonLogOut : MonoBehaviour
{
    // ダイアログパネル
    public GameObject Panel_LogOut;

    // ポーズパネル
    public GameObject PausePanel;

    /// <summary>
    /// ボタンをクリックしたときの処理
    /// </summary>
    public void OnClick()
    {
        if (GameManager.gameStatus == GameManager.GameStatus.RePlay)
        {
            return;
        }

        // 開くアニメーションの呼び出し
        ObjectLerpOpen.LeapOpen(Panel_LogOut, true);

        SoundManager.PlaySound(SoundManager.Sound_OpenClose);

        // 現在の状態を保持
        CommonData.IsDispUI = true;
        // The current status is saved in gameLastStatus before it is overwritten with Pause, so
        // the earlier state is kept.
        GameManager.gameLastStatus = GameManager.gameStatus;

        // ポーズにする
        GameManager.gameStatus = GameManager.GameStatus.Pause;
    }
}
