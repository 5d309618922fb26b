/*
 * Drives a scripted enemy that either plants or defuses the bomb while the player's view is handed
 * to a follow camera. Start reads scene references from GameController, copies the objects to
 * hide, and starts one of two coroutine state machines, chosen by currentType. Each coroutine pass
 * handles the current State once, waits a frame, then starts a fresh pass while the state is one
 * it keeps looping on. The enemy thus moves from Standing, through an optional Pick, to Run, then
 * Plant or Defuse, then Success. Planting stores the spawned bomb in GameController.plantedBomb,
 * which a defusing enemy's Start reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Utility;
using UnityEngine.AI;

public class BomberEnemyAI : MonoBehaviour
{
    public PlayerType currentType;
    /// <summary>
    /// Must begin as Standing for either coroutine to do anything: a pass that finds None or Cary
    /// does nothing and does not start another.
    /// </summary>
    public State currentState;
    public enum State { None, Standing, Pick, Cary, Run, Plant, Defuse, Success };
    public GameObject handBomb;
    public GameObject pickAndPlantBomb;
    public Transform enemyCameraTarget;

    // Camera
    private GameObject enemyCamera;
    private SmoothFollow smoothFollow;

    // Animator
    private Animator anim;

    public const string pickString = "Pick";
    public const string runString = "Run";
    public const string plantString = "Plant";
    public const string defuseString = "Defuse";

    // Navmesh
    private NavMeshAgent agent;
    /// <summary>
    /// Overwritten in Start from plantBomb.fpsStuffToBeDisable; the array is resized to that list's
    /// length first.
    /// </summary>
    public GameObject[] playerDependency = new GameObject[4];
    [Range(0, 10)]
    public float stoppingDistance = 1;

    // Movement
    private Vector3 startPoint;

    // Plant Bomb
    [Header("----Plant BOMB----")]
    [Space]
    public GameObject blastBomb;
    /// <summary>
    /// Set in Start only when GameController has a plantBomb, yet both coroutines path to it, so
    /// they assume that branch ran.
    /// </summary>
    private Transform bombPlantingSpot;
    [Range(5, 40)]
    public float bombPlantTime = 10;
    public bool pickBomb;
    /// <summary>
    /// Seconds accumulated toward bombPlantTime or bombDefuseTime, starting at zero; Start launches
    /// only one of the two coroutines, so the field is never shared between them.
    /// </summary>
    private float bombProgressTime;

    // Defuse Bomb
    [Header("-----Defuse Bomb-----")]
    public GameObject defuseKit;
    private GameObject plantedBomb;
    [Range(5, 40)]
    public float bombDefuseTime = 10;
    /// <summary>
    /// Facing computed once when the defuser starts running, then approached by Slerp on every Run
    /// pass.
    /// </summary>
    private Quaternion rotation;

    private void Start()
    {
        anim = GetComponent<Animator>();
        agent = GetComponent<NavMeshAgent>();
        startPoint = transform.position;
        if (GameController.instance.plantBomb != null)
        {
            enemyCamera = GameController.instance.bomberEnemyCam;
            bombPlantingSpot = GameController.instance.bomberDestination;
            smoothFollow = enemyCamera.GetComponent<SmoothFollow>();
            if (smoothFollow)
            {
                smoothFollow.SetTarget(enemyCameraTarget);
            }
            // Resizes only on a length mismatch, then copies element by element, so within this
            // branch the inspector's entries are always replaced.
            if(playerDependency.Length != GameController.instance.plantBomb.fpsStuffToBeDisable.Length)
            {
                playerDependency = new GameObject[GameController.instance.plantBomb.fpsStuffToBeDisable.Length];
            }
            for (int i = 0; i < playerDependency.Length; i++)
            {
                playerDependency[i] = GameController.instance.plantBomb.fpsStuffToBeDisable[i];
            }
        }
        if (currentType.Equals(PlayerType.Terrorist))
        {
            StartCoroutine(PlantBomb());
        }
        else
        {
            // Read once here, so a bomb must already be stored in GameController before this
            // defuser starts.
            plantedBomb = GameController.instance.plantedBomb;
            StartCoroutine(DefuseBomb());
        }
    }

    IEnumerator PlantBomb()
    {
        switch (currentState)
        {
            // Hands the view over: the crosshair goes off at once and the rest after one second,
            // then the enemy either picks the bomb up or runs straight off with it in hand.
            case State.Standing:
                GameController.instance.fpsPlayer.crosshairEnabled = false;
                yield return new WaitForSeconds(1f);
                ActivePlayer(false);
                if (pickBomb)
                {
                    PickAndPlantBombActive();
                    PickAnimation();
                    // Gives the pick animation two seconds before the Pick state sends the agent
                    // off.
                    yield return new WaitForSeconds(2);
                    currentState = State.Pick;
                }
                else
                {
                    HandBombActive();
                    agent.isStopped = false;
                    agent.destination = bombPlantingSpot.position;
                    RunAnimation();
                    currentState = State.Run;
                }
                break;
            case State.Pick:
                agent.isStopped = false;
                agent.destination = bombPlantingSpot.position;
                RunAnimation();
                currentState = State.Run;
                break;
            case State.Cary:
                break;
            case State.Run:
                // Arrival tolerance adds this script's stoppingDistance to the agent's own; for
                // example, an agent value of 0.5 plus a field value of 1 starts the plant within
                // 1.5 units. Requiring hasPath skips the frames before a path exists.
                if (agent && agent.hasPath && agent.remainingDistance <= agent.stoppingDistance + stoppingDistance)
                {
                    agent.isStopped = true;
                    // Disabled so the agent stops moving the enemy during planting; Success
                    // re-enables it before pathing home.
                    agent.enabled = false;
                    PlantAnimation();
                    yield return new WaitForSeconds(2);
                    currentState = State.Plant;
                    // Sets the camera target's yaw to 270 while keeping its pitch and roll.
                    enemyCameraTarget.transform.localEulerAngles = new Vector3(enemyCameraTarget.transform.localEulerAngles.x, 270, enemyCameraTarget.transform.localEulerAngles.z);
                }
                break;
            case State.Plant:
                // Progress grows by the frame's elapsed time, so bombPlantTime is in seconds.
                bombProgressTime += Time.deltaTime;
                // With bombPlantTime 10, the filler shows 0.5 after 5 seconds and reaches about 1
                // on completion.
                GameController.instance.ui.ShowFiller(bombProgressTime / bombPlantTime);
                if (bombProgressTime >= bombPlantTime)
                {
                    OnPlantedBomb();
                    IdleAnimation();
                    bombPlantingSpot.gameObject.SetActive(false);
                    currentState = State.Success;
                }
                break;
            // Sends the enemy back to its spawn point, returns control to the player after one
            // second, then destroys this enemy; None keeps the loop below from starting another
            // pass.
            case State.Success:
                RunAnimation();
                agent.enabled = true;
                agent.isStopped = false;
                agent.SetDestination(startPoint);
                yield return new WaitForSeconds(1f);
                ActivePlayer(true);
                GameController.instance.levelHandler.ShowEnemyWave();
                currentState = State.None;
                Destroy(gameObject);
                break;
        }
        // One pass per frame: after this yield a new PlantBomb pass starts only for the listed
        // states, so None and Cary end the loop.
        yield return null;
        StopCoroutine(PlantBomb());
        if (currentState.Equals(State.Run) || currentState.Equals(State.Pick) || currentState.Equals(State.Plant) || currentState.Equals(State.Success))
        {
            StartCoroutine(PlantBomb());
        }
    }

    /// <summary>
    /// Switches between player control (true) and the scripted view (false); the enemy camera is
    /// always set opposite to the HUD, crosshair and dependencies. enemyCamera is assigned only in
    /// the plantBomb branch of Start, and every playerDependency entry must be non-null.
    /// </summary>
    public void ActivePlayer(bool isEnable)
    {
        GameController.instance.fpsPlayer.crosshairEnabled = isEnable;
        enemyCamera.SetActive(!isEnable);
        GameController.instance.ui.hudParent.SetActive(isEnable);
        for (int i = 0; i < playerDependency.Length; i++)
        {
            playerDependency[i].SetActive(isEnable);
        }
    }

    IEnumerator DefuseBomb()
    {
        switch (currentState)
        {
            // Calls NormalAllEnemies before handing the view over; the kit stays hidden until the
            // enemy arrives.
            case State.Standing:
                GameController.instance.fpsPlayer.crosshairEnabled = false;
                ActiveDefuseKit(false);
                GameController.instance.levelHandler.NormalAllEnemies();
                yield return new WaitForSeconds(1f);
                ActivePlayer(false);
                agent.isStopped = false;
                agent.destination = bombPlantingSpot.position;
                // Direction is taken once from the starting position, so the enemy turns toward
                // that initial bearing rather than following the path's heading.
                rotation = Quaternion.LookRotation((bombPlantingSpot.position - transform.position).normalized);
                RunAnimation();
                currentState = State.Run;
                break;
            case State.Run:
                // A factor of deltaTime*2 closes a fixed fraction of the remaining angle each
                // pass, about 3% at 60 fps, so the turn eases out instead of ending at a set time.
                transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 2f);
                if (agent && agent.hasPath && agent.remainingDistance <= agent.stoppingDistance + stoppingDistance)
                {
                    agent.isStopped = true;
                    agent.enabled = false;
                    DefuseAnimation();
                    currentState = State.Defuse;
                    ActiveDefuseKit(true);
                    enemyCameraTarget.transform.localEulerAngles = new Vector3(enemyCameraTarget.transform.localEulerAngles.x, -60, enemyCameraTarget.transform.localEulerAngles.z);
                    yield return new WaitForSeconds(1);
                    // After a one-second wait, each kit child draws a line from itself to the
                    // bomb; every child must carry a LineRenderer.
                    for (int i = 0; i < defuseKit.transform.childCount; i++)
                    {
                        defuseKit.transform.GetChild(i).GetComponent<LineRenderer>().SetPosition(0, defuseKit.transform.GetChild(i).position);
                        defuseKit.transform.GetChild(i).GetComponent<LineRenderer>().SetPosition(1, plantedBomb.transform.position);
                    }
                }
                break;
            case State.Defuse:
                // Timed in seconds like planting.
                bombProgressTime += Time.deltaTime;
                // With bombDefuseTime 10, the filler reaches 0.5 after 5 seconds.
                GameController.instance.ui.ShowFiller(bombProgressTime / bombDefuseTime);
                if (bombProgressTime >= bombDefuseTime)
                {
                    OnDefuseBomb();
                    IdleAnimation();
                    currentState = State.Success;
                }
                break;
            // Ends the round after one second; None stops the loop below.
            case State.Success:
                yield return new WaitForSeconds(1f);
                GameController.instance.setGameOver();
                currentState = State.None;
                break;
        }
        yield return null;
        StopCoroutine(DefuseBomb());
        // Pick appears here, but DefuseBomb has no Pick case, so a defuser never reaches it.
        if (currentState.Equals(State.Run) || currentState.Equals(State.Pick) || currentState.Equals(State.Defuse) || currentState.Equals(State.Success))
        {
            StartCoroutine(DefuseBomb());
        }
    }

    private void RunAnimation()
    {
        // Each setter returns early when its own flag is already on, so repeated calls leave the
        // animator alone; RunAnimation clears only Pick, leaving Plant and Defuse as they are.
        if (anim.GetBool(runString))
        {
            return;
        }
        anim.SetBool(runString, true);
        anim.SetBool(pickString, false);
    }

    private void PickAnimation()
    {
        if (anim.GetBool(pickString))
        {
            return;
        }
        anim.SetBool(runString, false);
        anim.SetBool(pickString, true);
    }

    private void PlantAnimation()
    {
        if (anim.GetBool(plantString))
        {
            return;
        }
        anim.SetBool(runString, false);
        anim.SetBool(pickString, false);
        anim.SetBool(plantString, true);
    }

    private void DefuseAnimation()
    {
        if (anim.GetBool(defuseString))
        {
            return;
        }
        anim.SetBool(runString, false);
        anim.SetBool(pickString, false);
        anim.SetBool(defuseString, true);
    }

    private void IdleAnimation()
    {
        // Clears all four flags; called once planting or defusing finishes.
        anim.SetBool(runString, false);
        anim.SetBool(pickString, false);
        anim.SetBool(plantString, false);
        anim.SetBool(defuseString, false);
    }


    public void PickAndPlantBombActive()
    {
        pickAndPlantBomb.SetActive(true);
        handBomb.SetActive(false);
    }

    public void HandBombActive()
    {
        handBomb.SetActive(true);
        pickAndPlantBomb.SetActive(false);
    }

    public void OnPlantedBomb()
    {
        handBomb.SetActive(false);
        pickAndPlantBomb.SetActive(false);
        // The live bomb takes the hidden prop's position and rotation and is scaled to 0.3 on
        // every axis, whatever the prefab's own scale.
        GameObject bomb = Instantiate(blastBomb, pickAndPlantBomb.transform.position, pickAndPlantBomb.transform.rotation);
        bomb.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
        GameController.instance.ui.showBombTimer();
        GameController.instance.ui.ShowHintsPopUp("Bomb Planted", "Bomb Has been Planted");
        // Stored for a defusing enemy, which reads it in its Start.
        GameController.instance.plantedBomb = bomb;
        // From here on, the level border acts as a trigger.
        GameController.instance.levelBorder.SetLevelBorderOnBombPlant();
    }

    public void OnDefuseBomb()
    {
        ActiveDefuseKit(false);
        GameController.instance.ui.ShowHintsPopUp("Bomb Defused", "Bomb Has been Defuse Counter Terrorist Wins");
        GameController.instance.isBombDefuse = true;
        GameController.instance.ui.timerObj.GetComponent<TimerController>().isCalculateTime = true;
        GameController.instance.ui.timerObj.SetActive(false);
        // Assumes the bomb has at least one child; its last child is hidden and its audio is
        // disabled.
        plantedBomb.transform.GetChild(plantedBomb.transform.childCount - 1).gameObject.SetActive(false);
        plantedBomb.GetComponent<AudioSource>().enabled = false;
    }

    public void ActiveDefuseKit(bool isActive)
    {
        defuseKit.SetActive(isActive);
    }
}
