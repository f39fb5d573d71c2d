/*
 * Cycles the sound level through 0, 1 and 2 on each click, applies it with SoundManager.SetVolume
 * and shows the matching icon. Start shows the icon for the stored level.
 */
using UnityEngine;
using UnityEngine.UI;
using static CommonData;

public class ButtonSound : MonoBehaviour
{
    // サウンドボタンのイメージ
    public Sprite VolumeOn;
    public Sprite VolumeOff;
    public Sprite imgSound0;
    public Sprite imgSound1;
    public Sprite imgSound2;

    // Start is called before the first frame update
    void Start()
    {
        // 音量に合わせてイメージを配置する
        ChangeIcon(CommonData.SoundLevel);
    }

    /// <summary>
    /// サウンドボタンをクリックしたときの処理
    /// </summary>
    public void OnClick()
    {
        // 音量を切り替える
        if (CommonData.SoundLevel == 0)
        {
            // The cycle is 0 to 1 to 2 and back to 0. A stored level outside that range is left as
            // it is, though the volume and icon are still refreshed.
            CommonData.SoundLevel = 1;
        }
        else if (CommonData.SoundLevel == 1)
        {
            CommonData.SoundLevel = 2;
        }
        else if (CommonData.SoundLevel == 2)
        {
            CommonData.SoundLevel = 0;
        }

        // 音量を反映する
        SoundManager.SetVolume(CommonData.SoundLevel);

        ChangeIcon(CommonData.SoundLevel);
    }


    // サウンドボタンのイメージを切り替える
    //　サウンド停止。
    private void ChangeIcon(bool IsSoundStop)
    {
        Image image = gameObject.GetComponent<Image>();

        // サウンド停止ならOFFにする
        if (IsSoundStop == true)
        {
            image.sprite = VolumeOff;
        }
        else
        {
            image.sprite = VolumeOn;
        }
    }

    private void ChangeIcon(int soundLevel)
    {
        Image image = gameObject.GetComponent<Image>();

        // A level outside 0 to 2 keeps whatever sprite is already shown.
        if (soundLevel == 0)
        {
            image.sprite = imgSound0;
        }
        else if(soundLevel == 1)
        {
            image.sprite = imgSound1;
        }
        else if(soundLevel == 2)
        {
            image.sprite = imgSound2;
        }
    }
}
