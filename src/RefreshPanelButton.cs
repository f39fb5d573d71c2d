/*
 * Hooks up the refresh dialog's OK and Cancel buttons in Start and removes those listeners when
 * the object is destroyed. OK closes this panel and starts a new puzzle on a fresh shuffle, as
 * ButtonComplete does, and like it does nothing during a replay. Cancel closes this panel, plays
 * the open/close sound and gives back the status that ButtonLogOut kept when it opened the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class RefreshPanelButton : MonoBehaviour 
{
	public Button	RefreshOkButton;		// リフレッシュOKボタン
	public Button	RefreshCancelButton;	// リフレッシュキャンセルボタン

	private void Start() 
	{
		// ボタン
		RefreshOkButton.onClick.AddListener(RefreshOkButton_OnClick);
		RefreshCancelButton.onClick.AddListener(RefreshCancelButton_OnClick);
	}

	/// <summary>
	/// オブジェクト破棄時
	/// </summary>
	private void OnDestroy()
	{
		// ボタン
		if (RefreshOkButton != null)
		{
			// Uses Unity's null check, which also covers a button that was destroyed first or
			// never assigned in the Inspector.
			RefreshOkButton.onClick.RemoveListener(RefreshOkButton_OnClick);
		}
		if (RefreshCancelButton != null)
		{
			RefreshCancelButton.onClick.RemoveListener(RefreshCancelButton_OnClick);
		}
		RefreshOkButton = null;
		RefreshCancelButton = null;
	}

    void RefreshOkButton_OnClick()
    {
        // リプレイ中は何もしない
        if (GameManager.gameStatus == GameManager.GameStatus.RePlay) { return; }

        ObjectLerpOpen.LeapOpen(gameObject, false);
        CommonData.IsDispUI = false;
        // 新しい問題を作る
        GameManager.gameStatus = GameManager.GameStatus.Wait;
        GameManager.InitGame(GameManager.panelSize);
        SoundManager.PlaySound(SoundManager.Sound_PanelChange);
    }

    void RefreshCancelButton_OnClick()
    {
        // Passing false closes the panel, which is the same call the quit panel's cancel path
        // makes.
        ObjectLerpOpen.LeapOpen(gameObject, false);
        CommonData.IsDispUI = false;
        SoundManager.PlaySound(SoundManager.Sound_OpenClose);
        GameManager.gameStatus = GameManager.gameLastStatus;
    }
}
