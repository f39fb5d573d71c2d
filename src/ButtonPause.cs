/*
 * Toggles pause through PauseIcon and plays the pause sound when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonPause : MonoBehaviour
{
    public Sprite PauseImage;
    public Sprite PlayImage;

    public GameObject PauseBtn1;
    public GameObject PauseBtn2;

    // ポーズ中のファントムイメージを制御する
    private Image image1;
    private Image image2;

    // Start is called before the first frame update
    private void Start()
    {
        image1 = PauseBtn1.GetComponent<Image>();
        image2 = PauseBtn2.GetComponent<Image>();
    }

    // Update is called once per frame
    private void Update()
    {

    }

    /// <summary>
    /// ポーズボタンをクリックしたときのボタンのイベント
    /// </summary>
    public void OnClick()
    {
        Debug.Log("ButtonPause_Click");

        // リプレイ中はポーズできないようにする
        if (GameManager.gameStatus == GameManager.GameStatus.RePlay | 
            GameManager.gameStatus == GameManager.GameStatus.Complete |
            GameManager.gameStatus == GameManager.GameStatus.Wait)
        {
            // Clicks are ignored during replay, on a completed board and while waiting, so pausing
            // only works during active play, and the icon and sound are left untouched in those
            // states.
            return;
        }

        // ポーズのアイコンを変更する。状態により開始、停止と繰り返す。
        PauseIcon.ChangePauseIcon();

        // サウンドを再生する
        SoundManager.PlaySound(SoundManager.Sound_Pause);
    }
}
