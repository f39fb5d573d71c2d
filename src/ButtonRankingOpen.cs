/*
 * Toggles the record panel open and closed on each click, swapping the button icon and playing a
 * sound. Opening fills the panel with records for the current board size and layout before it
 * scales up. Closing squeezes its height to zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonRankingOpen : MonoBehaviour
{
    public GameObject RecordPanel;  // 開くパネル

    // アイコン
    public Sprite OpenImage;
    public Sprite CloseImage;

    // オブジェクトの開く目標中心位置
    private Vector3 targetPosition;

    // オブジェクトの開く目標サイズ
    private Vector3 targetScale;

    // オブジェクトの開閉の状態
    private bool IsOpen { get; set; }

    public void OnClick()
    {
        Debug.Log("ButtonRankingOpen_Click");

        // 画像を取得する
        Image image = gameObject.GetComponent<Image>();

        // 画像を入れ替える
        if (IsOpen)
        {
            // スケールを変更する
            targetScale = new Vector3(1f, 0f, 1f);

            // 開くアニメーションの呼び出し
            ObjectLerpOpen.LeapOpen(RecordPanel, targetScale);

            // 画像を入れ替える
            image.sprite = OpenImage;
            // IsOpen starts false, so the first click opens the panel.
            IsOpen = false;
        }
        else
        {

            // 記録パネルの初期化
            CompleteLog.DispLogData(GameManager.panelSize, GameManager.panelLayout);

            // スケールを変更する
            targetScale = new Vector3(1f, 1f, 1f);

            // 開くアニメーションの呼び出し
            ObjectLerpOpen.LeapOpen(RecordPanel, targetScale);

            // 画像を入れ替える
            image.sprite = CloseImage;
            IsOpen = true;
        }

        SoundManager.PlaySound(SoundManager.Sound_OpenClose);
    }
}
