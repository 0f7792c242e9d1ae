using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of every scene's game manager. It joins player objects to their slots, starts the round
/// once condition holds, runs the round's clock and the AI hooks, keeps the round's points and
/// ends the round with GameOver.
/// </summary>
public class GameManagerBase : MonoBehaviour
{
    public static GameManagerBase instance;

    public GameObject canvas;
    public GameObject playerPrefab;
    /// <summary>
    /// Player objects by slot; the scene may hold them already, else they are filled on join.
    /// </summary>
    public List<GameObject> characters = new List<GameObject>() { null, null, null, null };
    public List<Transform> spawns = new List<Transform>();
    /// <summary>
    /// The scene's start condition; the round starts once it holds (at once when unset).
    /// </summary>
    public Func<bool> condition;
    public bool gameStarted;
    public float gameTime;
    public float timeLimit = 60;
    public TextMeshProUGUI gameTimeText;
    public Image gameTimerClock;
    public float inputDelay;
    public int numAttached;
    public List<int> scores = new List<int>() { 0, 0, 0, 0 };
    public ScoresText scoresText;

    public virtual void Awake()
    {
        instance = this;
    }

    public virtual void Start()
    {
        for (int i = 0; i < characters.Count; i++)
        {
            if (characters[i] == null)
            {
                continue;
            }
            if (PlayerManager.instance.players[i].isEnabled)
            {
                AddPlayer(i, characters[i]);
            }
            else
            {
                characters[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Joins a player object to slot i: the slot and the controller learn of each other, and the
    /// scene sets the player up.
    /// </summary>
    public void AddPlayer(int i, GameObject player)
    {
        PlayerManager.instance.players[i].player = player;
        characters[i] = player;
        numAttached++;
        Character character = player.GetComponent<Character>();
        GameObject body = character != null ? character.character : player;
        ControllerLogicBase controller = body.GetComponent<ControllerLogicBase>();
        if (controller != null)
        {
            controller.Setup(i);
        }
        SetupPlayer(i);
    }

    /// <summary>
    /// Spawns the scene's player prefab for slot i, named after the slot.
    /// </summary>
    public void CreatePlayer(int i, Transform spawn)
    {
        GameObject player = Instantiate(playerPrefab, spawn.position, spawn.rotation);
        player.name = playerPrefab.name + i;
        AddPlayer(i, player);
    }

    public virtual void SetupPlayer(int i)
    {
    }

    public virtual void Update()
    {
        if (!gameStarted)
        {
            gameStarted = condition == null || condition();
            return;
        }
        gameTime += Chronos.Timekeeper.instance.Clock("Global Time").deltaTime;
        UpdateGameTimeText(gameTime);
        if (scoresText != null)
        {
            UpdateScores();
        }
        ForEachAI(RunAI);
    }

    public virtual void FixedUpdate()
    {
        ForEachAI(RunFixedUpdateAI);
    }

    /// <summary>
    /// Calls the hook with the player object of every AI slot that has one.
    /// </summary>
    private void ForEachAI(Action<GameObject> hook)
    {
        for (int i = 0; i < 4; i++)
        {
            if (PlayerManager.instance.players[i].isAI && PlayerManager.instance.players[i].player != null)
            {
                hook(PlayerManager.instance.players[i].player);
            }
        }
    }

    public virtual void RunAI(GameObject ai)
    {
    }

    public virtual void RunFixedUpdateAI(GameObject ai)
    {
    }

    public virtual void UpdateGameTimeText(float time)
    {
        if (gameTimeText != null)
        {
            gameTimeText.text = Mathf.RoundToInt(time).ToString();
        }
    }

    public void AddScore(int playerNum, int amount)
    {
        scores[playerNum] += amount;
    }

    public void UpdateScores()
    {
        for (int i = 0; i < scoresText.text.Count; i++)
        {
            scoresText.text[i].text = scores[i].ToString();
        }
    }

    /// <summary>
    /// The AI's handicap from the bots setting: 1 for the easiest bots, 0 for the hardest.
    /// </summary>
    public float GetAICurve(int playerNum)
    {
        return 1f - PlayerManager.instance.aiDifficulty / 3f;
    }

    /// <summary>
    /// Stores each slot's round points, beside its networked total so far, and loads the score
    /// scene, once.
    /// </summary>
    public void GameOver(List<int> scores)
    {
        if (TransitionManager.instance.isLoadingLevel)
        {
            return;
        }
        for (int i = 0; i < 4; i++)
        {
            PlayerManager.instance.players[i].gameScore = scores[i];
            PlayerManager.instance.players[i].score = PlayerManager.instance.networkData.state.scores[i];
        }
        GamesManager.instance.LoadScoreScene();
    }

    public virtual void ProcessCollisionEnter(GameObject gameObject, Collision other, string id)
    {
    }

    public virtual void ProcessTriggerEnter(GameObject gameObject, Collider other, string id)
    {
    }

    public virtual void BProcessCollisionEnter(BProcessCollision caller, BProcessCollision other, string id)
    {
    }
}
