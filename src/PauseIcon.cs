/*
 * Toggles the game between Start and Pause and swaps the first pause button's sprite to match.
 * Start copies the Inspector sprites and both buttons' Image components into static fields for
 * ChangePauseIcon, so it must run before the first toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseIcon : MonoBehaviour
{
    public Sprite PauseImage;
    public Sprite PlayImage;
    public GameObject PauseBtn1;
    public GameObject PauseBtn2;

    static Sprite pauseImage;
    public static Sprite playImage;
    static Image image1;
    static Image image2;

    void Start()
    {
        image1 = PauseBtn1.GetComponent<Image>();
        image2 = PauseBtn2.GetComponent<Image>();
        pauseImage = PauseImage;
        playImage = PlayImage;
    }

    void Update()
    {
    }

    internal static void ChangePauseIcon()
    {
        // Pause resumes to Start and shows the pause sprite. Start pauses, shows the play sprite
        // and clears the button animation flag. Any other status except Title only shows the play
        // sprite and clears the flag, leaving the status unchanged.
        if (GameManager.gameStatus == GameManager.GameStatus.Pause)
        {
            GameManager.gameStatus = GameManager.GameStatus.Start;
            image1.sprite = pauseImage;
        }
        else if (GameManager.gameStatus == GameManager.GameStatus.Start)
        {
            GameManager.gameStatus = GameManager.GameStatus.Pause;
            image1.sprite = playImage;
            ButtonPauseAnimation.IsAnimation = false;
        }
        else if (GameManager.gameStatus != GameManager.GameStatus.Title)
        {
            image1.sprite = playImage;
            ButtonPauseAnimation.IsAnimation = false;
        }
    }
}
