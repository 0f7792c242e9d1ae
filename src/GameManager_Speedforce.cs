/*
 * Runs a four-player steering minigame where each character moves in one of four directions
 * through its ControllerAI. Humans pick a direction with the left stick, and AI slots switch to a
 * random direction after a random delay. Directions are ints 0 to 3, which GetDir turns into
 * right, forward, left and back. A trigger tagged Ragdoll_N kills any character whose player
 * number is not N, and SetupPlayer gives each trail collider its owner and colour. The round ends
 * once gameTime passes timeLimit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Rewired;

public class GameManager_Speedforce : GameManagerBase {
	public List<PhysicalCharacterController> controllers = new List<PhysicalCharacterController>() {null, null, null, null};
	/// <summary>
	/// Current direction per slot, 0 to 3, as read by GetDir.
	/// </summary>
	public List<int> directions = new List<int>() {0, 0, 0, 0};
	public List<float> moveTimers = new List<float>() {0, 0, 0, 0};

	public override void Start () {
		base.Start();
		for (int i = 0; i < 4; i++) {
			// The integer overload excludes its upper bound, so starting directions are 0, 1 or 2,
			// while AI re-rolls use 0 to 3.
			directions[i] = UnityEngine.Random.Range(0, 3);
		}
	}

	public Vector3 GetDir(int dir) {
		switch (dir) {
			case 0:
				return Vector3.right;
			case 1:
				return Vector3.forward;
			case 2:
				return Vector3.left;
			case 3:
				return Vector3.back;
			default:
				// Any other value gives a zero vector.
				return Vector3.zero;
		}
	}

	public override void Update () {
		base.Update();
		if (!gameStarted) {
			return;
		}
		float dt = Chronos.Singleton<Chronos.Timekeeper>.instance.Clock("Global Time").deltaTime;
		for (int i = 0; i < moveTimers.Count; i++) {
			moveTimers[i] -= dt;
		}
		for (int i = 0; i < 4; i++) {
			if (controllers[i] == null) {
				// A slot without a controller is looked up again every frame from the player's
				// character.
				controllers[i] = PlayerManager.instance.players[i].player.GetComponent<Character>().character.GetComponent<PhysicalCharacterController>();
			}
			if (controllers[i] != null) {
				if (!PlayerManager.instance.players[i].isAI) {
					float xScale = ControllerInput.instance.GetAxis("Left Stick X", i);
					float yScale = ControllerInput.instance.GetAxis("Left Stick Y", i);
					Debug.Log(xScale + " : " + yScale);
					int newDir = -1;
					// The larger stick axis wins and must pass a 0.25 dead zone; e.g. x 0.6 and y
					// -0.3 give 0 (right). Equal magnitudes leave -1, so the direction stays.
					if (Mathf.Abs(xScale) > Mathf.Abs(yScale)) {
						if (xScale > 0.25f) {
							newDir = 0;
						}
						else if (xScale < -0.25f) {
							newDir = 2;
						}
					}
					else if (Mathf.Abs(xScale) < Mathf.Abs(yScale)) {
						if (yScale > 0.25f) {
							newDir = 1;
						}
						else if (yScale < -0.25f) {
							newDir = 3;
						}
					}
					Debug.Log(newDir);
					// ControllerAI is rewritten only when the direction changes, so holding the
					// stick keeps the last command.
					if (newDir != directions[i] && newDir != -1) {
						directions[i] = newDir;
						ControllerAI ai = controllers[i].GetComponent<ControllerAI>();
						ai.useMove = true;
						ai.moveDir = GetDir(directions[i]);
					}
				}
				else {
					// AI slots hold a random direction for 0.1 to 1.5 seconds, then pick a new one
					// from 0 to 3; moveDir is written every frame.
					if (moveTimers[i] <= 0) {
						directions[i] = UnityEngine.Random.Range(0, 4);
						moveTimers[i] = UnityEngine.Random.Range(0.1f, 1.5f);
					}

					ControllerAI ai = controllers[i].GetComponent<ControllerAI>();
					ai.useMove = true;
					ai.moveDir = GetDir(directions[i]);
				}
			}
		}
		if (gameTime > timeLimit && !TransitionManager.instance.isLoadingLevel) {
			GameOver(CalculateScores());
		}
	}

	/// <summary>
	/// Returns -1 when nobody is alive. Slots without a controller are skipped.
	/// </summary>
	public int GetRandomAlivePlayer() {
		List<int> alivePlayers = new List<int>();
		for (int i = 0; i < 4; i++) {
			if (controllers[i] != null && !controllers[i].dead && !controllers[i].ragdolling) {
				alivePlayers.Add(i);
			}
		}
		if (alivePlayers.Count == 0) {
			return -1;
		}
		// Picks uniformly among eligible slots; the integer Range excludes its upper bound, so the
		// index stays in range.
		return alivePlayers[UnityEngine.Random.Range(0, alivePlayers.Count)];
	}

	public override void UpdateGameTimeText (float time) {
		base.UpdateGameTimeText(Mathf.Max(0, timeLimit - time));
		gameTimerClock.fillAmount = Mathf.Clamp01(1 - (time / timeLimit));
	}

	public List<int> CalculateScores() {
		return scores;
	}

	public override void ProcessCollisionEnter (GameObject gameObject, Collision other, string id) {
		base.ProcessCollisionEnter(gameObject, other, id);
	}

	public override void ProcessTriggerEnter (GameObject gameObject, Collider other, string id) {
		base.ProcessTriggerEnter(gameObject, other, id);
		// Ragdoll_N spares player N and kills everyone else with their velocity kept; the four
		// branches differ only in N.
		if (id == "Ragdoll_0") {
			Character c = other.gameObject.transform.root.GetComponent<Character>();
			if (c != null) {
				int playerNum = c.character.GetComponent<ControllerLogicBase>().playerNum;
				if (playerNum != 0) {
					c.character.GetComponent<PhysicalCharacterController>().Die(DeathType.MAINTAIN_VELOCITY, 0, 0, 0);
				}
			}
		}
		else if (id == "Ragdoll_1") {
			Character c = other.gameObject.transform.root.GetComponent<Character>();
			if (c != null) {
				int playerNum = c.character.GetComponent<ControllerLogicBase>().playerNum;
				if (playerNum != 1) {
					c.character.GetComponent<PhysicalCharacterController>().Die(DeathType.MAINTAIN_VELOCITY, 0, 0, 0);
				}
			}
		}
		else if (id == "Ragdoll_2") {
			Character c = other.gameObject.transform.root.GetComponent<Character>();
			if (c != null) {
				int playerNum = c.character.GetComponent<ControllerLogicBase>().playerNum;
				if (playerNum != 2) {
					c.character.GetComponent<PhysicalCharacterController>().Die(DeathType.MAINTAIN_VELOCITY, 0, 0, 0);
				}
			}
		}
		else if (id == "Ragdoll_3") {
			Character c = other.gameObject.transform.root.GetComponent<Character>();
			if (c != null) {
				int playerNum = c.character.GetComponent<ControllerLogicBase>().playerNum;
				if (playerNum != 3) {
					c.character.GetComponent<PhysicalCharacterController>().Die(DeathType.MAINTAIN_VELOCITY, 0, 0, 0);
				}
			}
		}
	}

	public override void SetupPlayer (int i) {
		base.SetupPlayer(i);
		PhysicalCharacterController controller = PlayerManager.instance.players[i].player.GetComponent<Character>().character.GetComponent<PhysicalCharacterController>();
		controllers[i] = controller;
		TrailRendererCollider tc = controller.GetComponentInChildren<TrailRendererCollider>();
		// Marks this slot as the trail's owner and tints the trail with the player's colour.
		tc.playerOwner = i;
		TrailRenderer t = tc.GetComponent<TrailRenderer>();
		t.material.color = PlayerManager.instance.players[i].playerColor;
	}
}
