using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The minigame scenes.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// A minigame started by name gets what a lobby would have left: controller 0 plays slot 0,
    /// and the other slots are AI.
    /// </summary>
    private static void EnsurePlayers()
    {
        PlayerManager pm = PlayerManager.instance;
        if (pm.players.Exists(p => p.isEnabled)) return;
        pm.localToOnline[0] = 0;
        pm.UpdateLocalOnlineSettings();
        pm.players[0].isEnabled = true;
        pm.players[0].playerName = "Player";
        pm.players[0].playerColor = pm.colors[0].color;
        pm.networkData.state.playerData[0].isAssigned = true;
        pm.SetupAI();
    }

    /// <summary>
    /// The round's UI: a score text per slot, the time text and the timer clock.
    /// </summary>
    private static void MinigameUI(GameManagerBase manager, float timeLimit)
    {
        EnsurePlayers();
        Add<Camera>(Obj("Main Camera"));
        GameObject canvas = Obj("Canvas");
        manager.canvas = canvas;
        manager.timeLimit = timeLimit;
        manager.scoresText = Add<ScoresText>(Obj("Scores", canvas.transform));
        for (int i = 0; i < 4; i++)
        {
            manager.scoresText.text.Add(Add<TextMeshProUGUI>(Obj("Score" + i, manager.scoresText.transform)));
            manager.scoresText.text[i].transform.position = new Vector3(-3 + 2 * i, 4, 0);
        }
        manager.gameTimeText = Add<TextMeshProUGUI>(Obj("GameTime", canvas.transform));
        manager.gameTimerClock = Add<Image>(Obj("GameTimer", canvas.transform));
    }

    private static Collider Trigger(GameObject go)
    {
        return Add<Collider>(go, c => c.isTrigger = true);
    }

    /// <summary>
    /// Four balls, four holes with goal triggers, and two bumpers.
    /// </summary>
    private static void HoleBlockerScene()
    {
        GameManager_HoleBlocker gm = Add<GameManager_HoleBlocker>(Obj("GameManager"));
        MinigameUI(gm, 60);
        gm.forceScale = 10;
        gm.explosionPrefab = GameObject.Prefab("Explosion");
        Add<ScreenShaker>(gm.explosionPrefab);
        for (int i = 0; i < 4; i++)
        {
            GameObject hole = Obj("Hole" + i);
            hole.transform.position = new Vector3(i % 2 == 0 ? -6 : 6, 0, i < 2 ? -6 : 6);
            Add<Renderer>(hole);
            GameObject light = Obj("HoleLight" + i, hole.transform);
            Add<Renderer>(light);
            GameObject goal = Obj("Goal" + i, hole.transform);
            Trigger(goal);
            Add<ProcessCollision>(goal, p => p.id = "Goal");
            // The hole opens over 0..0.5 and closes over 0.5..1; its goal is open in between.
            gm.holes.Add(Add<MovementSequencer>(light, s => { s.stops = new List<float>() { 0.5f, 1 }; s.time = 1; s.target = goal; s.targetTo = 0.5f; }));
            goal.SetActive(false);

            GameObject ball = Obj("Ball" + i);
            ball.transform.position = new Vector3(-3 + 2 * i, 0, 0);
            Add<Character>(ball, c => c.character = ball);
            Add<Rigidbody>(ball, r => { r.useGravity = false; r.drag = 1; });
            Add<ControllerPlayer>(ball);
            Add<Collider>(ball);
            GameObject body = Obj("BallBody" + i, ball.transform);
            Add<Renderer>(body);
            Add<SetColorFromCharacter>(body);
            gm.characters[i] = ball;
        }
        for (int i = 0; i < 2; i++)
        {
            GameObject bumper = Obj("Bumper" + i);
            Add<Collider>(bumper);
            Add<ProcessCollision>(bumper, p => p.id = "Bumper");
        }
    }

    /// <summary>
    /// Four racers, each with a trail that kills other racers.
    /// </summary>
    private static void SpeedforceScene()
    {
        GameManager_Speedforce gm = Add<GameManager_Speedforce>(Obj("GameManager"));
        MinigameUI(gm, 60);
        for (int i = 0; i < 4; i++)
        {
            GameObject racer = Obj("Racer" + i);
            racer.transform.position = new Vector3(-6 + 4 * i, 0, 0);
            Add<Character>(racer, c => c.character = racer);
            Add<ControllerAI>(racer);
            Add<PhysicalCharacterController>(racer);
            Add<Collider>(racer);
            GameObject trail = Obj("Trail" + i, racer.transform);
            Add<TrailRenderer>(trail);
            Trigger(trail);
            Add<TrailRendererCollider>(trail);
            gm.characters[i] = racer;
        }
    }
}
