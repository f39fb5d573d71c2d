/*
 * On the first frame that the shared IsAnimation flag is false, plays PauseAnimation on this
 * object's Animator, but only if the game is paused at that moment.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonPauseAnimation : MonoBehaviour
{
    static internal bool    IsAnimation;
    public AnimationClip    PauseAnimation;

    // Update is called once per frame
    void Update()
    {
        if (IsAnimation == false)
        {
            PanelAninmation();
            // The flag is static, so once one instance sets it, no instance tries again.
            IsAnimation = true;
        }
    }

    /// <summary>
    /// ポーズ中のアニメーション
    /// </summary>
    public void PanelAninmation()
    {
        if (GameManager.gameStatus == GameManager.GameStatus.Pause)
        {
            this.gameObject.GetComponent<Animator>().Play(PauseAnimation.name);
        }
    }
}
