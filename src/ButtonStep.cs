/*
 * Plays the step sound whenever this object's Button is clicked, passing 3 as the second argument
 * to SoundManager.PlaySound. The listener is added in Start and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonStep : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // ボタンのクリックイベントにOnClickメソッドを登録する
        gameObject.GetComponent<Button>().onClick.AddListener(OnClick);
    }

    /// <summary>
    /// インスタンス破棄時にリスナー登録解除を行い参照切れを防ぐ
    /// </summary>
    private void OnDestroy()
    {
        Button btn = gameObject.GetComponent<Button>();
        if (btn != null)
        {
            btn.onClick.RemoveListener(OnClick);
        }
    }

    /// <summary>
    /// クリック時に呼ばれるメソッド
    /// </summary>
    public void OnClick()
    {
        SoundManager.PlaySound(SoundManager.Sound_Step, 3);
    }
}
