/*
 * Flips ButtonRePlay.IsPuse, which makes MoveStepPanel skip its ticks until this button is clicked
 * again.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonRePlayPause : MonoBehaviour
{
    public void OnClick()
    {
        if (ButtonRePlay.IsPuse == true)
        {
            ButtonRePlay.IsPuse = false;
        }
        else
        {
            ButtonRePlay.IsPuse = true;
        }
    }
}
