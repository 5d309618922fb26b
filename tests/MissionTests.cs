/*
 * Builds a fresh mission for each test and drives it frame by frame through EngineLoop. The tests
 * check the bomber's plant, the route where the bomber picks the bomb up first, the defuser's
 * defuse and the game over that follows, and the level border before and after the plant. Times
 * are checked in ranges because events land on whole 0.02 s frames. The tests share EngineLoop's
 * static object list and GameController.instance, so parallel runs are turned off.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityStandardAssets.Utility;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MissionTests
{
    /// <summary>
    /// The condition is checked before each frame, so no frame runs when it already holds, and the
    /// test fails after 3000 frames, 60 s.
    /// </summary>
    static void RunUntil(Func<bool> done)
    {
        for (int frame = 0; !done(); frame++)
        {
            Assert.True(frame < 3000, "the step never showed");
            EngineLoop.Frame();
        }
    }

    /// <summary>
    /// With player true, the FPS objects and the HUD are on and the camera is off; with player
    /// false, the reverse holds.
    /// </summary>
    static void AssertView(GameController game, bool player)
    {
        Assert.All(game.plantBomb.fpsStuffToBeDisable.Append(game.ui.hudParent), shown => Assert.Equal(player, shown.activeSelf));
        Assert.Equal(!player, game.bomberEnemyCam.activeSelf);
    }

    [Fact]
    public void TerroristPlantsTheBombAndHandsTheViewBack()
    {
        var (game, bomber, _) = Scenes.Mission();
        UIController ui = game.ui;
        EngineLoop.Frame();
        Assert.False(game.fpsPlayer.crosshairEnabled);
        RunUntil(() => game.bomberEnemyCam.activeSelf);
        // The camera comes on after about 1 s, 50 frames.
        Assert.InRange(EngineLoop.time, 1, 1.05);
        AssertView(game, false);
        Assert.Same(bomber.enemyCameraTarget, game.bomberEnemyCam.GetComponent<SmoothFollow>().target);
        Assert.True(bomber.handBomb.activeSelf);
        RunUntil(() => bomber.currentState == BomberEnemyAI.State.Plant);
        Assert.InRange(Vector3.Distance(bomber.transform.position, game.bomberDestination.position), 0, 1);
        EngineLoop.Frame();
        // After one planting frame the filler holds one frame's share of bombPlantTime, checked to
        // five decimals.
        Assert.Equal(Time.deltaTime / bomber.bombPlantTime, ui.filler.fillAmount, 5);
        RunUntil(() => game.plantedBomb);
        // The last frame may go past full, so values up to 1.01 are allowed.
        Assert.InRange(ui.filler.fillAmount, 1, 1.01f);
        GameObject bomb = game.plantedBomb;
        Assert.Equal(bomber.pickAndPlantBomb.transform.position, bomb.transform.position);
        Assert.Equal(Vector3.one * 0.3f, bomb.transform.localScale);
        Assert.Equal("Bomb Planted", ui.hintsTitle.text);
        Assert.False(game.bomberDestination.gameObject.activeSelf);
        Assert.True(game.levelBorder.GetComponent<BoxCollider>().isTrigger);
        RunUntil(() => !bomber);
        // The countdown starts at 40 and shows the ceiling, so "39" means at least 1 s and under 2
        // s have passed since the timer came on.
        Assert.Equal("39", ui.timerObj.GetComponent<UnityEngine.UI.Text>().text);
        AssertView(game, true);
        Assert.True(game.fpsPlayer.crosshairEnabled);
        Assert.True(game.levelHandler.enemyWave.activeSelf);
    }

    [Fact]
    public void PickRoutePicksTheBombUpForTwoSecondsBeforeRunning()
    {
        var (game, bomber, _) = Scenes.Mission();
        bomber.pickBomb = true;
        RunUntil(() => game.bomberEnemyCam.activeSelf);
        Assert.True(bomber.pickAndPlantBomb.activeSelf);
        Assert.False(bomber.handBomb.activeSelf);
        Assert.True(bomber.GetComponent<Animator>().GetBool(BomberEnemyAI.pickString));
        RunUntil(() => bomber.currentState == BomberEnemyAI.State.Run);
        // Picking the bomb up adds 2 s after the camera comes on at 1 s, and the bomber has not
        // moved in that time.
        Assert.InRange(EngineLoop.time, 3, 3.05);
        Assert.Equal(new Vector3(), bomber.transform.position);
    }

    [Fact]
    public void CounterTerroristDefusesThePlantedBombAndEndsTheGame()
    {
        var (game, bomber, defuser) = Scenes.Mission();
        UIController ui = game.ui;
        RunUntil(() => !bomber);
        GameObject bomb = game.plantedBomb;
        // Taken before activation, from the defuser's start at (-4, 0, 8) to the spot at (6, 0,
        // 0), which is direction (10, 0, -8).
        Quaternion facing = Quaternion.LookRotation(game.bomberDestination.position - defuser.transform.position);
        defuser.gameObject.SetActive(true);
        EngineLoop.Frame();
        for (int i = 0; i < 2; i++)
        {
            Assert.True(game.levelHandler.enemyWave.transform.GetChild(i).GetComponent<NavMeshAgent>().isStopped);
        }
        Assert.False(defuser.defuseKit.activeSelf);
        RunUntil(() => game.bomberEnemyCam.activeSelf);
        Assert.Same(defuser.enemyCameraTarget, game.bomberEnemyCam.GetComponent<SmoothFollow>().target);
        RunUntil(() => defuser.currentState == BomberEnemyAI.State.Defuse);
        Assert.True(defuser.defuseKit.activeSelf);
        Quaternion turn = defuser.transform.rotation;
        // A dot product near 1 means the defuser's rotation matches facing, so it has turned to
        // the spot.
        Assert.InRange(turn.x * facing.x + turn.y * facing.y + turn.z * facing.z + turn.w * facing.w, 0.999, 1.001);
        double arrived = EngineLoop.time;
        // More than 1 s after arrival, each wire runs from its own position to the planted bomb.
        RunUntil(() => EngineLoop.time > arrived + 1.01);
        for (int i = 0; i < 2; i++)
        {
            Transform wire = defuser.defuseKit.transform.GetChild(i);
            Assert.Equal(wire.position, wire.GetComponent<LineRenderer>().GetPosition(0));
            Assert.Equal(bomb.transform.position, wire.GetComponent<LineRenderer>().GetPosition(1));
        }
        RunUntil(() => game.isBombDefuse);
        Assert.InRange(ui.filler.fillAmount, 1, 1.01f);
        Assert.Equal("Bomb Defused", ui.hintsTitle.text);
        Assert.True(ui.timerObj.GetComponent<TimerController>().isCalculateTime);
        Assert.False(ui.timerObj.activeSelf);
        Assert.False(bomb.transform.GetChild(0).gameObject.activeSelf);
        Assert.False(bomb.GetComponent<AudioSource>().enabled);
        Assert.False(ui.gameOverPanel.activeSelf);
        double defused = EngineLoop.time;
        RunUntil(() => ui.gameOverPanel.activeSelf);
        // Game over follows the defuse by about 1 s.
        Assert.InRange(EngineLoop.time - defused, 1, 1.05);
    }

    [Fact]
    public void LevelBorderBlocksUntilTheBombIsPlantedThenCrossingEndsTheRound()
    {
        var (game, _, _) = Scenes.Mission();
        Collider border = game.levelBorder.GetComponent<BoxCollider>();
        // Before any frame the border is solid, so the walk is blocked and the round does not end.
        Assert.False(EngineLoop.Walk(game.fpsPlayer.gameObject, border));
        Assert.False(game.ui.gameOverPanel.activeSelf);
        RunUntil(() => game.plantedBomb);
        // Once the bomb is planted the border is a trigger, so the walk crosses and the
        // OnTriggerEnter sent to the border's scripts ends the round.
        Assert.True(EngineLoop.Walk(game.fpsPlayer.gameObject, border));
        Assert.True(game.ui.gameOverPanel.activeSelf);
    }
}
