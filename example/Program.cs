// Plays the engine's part: loads the mission, runs its frames and prints each step's outcome when it shows,
// then loads the level select screen and presses its buttons.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityStandardAssets.Utility;

// Each Scenes.Mission call starts a new scene, and the defuser comes back inactive.
var (game, bomber, defuser) = Scenes.Mission();
UIController ui = game.ui;
// The player's FPS objects and the HUD are on while the player has the view, and the bomber camera
// is on while an agent has it.
GameObject[] view = game.plantBomb.fpsStuffToBeDisable.Append(ui.hudParent).Append(game.bomberEnemyCam).ToArray();
string Shown(params GameObject[] objects) => string.Join(", ", objects.Select(shown => shown.name + (shown.activeSelf ? " on" : " off")));
// Gives null while the camera is off, so as a Run step it waits for the camera to come on, then
// tells whether SmoothFollow aims at this agent's target.
string Camera(BomberEnemyAI who) => game.bomberEnemyCam.activeSelf
    ? $"camera follows {who.gameObject.name}: {game.bomberEnemyCam.GetComponent<SmoothFollow>().target == who.enemyCameraTarget}; {Shown(view)}" : null;
// Walk returns false when the border's collider is not a trigger, and this prints "blocked"; the
// panel state shows whether a crossing ended the round.
string Walk() => "the player walks into the level border: " + (EngineLoop.Walk(game.fpsPlayer.gameObject, game.levelBorder.GetComponent<BoxCollider>())
    ? "crossed" : "blocked") + "; " + Shown(game.ui.gameOverPanel);

Console.WriteLine("== Bomb mission ==\n" + Walk());
// The last step, the bomber's removal, ends the run; the stub's bool conversion is false for a
// destroyed object.
Run(() => game.fpsPlayer.crosshairEnabled ? null : "crosshair off",
    () => Camera(bomber),
    () => bomber.currentState == BomberEnemyAI.State.Plant ? $"bomber at {bomber.transform.position}, planting" : null,
    () => game.plantedBomb ? $"bomb planted at {game.plantedBomb.transform.position}, scale {game.plantedBomb.transform.localScale.x}; filler {ui.filler.fillAmount:F2}; "
        + $"{ui.hintsTitle.text}; {Shown(ui.timerObj, game.bomberDestination.gameObject)}; border is a trigger: {game.levelBorder.GetComponent<BoxCollider>().isTrigger}" : null,
    () => bomber ? null : $"bomber gone; crosshair on: {game.fpsPlayer.crosshairEnabled}; {Shown(view.Append(game.levelHandler.enemyWave).ToArray())}; "
        + $"timer {ui.timerObj.GetComponent<UnityEngine.UI.Text>().text}");

Console.WriteLine("the defuser is activated");
// Its scripts get Start on the next frame, the first in which EngineLoop finds them active and not
// yet started.
defuser.gameObject.SetActive(true);
GameObject bomb = game.plantedBomb;
// Both wire positions start at zero, so the step below shows once the kit draws the wire to the
// bomb.
LineRenderer wire = defuser.defuseKit.transform.GetChild(0).GetComponent<LineRenderer>();
Run(() => game.levelHandler.enemyWave.transform.GetChild(0).GetComponent<NavMeshAgent>().isStopped ? "the wave's enemies are back to normal; " + Shown(defuser.defuseKit) : null,
    () => Camera(defuser),
    () => defuser.currentState == BomberEnemyAI.State.Defuse ? $"defuser at {defuser.transform.position}; {Shown(defuser.defuseKit)}" : null,
    () => wire.GetPosition(1).magnitude > 0 ? $"kit wire from {wire.GetPosition(0)} to the bomb at {wire.GetPosition(1)}" : null,
    () => game.isBombDefuse ? $"filler {ui.filler.fillAmount:F2}; {ui.hintsTitle.text}; timer stopped: {ui.timerObj.GetComponent<TimerController>().isCalculateTime}; "
        + $"{Shown(ui.timerObj, bomb.transform.GetChild(0).gameObject)}; sound on: {bomb.GetComponent<AudioSource>().enabled}" : null,
    () => ui.gameOverPanel.activeSelf ? Shown(ui.gameOverPanel) : null);

Console.WriteLine("== Bomb mission: the player leaves after the plant ==");
(game, bomber, defuser) = Scenes.Mission();
// The run stops at the plant, and by then the tests find the border is a trigger, so the walk
// below crosses.
Run(() => game.plantedBomb ? "bomb planted" : null);
Console.WriteLine(Walk());

Console.WriteLine("== Level select ==");
LevelScroller scroller = Scenes.LevelSelect();
// The tests find that the index stops at 3 going left and at 0 going right, so the fourth press
// each way changes nothing.
foreach (Action button in Enumerable.Repeat<Action>(scroller.LeftMove, 4).Concat(Enumerable.Repeat<Action>(scroller.RightMove, 4)))
{
    button();
    // 20 frames is 0.4 s at the fixed 0.02 s step; the tests find the tweens settled after 13
    // frames.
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
    // Only the last step ends the loop, so earlier steps that have not shown by then are never
    // printed.
    for (int frame = 0; !shown[^1]; frame++)
    {
        // 3000 frames is 60 s at the fixed 0.02 s step.
        if (frame == 3000)
        {
            throw new InvalidOperationException("a step never showed");
        }
        EngineLoop.Frame();
        for (int i = 0; i < steps.Length; i++)
        {
            // A shown step is not called again, so each outcome prints once; several steps can
            // show in one frame, and they print in step order.
            string outcome = shown[i] ? null : steps[i]();
            if (outcome != null)
            {
                shown[i] = true;
                Console.WriteLine($"{EngineLoop.time,6:F2}s {outcome}");
            }
        }
    }
}
