using UnityEngine;
using UnityEngine.AI;

public class LevelHandler : MonoBehaviour
{
    /// <summary>
    /// Holds the wave's enemies as children, each with a NavMeshAgent.
    /// </summary>
    public GameObject enemyWave;

    public void ShowEnemyWave()
    {
        enemyWave.SetActive(true);
    }

    /// <summary>
    /// Sets every enemy back to normal: none chases any more.
    /// </summary>
    public void NormalAllEnemies()
    {
        for (int i = 0; i < enemyWave.transform.childCount; i++)
        {
            enemyWave.transform.GetChild(i).GetComponent<NavMeshAgent>().isStopped = true;
        }
    }

    public void OnLevelBorderCross()
    {
        GameController.instance.setGameOver();
    }
}
