/*
 * Plays the completion animation and sound once, on the first frame after Start, provided the game
 * status is Complete at that moment.
 */
using TMPro;
using UnityEngine;
using static GameManager;

public class CompletePanelAnimation : MonoBehaviour
{
    // 完成したときのパネルのアニメーション
    public AnimationClip CompletePanel;

    /// <summary>
    /// コンプリートしたときのパネルのアニメーションを制御するフラグ
    /// </summary>
    internal static bool IsAnimation;

    // Start is called before the first frame update
    private void Start()
    {
        IsAnimation = false;
    }

    // Update is called once per frame
    private void Update()
    {

        // IsAnimation becomes true even when the status is not Complete, so nothing further
        // happens until other code clears the static flag.
        if (IsAnimation == false)
        {
            PanelAninmation();
            IsAnimation = true;
        }
    }

    /// <summary>
    /// パネルのアニメーション
    /// </summary>
    public void PanelAninmation()
    {
        // 完了状態であれば実行
        if (GameManager.gameStatus == GameManager.GameStatus.Complete)
        {
            // アニメーターを取得する
            // The Animator must sit on this same object.
            Animator animator = gameObject.GetComponent<Animator>();
            //# アニメーターのAnimationの項目からアニメーションクリップへの参照を代入する
            animator.Play(CompletePanel.name);
            SoundManager.PlaySound(SoundManager.Sound_Complete);
        }
    }
}
