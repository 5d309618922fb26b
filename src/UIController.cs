/*
 * Holds the HUD widgets that the mission drives: it sets the filler's fill amount, turns the bomb
 * timer object on, and fills and shows the hints popup; gameOverPanel is only held here, and
 * GameController.setGameOver turns it on.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoBehaviour
{
    public GameObject hudParent;
    public Image filler;
    public GameObject timerObj;

    public GameObject hintsPopUp;
    public Text hintsTitle;
    public Text hintsMessage;

    public GameObject gameOverPanel;

    public void ShowFiller(float amount)
    {
        filler.fillAmount = amount;
    }

    public void showBombTimer()
    {
        timerObj.SetActive(true);
    }

    public void ShowHintsPopUp(string title, string message)
    {
        hintsTitle.text = title;
        hintsMessage.text = message;
        hintsPopUp.SetActive(true);
    }
}
