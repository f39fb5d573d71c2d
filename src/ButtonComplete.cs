/*
 * Starts a new puzzle on click, except during a replay: it switches the game to Wait, rebuilds the
 * board through GameManager.InitGame at the current size, then plays the panel move animation and
 * a sound.
 */
using UnityEngine;

/// <summary>
/// ゲームのパネルをシャッフルして問題を作る
/// </summary>
public class ButtonComplete : MonoBehaviour
{
    public Animator animator;                   // アニメーター
    public AnimationClip PanelMove;             // パネルアニメーション

    /// <summary>
    /// ボタンをクリックしたら発火
    /// </summary>
    public void OnClick()
    {
        Debug.Log("ButtonComplete_Click");

        // リプレイ中は何もしない
        if (GameManager.gameStatus == GameManager.GameStatus.RePlay) { return; }

        GameManager.gameStatus = GameManager.GameStatus.Wait;

        // ゲームを初期化する
        GameManager.InitGame(GameManager.panelSize);

        // アニメーション
        animator.Play(PanelMove.name);

        // サウンドを再生する
        SoundManager.PlaySound(SoundManager.Sound_PanelChange);
    }
}
