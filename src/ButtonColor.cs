/*
 * Cycles the shared panel colour. Each click advances ColorManager.pColorId, wrapping to zero at
 * the end of arrPanelColor, and then repaints this button, every board tile and the display panel.
 * It also plays the colour-change animation and sound. Update copies the current colour onto the
 * button every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonColor : MonoBehaviour
{
    public Animator animator;
    public AnimationClip PanelColorChange;
    public GameObject dispPanel;

    private void Update()
    {
        // ボタンの背景色は常に最新状態のパネル色に揃えておく
        this.gameObject.GetComponent<Image>().color = ColorManager.GetColor();
    }

    /// <summary>
	/// クリックしてパネルの色を変える
	/// </summary>
	public void OnClick()
    {
        ChangeColor();
    }

    /// <summary>
	/// 全部のパネルの色を変える
	/// </summary>
	void ChangeColor()
    {
        int length = ColorManager.arrPanelColor.Length;
        ColorManager.pColorId++;

        // With three colours, the ids go 0, 1 and 2; the fourth click makes the id 3, which equals
        // the length, so it wraps back to 0.
        if (ColorManager.pColorId == length)
        {
            ColorManager.pColorId = 0;
        }

        this.gameObject.GetComponent<Image>().color = ColorManager.GetColor();

        for (int posy = 0; posy < GameManager.panelSize; posy++)
        {
            for (int posx = 0; posx < GameManager.panelSize; posx++)
            {
                if (GameManager.arrPanels[posx, posy] != null)
                {
                    GameManager.arrPanels[posx, posy].GetComponent<SpriteRenderer>().color = ColorManager.GetColor();
                }
            }
        }

        // The display panel uses the second colour rather than the tile colour.
        dispPanel.GetComponent<Image>().color = ColorManager.GetSecondColor();

        animator.Play(PanelColorChange.name);
        SoundManager.PlaySound(SoundManager.Sound_PanelChange);
    }
}
