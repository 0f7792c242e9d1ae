/*
 * Builds the minigame scenes. Each scene calls MinigameUI first. MinigameUI fills in the players
 * through EnsurePlayers when no lobby ran, then adds the camera, canvas, score texts and timer
 * that the scene's manager needs. The scene then places its four characters and props and stores
 * each character in the manager's characters array by slot.
 */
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
    /// and the other slots are AI at the full game's default bots setting.
    /// </summary>
    private static void EnsurePlayers()
    {
        PlayerManager pm = PlayerManager.instance;
        // If any player is already enabled, a lobby has set up the slots, so nothing is changed.
        if (pm.players.Exists(p => p.isEnabled)) return;
        // Local controller 0 maps to online slot 0. The mapping is written before
        // UpdateLocalOnlineSettings is called, and the bots count is written before SetupAI is
        // called.
        pm.localToOnline[0] = 0;
        pm.UpdateLocalOnlineSettings();
        pm.players[0].isEnabled = true;
        pm.players[0].playerName = "Player";
        pm.players[0].playerColor = pm.colors[0].color;
        pm.networkData.state.playerData[0].isAssigned = true;
        pm.networkData.state.bots = 2;
        pm.SetupAI();
    }

    /// <summary>
    /// The round's UI: a score text per slot, the time text and the timer clock.
    /// </summary>
    private static void MinigameUI(GameManagerBase manager, float timeLimit)
    {
        // Players are set up first, so characters built after this call can read the
        // local-to-online mapping.
        EnsurePlayers();
        Add<Camera>(Obj("Main Camera"));
        GameObject canvas = Obj("Canvas");
        manager.canvas = canvas;
        manager.timeLimit = timeLimit;
        manager.scoresText = Add<ScoresText>(Obj("Scores", canvas.transform));
        for (int i = 0; i < 4; i++)
        {
            // Slot i's score text sits at x = -3 + 2i, 4 units up, which gives x = -3, -1, 1 and
            // 3.
            manager.scoresText.text.Add(Add<TextMeshProUGUI>(Obj("Score" + i, manager.scoresText.transform)));
            manager.scoresText.text[i].transform.position = new Vector3(-3 + 2 * i, 4, 0);
        }
        manager.gameTimeText = Add<TextMeshProUGUI>(Obj("GameTime", canvas.transform));
        manager.gameTimerClock = Add<Image>(Obj("GameTimer", canvas.transform));
    }

    private static Collider Trigger(GameObject go)
    {
        // Every goal, action volume, trail and shrub collider goes through this method, so each
        // one reports overlaps instead of blocking movement.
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
            // Holes sit at the corners. Even i is on the left and i < 2 is near, giving in X and
            // Z: 0 at (-6, -6), 1 at (6, -6), 2 at (-6, 6), 3 at (6, 6).
            hole.transform.position = new Vector3(i % 2 == 0 ? -6 : 6, 0, i < 2 ? -6 : 6);
            Add<Renderer>(hole);
            GameObject light = Obj("HoleLight" + i, hole.transform);
            Add<Renderer>(light);
            GameObject goal = Obj("Goal" + i, hole.transform);
            Trigger(goal);
            Add<ProcessCollision>(goal, p => p.id = "Goal");
            // The hole opens over 0..0.5 and closes over 0.5..1; its goal is open in between.
            gm.holes.Add(Add<MovementSequencer>(light, s => { s.stops = new List<float>() { 0.5f, 1 }; s.time = 1; s.target = goal; s.targetTo = 0.5f; }));
            // The goal child starts off. SetActive applies at once because Activate never holds
            // back child objects.
            goal.SetActive(false);

            GameObject ball = Obj("Ball" + i);
            ball.transform.position = new Vector3(-3 + 2 * i, 0, 0);
            Add<Character>(ball, c => c.character = ball);
            // Balls float without gravity and slow down with drag 1. Each ball also carries a
            // ProcessCollision with the id Bumper.
            Add<Rigidbody>(ball, r => { r.useGravity = false; r.drag = 1; });
            Add<ControllerPlayer>(ball);
            Add<Collider>(ball);
            Add<ProcessCollision>(ball, p => p.id = "Bumper");
            GameObject body = Obj("BallBody" + i, ball.transform);
            Add<Renderer>(body);
            Add<SetColorFromCharacter>(body);
            gm.characters[i] = ball;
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
            // Racers are spread 4 units apart at x = -6, -2, 2 and 6, wider than the 2-unit slots
            // in the other scenes.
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

public static partial class Scenes
{
    /// <summary>
    /// Four goobers with swords, 48 shrubs and the rupee prefab.
    /// </summary>
    private static void RupeeRuckusScene()
    {
        GameManager_RupeeRuckus gm = Add<GameManager_RupeeRuckus>(Obj("GameManager"));
        MinigameUI(gm, 60);
        gm.weaponPrefab = GameObject.Prefab("Sword");
        Add<Weapon>(gm.weaponPrefab, w => w.velocity = new Vector3(0, 4, 6));
        gm.rupeePrefab = GameObject.Prefab("Rupee");
        for (int i = 0; i < 48; i++)
        {
            GameObject shrub = Obj("Shrub" + i);
            // Shrubs form an 8 by 6 grid two units apart. i % 8 gives the column, with x from -7
            // to 7, and i / 8 gives the row, with z from -5 to 5. For example, i = 9 lands at (-5,
            // -3).
            shrub.transform.position = new Vector3(-7 + 2 * (i % 8), 0, -5 + 2 * (i / 8));
            Trigger(shrub);
            gm.shrubs.Add(Add<Shrub>(shrub));
        }
        for (int i = 0; i < 4; i++)
        {
            GameObject goober = Obj("Goober" + i);
            goober.transform.position = new Vector3(-3 + 2 * i, 0, -8);
            Add<Collider>(goober);
            Add<BoltEntity>(goober);
            GameObject volume = Obj("ActionVolume" + i, goober.transform);
            Trigger(volume);
            Add<NetworkedGooberController>(goober, g =>
            {
                // The init lambda runs inside Add before the loop moves on, so it reads this
                // iteration's i. GetLocalFromOnline uses the mapping that EnsurePlayers set in
                // MinigameUI.
                g.onlineIndex = i;
                g.localIndex = PlayerManager.instance.GetLocalFromOnline(i);
                g.controller = Add<ControllerPlayer>(goober);
                g.model = Add<CharacterModel>(goober);
                g.anim = Add<Animator>(goober);
                g.ragdoll = Add<RootMotion.Dynamics.PuppetMaster>(goober);
                g.actionVolume = Add<ActionVolume>(volume);
            });
            gm.characters[i] = goober;
        }
    }

    /// <summary>
    /// The Bullet world, four spawns, the goals Goal10 and Goal20, two bumpers and the ball prefab.
    /// </summary>
    private static void SkeeballScene()
    {
        // The Bullet world object is built first, ahead of the Bullet bodies and collision objects
        // below.
        Add<BulletUnity.BulletPhysicsWorld>(Obj("BulletWorld"));
        GameManager_Skeeball gm = Add<GameManager_Skeeball>(Obj("GameManager"));
        MinigameUI(gm, 60);
        gm.explosionPrefab = GameObject.Prefab("Explosion");
        Add<ScreenShaker>(gm.explosionPrefab);
        for (int i = 0; i < 4; i++)
        {
            GameObject spawn = Obj("Spawn" + i);
            spawn.transform.position = new Vector3(-3 + 2 * i, 0, -10);
            gm.spawns.Add(spawn.transform);
        }
        string[] ids = { "Goal10", "Goal20" };
        for (int i = 0; i < 2; i++)
        {
            GameObject target = Obj(ids[i]);
            // Goal10 sits at z = 10 and Goal20 at z = 15, beyond the spawns at z = -10. Each id
            // serves as both the object name and its BProcessCollision id.
            target.transform.position = new Vector3(0, 0, 10 + 5 * i);
            Add<BulletUnity.BCollisionObject>(target);
            // The lambda runs inside Add, so ids[i] is read while i still holds this iteration's
            // value.
            Add<BProcessCollision>(target, p => p.id = ids[i]);
            gm.goals.Add(target.transform);
        }
        GameObject ball = GameObject.Prefab("Ball");
        Add<BulletUnity.BRigidBody>(ball);
        Add<ControllerPlayer>(ball);
        Add<NetworkedGooberBubbleController>(ball);
        Add<BProcessCollision>(ball, p => p.id = "Bumper");
        Add<RigidbodyRewind>(ball);
        GameObject visual = Obj("BallVisual", ball.transform);
        // The proxy child targets BallVisual, which holds the head colour and the renderer.
        Add<PhysicsProxy>(Obj("BallProxy", ball.transform), p => p.target = visual);
        Add<SetHeadColor>(visual);
        Add<Renderer>(visual);
        gm.playerPrefab = ball;
    }
}
