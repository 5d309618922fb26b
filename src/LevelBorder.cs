/*
 * Once the bomb is planted, the box collider becomes a trigger, and any collider entering it then
 * reports a border crossing to the level handler.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class LevelBorder : MonoBehaviour
{
    void Start()
    {
    }

    public void SetLevelBorderOnBombPlant()
    {
        gameObject.GetComponent<BoxCollider>().isTrigger = true;
    }

    void OnTriggerEnter(Collider other)
    {
        OnLevelBorderCross();
    }

    public void OnLevelBorderCross()
    {
        GameController.instance.levelHandler.OnLevelBorderCross();
    }
}
