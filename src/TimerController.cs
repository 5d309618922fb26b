using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts the bomb's time down in its text until isCalculateTime is set.
/// </summary>
public class TimerController : MonoBehaviour
{
    public bool isCalculateTime;
    public float bombTime = 40;
    public Text timerText;

    void Update()
    {
        if (isCalculateTime)
        {
            return;
        }
        bombTime = System.Math.Max(0, bombTime - Time.deltaTime);
        timerText.text = System.Math.Ceiling(bombTime).ToString();
    }
}
