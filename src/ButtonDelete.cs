/*
 * Deletes the saved records for the current board size and layout once this button has been
 * pressed more than ten times.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonDelete : MonoBehaviour
{

    static int count = 0;

    /// <summary>
    /// クリックしたらカウンタを増やし、一定のカウント以上ならデータを削除する。
    /// </summary>
    public void OnClick()
    {
        Debug.Log("ButtonDelete_Click");
        count++;

        // The eleventh press calls DeleteLog, and so does every press after it.
        if (count > 10)
        { 
            CompleteLog.DeleteLog(GameManager.panelSize, GameManager.panelLayout);
        }
    }
}
