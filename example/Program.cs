// Plays the engine's part: loads the mission, runs its frames and prints each step as its outcome shows,
// then loads the level select screen and presses its buttons.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityStandardAssets.Utility;

var (game, bomber, defuser) = Scenes.Mission();
UIController ui = game.ui;
Collider border = game.levelBorder.GetComponent<BoxCollider>();
string Shown(GameObject[] objects) => string.Join(", ", objects.Select(shown => shown.name + (shown.activeSelf ? " on" : " off")));
string Following(BomberEnemyAI who) => $"enemy camera on, at {who.gameObject.name}'s camera target: {game.bomberEnemyCam.GetComponent<SmoothFollow>().target == who.enemyCameraTarget}; " + Shown(game.plantBomb.fpsStuffToBeDisable.Append(ui.hudParent).ToArray());

Console.WriteLine("== Bomb mission ==");
Console.WriteLine("the player walks into the level border: " + (EngineLoop.Walk(game.fpsPlayer.gameObject, border) ? "crossed" : "blocked"));
Run(
    () => game.fpsPlayer.crosshairEnabled ? null : "crosshair off",
    () => game.bomberEnemyCam.activeSelf ? Following(bomber) : null,
    () => bomber.currentState == BomberEnemyAI.State.Plant ? $"bomber at {bomber.transform.position}, planting" : null,
    () => game.plantedBomb ? $"bomb planted at {game.plantedBomb.transform.position}, scale {game.plantedBomb.transform.localScale}; filler {ui.filler.fillAmount:F2}; "
        + $"pop-up: {ui.hintsTitle.text}; {Shown(new[] { ui.timerObj, game.bomberDestination.gameObject })}; border is a trigger: {border.isTrigger}" : null,
    () => bomber ? null : $"bomber gone; {Shown(game.plantBomb.fpsStuffToBeDisable.Concat(new[] { ui.hudParent, game.bomberEnemyCam, game.levelHandler.enemyWave }).ToArray())}; crosshair {(game.fpsPlayer.crosshairEnabled ? "on" : "off")}; bomb timer {ui.timerObj.GetComponent<UnityEngine.UI.Text>().text}");

Console.WriteLine("the defuser is activated");
defuser.gameObject.SetActive(true);
GameObject bomb = game.plantedBomb;
LineRenderer wire = defuser.defuseKit.transform.GetChild(0).GetComponent<LineRenderer>();
Run(
    () => game.levelHandler.enemyWave.transform.GetChild(0).GetComponent<NavMeshAgent>().isStopped ? "the wave's enemies are back to normal; " + Shown(new[] { defuser.defuseKit }) : null,
    () => game.bomberEnemyCam.activeSelf ? Following(defuser) : null,
    () => defuser.currentState == BomberEnemyAI.State.Defuse ? $"defuser at {defuser.transform.position}, {Shown(new[] { defuser.defuseKit })}" : null,
    () => wire.GetPosition(1).magnitude > 0 ? $"kit wire from {wire.GetPosition(0)} to the bomb at {wire.GetPosition(1)}" : null,
    () => game.isBombDefuse ? $"filler {ui.filler.fillAmount:F2}; pop-up: {ui.hintsTitle.text}; timer stopped: {ui.timerObj.GetComponent<TimerController>().isCalculateTime}; "
        + $"{Shown(new[] { ui.timerObj, bomb.transform.GetChild(0).gameObject })}; bomb sound {(bomb.GetComponent<AudioSource>().enabled ? "on" : "off")}" : null,
    () => ui.gameOverPanel.activeSelf ? "game over panel shows" : null);

Console.WriteLine("== Bomb mission, the player leaves after the plant ==");
(game, bomber, defuser) = Scenes.Mission();
border = game.levelBorder.GetComponent<BoxCollider>();
Run(() => game.plantedBomb ? "bomb planted" : null);
Console.WriteLine("the player walks into the level border: " + (EngineLoop.Walk(game.fpsPlayer.gameObject, border) ? "crossed" : "blocked")
    + "; game over panel " + (game.ui.gameOverPanel.activeSelf ? "shows" : "hidden"));

Console.WriteLine("== Level select ==");
LevelScroller scroller = Scenes.LevelSelect();
foreach (Action button in new Action[] { scroller.LeftMove, scroller.LeftMove, scroller.LeftMove, scroller.LeftMove, scroller.RightMove, scroller.RightMove, scroller.RightMove, scroller.RightMove })
{
    button();
    for (int frame = 0; frame < 20; frame++)
    {
        EngineLoop.Frame();
    }
    Console.WriteLine($"{button.Method.Name}: CurrentIndex {scroller.CurrentIndex}; " + string.Join(" ", scroller.ContentList.Select(card => card.position.x + "x" + card.localScale.x)));
}

// Runs frames until the last step shows, printing each step's outcome once, when it first shows.
static void Run(params Func<string>[] steps)
{
    bool[] shown = new bool[steps.Length];
    for (int frame = 0; !shown[^1]; frame++)
    {
        if (frame == 3000)
        {
            throw new InvalidOperationException("a step never showed");
        }
        EngineLoop.Frame();
        for (int i = 0; i < steps.Length; i++)
        {
            string outcome = shown[i] ? null : steps[i]();
            if (outcome != null)
            {
                shown[i] = true;
                Console.WriteLine($"{EngineLoop.time,6:F2}s {outcome}");
            }
        }
    }
}
