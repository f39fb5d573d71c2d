/*
 * Handles the quit-confirmation panel. OK plays the end-of-app sound and quits the application
 * once that sound has finished. Cancel closes the panel and restores the game status that was
 * stored in gameLastStatus.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LogOutPanel : MonoBehaviour 
{
	public Button		ButtonOK;           // OKボタン
	public Button		ButtonCancel;       // キャンセルボタン

	private void Start()
	{
		// ボタン
		ButtonOK.onClick.AddListener(ButtonOK_Click);
		ButtonCancel.onClick.AddListener(ButtonCancel_Click);
	}

	/// <summary>
	/// オブジェクト破棄時
	/// </summary>
	private void OnDestroy()
	{
		// ボタン
		if (ButtonOK != null)
		{
			// Each listener is removed before its field is set to null below, because the handler
			// can only be found through that reference.
			ButtonOK.onClick.RemoveListener(ButtonOK_Click);
		}
		if (ButtonCancel != null)
		{
			ButtonCancel.onClick.RemoveListener(ButtonCancel_Click);
		}
		ButtonOK = null;
		ButtonCancel = null;
	}

	private void Update()
	{
	}

	/// <summary>
	/// OKボタン押下
	/// </summary>
	public void ButtonOK_Click()
	{
		// ゲームを終了する
		CommonData.IsSoundStop = false;
		SoundManager.PlaySound(SoundManager.Sound_EndApp);

		// Quitting runs in a coroutine so that Application.Quit does not cut off the exit sound.
		StartCoroutine(End());
	}

	/// <summary>
	/// キャンセルボタン押下
	/// </summary>
	public void ButtonCancel_Click()
	{
		ObjectLerpOpen.LeapOpen(gameObject, false);
		CommonData.IsDispUI = false;            // タイトル文字表示中・トップUI表示中フラグ初期化
		SoundManager.PlaySound(SoundManager.Sound_OpenClose);
		// Restores the stored previous status instead of setting a fixed one.
		GameManager.gameStatus = GameManager.gameLastStatus;
	}

	/// <summary>
	/// 終了後の処理
	/// </summary>
	private IEnumerator End()
	{
		// Checks the effects source once per frame; if it is already silent, Quit runs on the
		// first pass.
		while (SoundManager.audioSourceEffects.isPlaying == true)
		{
			yield return null;
		}

		// ゲーム終了処理
		Application.Quit();
	}
}
