using UnityEngine;

public class PlantBomb : MonoBehaviour
{
    /// <summary>
    /// The player's FPS objects, hidden while a bomber has the view.
    /// </summary>
    public GameObject[] fpsStuffToBeDisable;
}
