/*
 * Hooks up the refresh dialog's OK and Cancel buttons in Start and removes those listeners when
 * the object is destroyed. Cancel closes this panel and plays the open/close sound.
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
    }

    void RefreshCancelButton_OnClick()
    {
        // Passing false closes the panel, which is the same call the quit panel's cancel path
        // makes.
        ObjectLerpOpen.LeapOpen(gameObject, false);
        SoundManager.PlaySound(SoundManager.Sound_OpenClose);
    }
}
