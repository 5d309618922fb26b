// The scenes that the engine would load, built in code as the host does: the bomb mission and the level
// select screen. Shared by the example and the tests.
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

/// <summary>
/// Both builders begin with EngineLoop.NewScene, which clears the object list, the tweens and the
/// clock, so a scene built earlier stops getting frames.
/// </summary>
public static class Scenes
{
    /// <summary>A fresh mission; the defuser is inactive until the bomb is planted.</summary>
    public static (GameController game, BomberEnemyAI bomber, BomberEnemyAI defuser) Mission()
    {
        EngineLoop.NewScene();
        // AddComponent sends Awake at once, so GameController.instance points here before any of
        // the fields below are set.
        GameController game = Make("GameController").AddComponent<GameController>();
        UIController ui = game.ui = game.gameObject.AddComponent<UIController>();
        ui.hudParent = Make("HUD");
        ui.filler = Make("Filler", ui.hudParent).AddComponent<Image>();
        // Inactive objects get no frames, so the timer counts down from its 40 s only once
        // something turns this object on.
        ui.timerObj = Make("BombTimer", null, false);
        // The timer writes to a Text on its own object, and the example reads it back with
        // GetComponent<Text>.
        ui.timerObj.AddComponent<TimerController>().timerText = ui.timerObj.AddComponent<Text>();
        ui.hintsPopUp = Make("HintsPopUp", null, false);
        ui.hintsTitle = Make("Title", ui.hintsPopUp).AddComponent<Text>();
        ui.hintsMessage = Make("Message", ui.hintsPopUp).AddComponent<Text>();
        ui.gameOverPanel = Make("GameOverPanel", null, false);

        game.levelHandler = Make("LevelHandler").AddComponent<LevelHandler>();
        // The wave starts inactive; each of its two enemies has a NavMeshAgent, which
        // NormalAllEnemies stops.
        game.levelHandler.enemyWave = Make("EnemyWave", null, false);
        for (int i = 0; i < 2; i++)
        {
            Make("Enemy" + i, game.levelHandler.enemyWave).AddComponent<NavMeshAgent>();
        }

        GameObject player = Make("Player", null, true, new Vector3(0, 0, 10));
        player.AddComponent<BoxCollider>();
        game.fpsPlayer = player.AddComponent<FPSPlayer>();
        game.fpsPlayer.crosshair = Make("Crosshair", player);
        game.plantBomb = player.AddComponent<PlantBomb>();
        // These objects are hidden along with the HUD while an agent has the view, as the tests'
        // AssertView checks.
        game.plantBomb.fpsStuffToBeDisable = new[] { Make("FPSCamera", player), Make("Weapon", player), Make("Arms", player) };

        game.bomberEnemyCam = Make("BomberEnemyCam", null, false);
        game.bomberEnemyCam.AddComponent<SmoothFollow>();
        game.bomberDestination = Make("BombSpot", null, true, new Vector3(6, 0, 0)).transform;
        // The border's BoxCollider starts with isTrigger false, so EngineLoop.Walk is blocked
        // until the collider is made a trigger.
        game.levelBorder = Make("LevelBorder", null, true, new Vector3(0, 0, -20)).AddComponent<LevelBorder>();
        game.levelBorder.gameObject.AddComponent<BoxCollider>();

        // Both agents hold this bomb; Instantiate copies children and components, so any copy of
        // it has its own Light child and AudioSource.
        GameObject bomb = Make("BlastBomb", null, true, new Vector3(0, -10, 0));
        bomb.AddComponent<AudioSource>();
        Make("Light", bomb);
        BomberEnemyAI bomber = Bomber("Bomber", PlayerType.Terrorist, new Vector3(), bomb);
        // The defuser is deactivated after its Awake has run, so it gets no Start or Update until
        // it is activated.
        BomberEnemyAI defuser = Bomber("Defuser", PlayerType.CounterTerrorist, new Vector3(-4, 0, 8), bomb);
        defuser.gameObject.SetActive(false);
        return (game, bomber, defuser);
    }

    static BomberEnemyAI Bomber(string name, PlayerType type, Vector3 at, GameObject bomb)
    {
        GameObject body = Make(name, null, true, at);
        body.AddComponent<Animator>();
        // Animator and NavMeshAgent go on first, so they already exist when AddComponent sends
        // BomberEnemyAI its Awake.
        body.AddComponent<NavMeshAgent>();
        BomberEnemyAI bomber = body.AddComponent<BomberEnemyAI>();
        bomber.currentType = type;
        bomber.currentState = BomberEnemyAI.State.Standing;
        bomber.handBomb = Make("HandBomb", body, false);
        bomber.pickAndPlantBomb = Make("PickAndPlantBomb", body, false, new Vector3(0.5f, 0, 0.5f));
        bomber.enemyCameraTarget = Make("CameraTarget", body).transform;
        bomber.defuseKit = Make("DefuseKit", body, false);
        // The kit's two children are its wires, 0.2 apart in x; GetChild(0) and GetChild(1) find
        // them in creation order.
        for (int i = 0; i < 2; i++)
        {
            Make("Wire" + i, bomber.defuseKit, true, new Vector3(0.2f * i, 0, 0)).AddComponent<LineRenderer>();
        }
        bomber.blastBomb = bomb;
        return bomber;
    }

    static GameObject Make(string name, GameObject parent = null, bool active = true, Vector3 at = new Vector3())
    {
        GameObject made = new GameObject(name);
        if (parent)
        {
            // The parent is set before localPosition, so at is taken relative to the parent; the
            // active flag is set last and is the object's own flag only.
            made.transform.SetParent(parent.transform);
        }
        made.transform.localPosition = at;
        made.SetActive(active);
        return made;
    }

    /// <summary>The level select screen: five cards, each in its slot, the first in front.</summary>
    public static LevelScroller LevelSelect()
    {
        EngineLoop.NewScene();
        LevelScroller scroller = Make("LevelScroller").AddComponent<LevelScroller>();
        scroller.ContentList = new RectTransform[5];
        scroller.MoveLeft = new Vector3[5];
        scroller.MoveOut = new Vector3(-400, 0, 0);
        scroller.Scale1 = Vector3.one;
        scroller.scale2 = Vector3.one * 0.8f;
        scroller.scale3 = Vector3.one * 0.6f;
        for (int i = 0; i < 5; i++)
        {
            // Slots sit 250 apart, so card i starts at x = 250·i (0, 250, … 1000); card 0 gets
            // Scale1, card 1 gets scale2, and the rest get scale3.
            scroller.MoveLeft[i] = new Vector3(250 * i, 0, 0);
            // Adding a RectTransform replaces the object's Transform, so the position and scale
            // set on card belong to the object itself.
            RectTransform card = scroller.ContentList[i] = Make("Card" + i).AddComponent<RectTransform>();
            card.position = scroller.MoveLeft[i];
            card.localScale = i == 0 ? scroller.Scale1 : i == 1 ? scroller.scale2 : scroller.scale3;
        }
        return scroller;
    }
}
