using UnityEngine;

/// <summary>
/// The mission's shared state, reached through instance, which is set in Awake.
/// </summary>
public class GameController : MonoBehaviour
{
    public static GameController instance;
    public PlantBomb plantBomb;
    public FPSPlayer fpsPlayer;
    public UIController ui;
    public LevelHandler levelHandler;
    public LevelBorder levelBorder;

    // Bomber
    public GameObject bomberEnemyCam;
    public Transform bomberDestination;
    public GameObject plantedBomb;
    public bool isBombDefuse;

    void Awake()
    {
        instance = this;
    }

    public void setGameOver()
    {
        ui.gameOverPanel.SetActive(true);
    }
}
