/*
 * Runs a networked skee-ball minigame on the Bullet physics world. The server spawns enabled
 * players, clients send stick input as events, and this manager steps the physics world itself on
 * each fixed update. A player body that reaches a Goal10 or Goal20 trigger scores 50 or 100, goes
 * back to its spawn with zero velocity and loses its AI target. Bodies that fall below -135
 * respawn the same way, and before play starts all body velocities are held at zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Rewired;
using Bolt;
using BulletUnity;

public class GameManager_Skeeball : GameManagerBase {
	public GameObject explosionPrefab;

	public List<BRigidBody> controllers = new List<BRigidBody> {null, null, null, null};
	public float forceScale = 1;
	public float aiForceScale = 1;
	public List<float> dashTimer = new List<float>() {0, 0, 0, 0};

	public List<int> aiTargets = new List<int>() {-1, -1, -1, -1};

	public List<bool> controlable = new List<bool>() {true, true, true, true};

	public List<Transform> goals = new List<Transform>();

	public Vector3 constForce;

	public override void Start () {
		base.Start();
		// Gravity pulls down at 50 and along +z at 5, so free bodies also drift toward positive z.
		Physics.gravity = new Vector3(0, -50, 5);
		// Only the server creates players, one per enabled slot at the matching spawn.
		if (BoltNetwork.isServer == true) {
			for (int i = 0; i < 4; i++) {
				if (PlayerManager.instance.players[i].isEnabled) {
					CreatePlayer(i, spawns[i]);
				}
			}
		}
	}

	public override void Update () {
		base.Update();
		if (!gameStarted) {
			for (int i = 0; i < 4; i++) {
				if (controllers[i] != null) {
					controllers[i].velocity = Vector3.zero;
				}
			}
			return;
		}
		UpdateScores();
		if (gameTime > timeLimit && !TransitionManager.instance.isLoadingLevel) {
			GameOver(CalculateScores());
		}
	}

	public override void FixedUpdate () {
		if (BoltNetwork.isClient == true) {
			for (int i = 0; i < PlayerManager.instance.players.Count; i++) {
				if (PlayerManager.instance.players[i].isLocal) {
					// Input goes as an event to all clients only while the stick is off centre; a
					// centred stick sends nothing.
					NInputState input = NInputState.Create(Bolt.GlobalTargets.AllClients);
					input.movement = new Vector2(ControllerInput.instance.GetAxis("Left Stick X", PlayerManager.instance.players[i].localPlayer), ControllerInput.instance.GetAxis("Left Stick Y", PlayerManager.instance.players[i].localPlayer));
					input.onlineIndex = i;
					if (input.movement.x == 0 && input.movement.y == 0) {
						continue;
					}

					input.Send();
				}
			}
		}
		for (int i = 0; i < controllers.Count; i++) {
			if (controllers[i] != null) {
				// Respawn teleports the body, clears its velocity and then syncs the PhysicsProxy,
				// in that order, so the proxy follows the new position.
				if (controllers[i].transform.position.y < -135) {
					controllers[i].GetComponent<BRigidBody>().SetPosition(spawns[i].transform.position);
					controllers[i].GetComponent<BRigidBody>().velocity = Vector3.zero;
					controllers[i].GetComponentInChildren<PhysicsProxy>().SetPosition();
				}
			}
		}
		if (!gameStarted) {
			return;
		}
		if (gameTime > timeLimit) {
			return;
		}
		// A dirty world is resimulated; otherwise it advances one step of 1/60 s. Neither happens
		// before play starts or after time is up.
		if (BulletPhysicsWorld.instance.dirty) {
			BulletPhysicsWorld.instance.Resimulate();
		}
		else {
			BulletPhysicsWorld.instance.SimulateForward(1, 1.0f / 60.0f);
		}
		base.FixedUpdate();
	}

	public override void UpdateGameTimeText (float time) {
		base.UpdateGameTimeText(Mathf.Max(0, timeLimit - time));
		gameTimerClock.fillAmount = Mathf.Clamp01(1 - (time / timeLimit));
	}

	public List<int> CalculateScores() {
		return scores;
	}

	public override void RunFixedUpdateAI (GameObject ai) {
		base.RunFixedUpdateAI(ai);
		if (!gameStarted) {
			return;
		}
		// AI bodies at z below -11 get no new input.
		if (ai.transform.position.z < -11) {
			return;
		}
		int playerNum = ai.GetComponent<NetworkedGooberBubbleController>().onlineIndex;
		ControllerPlayer player = ai.GetComponent<ControllerPlayer>();
		if (AI.instance.targets[playerNum] == null) {
			AI.instance.targets[playerNum] = goals[UnityEngine.Random.Range(0, goals.Count)];
		}
		// Each physics step drops the target with probability equal to the AI curve, so a higher
		// curve makes the AI retarget more often.
		if (UnityEngine.Random.value < GetAICurve(playerNum)) {
			AI.instance.targets[playerNum] = null;
		}
		if (AI.instance.targets[playerNum] != null) {
			Vector3 npcMovement = AI.instance.MoveTowardsTarget(controllers[playerNum].transform, AI.instance.targets[playerNum]);
			player._movement = npcMovement;
		}
	}

	public void ResetAI (int playerNum) {
		AI.instance.targets[playerNum] = null;
	}

	public override void BProcessCollisionEnter (BProcessCollision caller, BProcessCollision other, string id) {
		base.BProcessCollisionEnter(caller, other, id);
		if (id == "Bumper") {
			BProcessCollision pc = other.gameObject.GetComponent<BProcessCollision>();
			if (pc != null && pc.id == "Bumper") {
				// The explosion and sound sit at the midpoint between the two bumper objects.
				Vector3 pos = (caller.gameObject.transform.position + other.gameObject.transform.position) / 2;
				CreateExplosion(pos);
				AudioManager.instance.PlayGooberGlobeImpact(pos);
			}
		}
		if (id == "Goal10") {
			// The scorer comes from the other body's onlineIndex, which also indexes controllers
			// and spawns.
			int playerNum = other.GetComponent<NetworkedGooberBubbleController>().onlineIndex;
			controllers[playerNum].GetComponent<BRigidBody>().SetPosition(spawns[playerNum].transform.position);
			controllers[playerNum].GetComponent<BRigidBody>().velocity = Vector3.zero;
			controllers[playerNum].GetComponentInChildren<PhysicsProxy>().SetPosition();
			ResetAI(playerNum);
			AddScore(playerNum, 50);
			scoresText.CreatePopupEvent(50, playerNum);
		}
		if (id == "Goal20") {
			int playerNum = other.GetComponent<NetworkedGooberBubbleController>().onlineIndex;
			controllers[playerNum].GetComponent<BRigidBody>().SetPosition(spawns[playerNum].transform.position);
			controllers[playerNum].GetComponent<BRigidBody>().velocity = Vector3.zero;
			controllers[playerNum].GetComponentInChildren<PhysicsProxy>().SetPosition();
			ResetAI(playerNum);
			AddScore(playerNum, 100);
			scoresText.CreatePopupEvent(100, playerNum);
		}
	}

	public void CreateExplosion(Vector3 pos) {
		if (explosionPrefab == null) {
			return;
		}
		GameObject e = Instantiate(explosionPrefab, pos, Quaternion.identity);
		e.GetComponent<ScreenShaker>().intensity = 1;
	}

	public override void SetupPlayer (int i) {
		base.SetupPlayer(i);

		BRigidBody controller = PlayerManager.instance.players[i].player.GetComponent<BRigidBody>();
		controllers[i] = controller;
		SetHeadColor[] cs = controller.GetComponentsInChildren<SetHeadColor>();
		for (int j = 0; j < cs.Length; j++) {
			// Gives each head-colour component this slot number.
			cs[j].player = i;
		}
	}
}
