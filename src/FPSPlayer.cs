/*
 * Each frame shows or hides the crosshair object to match crosshairEnabled.
 */
using UnityEngine;

public class FPSPlayer : MonoBehaviour
{
    public bool crosshairEnabled = true;
    public GameObject crosshair;

    void Update()
    {
        crosshair.SetActive(crosshairEnabled);
    }
}
