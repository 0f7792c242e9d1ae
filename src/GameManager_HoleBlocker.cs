/*
 * Runs a hole-filling minigame for up to four physics-driven players. Every three seconds Update
 * lights one hole whose cooldown has run out, and players push their rigidbodies toward it with
 * forces. A character that enters a lit hole's "Goal" trigger scores 200, and that hole closes
 * again. holes, holesTimers and holesActive are parallel lists indexed by hole; Start fills the
 * last two, so holes must be assigned before Start. AI slots steer toward a random lit hole in
 * FixedUpdate, and the round ends through GameOver once gameTime passes timeLimit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Rewired;

public class GameManager_HoleBlocker : GameManagerBase {
	public GameObject explosionPrefab;
	/// <summary>
	/// Per-slot rigidbodies, filled by SetupPlayer; FixedUpdate skips null slots, and its loop
	/// reads exactly four entries.
	/// </summary>
	public List<Rigidbody> controllers = new List<Rigidbody>() {null, null, null, null};
	public float forceScale = 1;
	public List<float> dashTimer = new List<float>() {0, 0, 0, 0};
	public List<MovementSequencer> holes = new List<MovementSequencer>();
	/// <summary>
	/// Per-hole cooldown in seconds, counted down every frame; ChooseRandomHole can pick a hole
	/// only once its cooldown is zero or below.
	/// </summary>
	public List<float> holesTimers = new List<float>();
	/// <summary>
	/// Starts at 1, so the first hole lights one second into play; after that it restarts at 3 each
	/// time it runs out.
	/// </summary>
	public float timer = 1;
	public List<bool> holesActive = new List<bool>();
	/// <summary>
	/// Index of the hole each AI slot is heading for, or -1 when it needs a new pick.
	/// </summary>
	public List<int> aiTargets = new List<int>() {-1, -1, -1, -1};

	public override void Start () {
		base.Start();
		for (int i = 0; i < holes.Count; i++) {
			holesTimers.Add(0);
			holesActive.Add(false);
		}
	}

	public override void Update () {
		base.Update();
		if (!gameStarted) {
			return;
		}
		float dt = Chronos.Singleton<Chronos.Timekeeper>.instance.Clock("Global Time").deltaTime;
		timer -= dt;
		for (int i = 0; i < holesTimers.Count; i++) {
			holesTimers[i] -= dt;
		}
		if (timer <= 0) {
			timer = 3;
			ChooseRandomHole();
		}
		if (gameTime > timeLimit && !TransitionManager.instance.isLoadingLevel) {
			GameOver(CalculateScores());
		}
	}

	public void ChooseRandomHole() {
		List<int> availableHoles = new List<int>();
		for (int i = 0; i < holesTimers.Count; i++) {
			if (holesTimers[i] <= 0) {
				availableHoles.Add(i);
			}
		}
		if (availableHoles.Count == 0) {
			return;
		}
		availableHoles.Shuffle(new System.Random());
		int holeIndex = availableHoles[0];
		holes[holeIndex].GotoAndPlay(0);
		// The large cooldown keeps a lit hole out of the pool until a goal in ProcessTriggerEnter
		// sets it back to 1 second.
		holesTimers[holeIndex] = 1000;
		holesActive[holeIndex] = true;
		Renderer renderer = holes[holeIndex].GetComponent<Renderer>();
		// Only the glow alpha changes: 1 marks a lit hole, and the goal handler sets it back to 0
		// on both the hole and its root renderer.
		Color original = renderer.material.GetColor("_Glow");
		Color newColor = new Color(original.r, original.g, original.b, 1);
		renderer.material.SetColor("_Glow", newColor);
		Renderer rootRenderer = holes[holeIndex].transform.root.GetComponent<Renderer>();
		rootRenderer.material.SetColor("_Glow", newColor);
	}

	public override void FixedUpdate () {
		float dt = Chronos.Singleton<Chronos.Timekeeper>.instance.Clock("Global Time").fixedDeltaTime;
		for (int i = 0; i < 4; i++) {
			if (controllers[i] != null) {
				if (!PlayerManager.instance.players[i].isAI) {
					Vector3 v = new Vector3(ControllerInput.instance.GetAxis("Left Stick X", i), 0, ControllerInput.instance.GetAxis("Left Stick Y", i));
					controllers[i].AddForce(v * forceScale);
					dashTimer[i] -= dt;
					// A dash adds a one-off velocity change of 0.4 times the push, then waits 2.5
					// seconds; e.g. full stick with forceScale 10 adds 4 units/s.
					if (dashTimer[i] <= 0 && ControllerInput.instance.GetButtonDown("A", i)) {
						controllers[i].AddForce(v * forceScale * 0.4f, ForceMode.VelocityChange);
						dashTimer[i] = 2.5f;
					}
				} 
				else {
					if (aiTargets[i] == -1) {
						List<int> availableHoles = new List<int>();
						for (int j = 0; j < holesActive.Count; j++) {
							if (holesActive[j]) {
								availableHoles.Add(j);
							}
						}
						if (availableHoles.Count > 0) {
							availableHoles.Shuffle(new System.Random());
							aiTargets[i] = availableHoles[0];
						}
					}
					else {
						// Once a goal closes the target hole, the target resets to -1 and a new
						// pick happens on the next physics step; until then the AI pushes toward
						// it at 0.75 of the player force.
						if (holesActive[aiTargets[i]]) {
							Vector3 dir = holes[aiTargets[i]].transform.position - controllers[i].transform.position;
							dir = dir.normalized;
							controllers[i].AddForce(dir * forceScale * 0.75f);
						}
						else {
							aiTargets[i] = -1;
						}
					}
				}
			}
		}
		base.FixedUpdate();
	}

	public override void UpdateGameTimeText (float time) {
		// Shows the remaining time, never below zero; e.g. timeLimit 60 and time 15 show 45, with
		// the clock three quarters full.
		base.UpdateGameTimeText(Mathf.Max(0, timeLimit - time));
		gameTimerClock.fillAmount = Mathf.Clamp01(1 - (time / timeLimit));
	}

	public List<int> CalculateScores() {
		return scores;
	}

	public override void ProcessCollisionEnter (GameObject gameObject, Collision other, string id) {
	base.ProcessCollisionEnter(gameObject, other, id);
		if (id == "Bumper") {
			ProcessCollision pc = other.gameObject.GetComponent<ProcessCollision>();
			// Effects fire only when both colliding objects carry the Bumper id, at the first
			// contact point.
			if (pc != null && pc.id == "Bumper") {
				CreateExplosion(other.contacts[0].point);
				AudioManager.instance.PlayMetalImpact(other.contacts[0].point);
			}
		}
	}

	public void CreateExplosion(Vector3 pos) {
		if (explosionPrefab == null) {
			return;
		}
		GameObject e = Instantiate(explosionPrefab, pos, Quaternion.identity);
		e.GetComponent<ScreenShaker>().intensity = 1;
	}

	public override void ProcessTriggerEnter (GameObject gameObject, Collider other, string id) {
		base.ProcessTriggerEnter(gameObject, other, id);
		Debug.Log("Trigger enter: " + id);
		if (id == "Goal") {
			Character c = other.gameObject.transform.root.GetComponent<Character>();
			if (c != null) {
				int playerNum = c.character.GetComponent<ControllerLogicBase>().playerNum;
				scoresText.CreatePopup("+200", scoresText.text[playerNum].transform.position, canvas.transform, PlayerManager.instance.players[playerNum].playerColor, true, 1);
				// Each goal adds 200, capped at 1000, so the fifth goal reaches the cap and later
				// goals add nothing.
				scores[playerNum] += 200;
				if (scores[playerNum] > 1000) {
					scores[playerNum] = 1000;
				}
				c.character.GetComponent<Rigidbody>().AddForce(25 * Vector3.up, ForceMode.VelocityChange);
				gameObject.transform.root.GetComponentInChildren<MovementSequencer>().GotoAndPlay(0.501f);
				MovementSequencer m = gameObject.transform.root.GetComponentInChildren<MovementSequencer>();
				Renderer renderer = m.GetComponent<Renderer>();
				Color original = renderer.material.GetColor("_Glow");
				Color newColor = new Color(original.r, original.g, original.b, 0);
				renderer.material.SetColor("_Glow", newColor);
				Renderer rootRenderer = m.transform.root.GetComponent<Renderer>();
				rootRenderer.material.SetColor("_Glow", newColor);
				// The hole is found by matching the sequencer against holes. Its cooldown becomes
				// 1 second so it can be relit soon, and any AI slot targeting it drops it on the
				// next physics step.
				for (int i = 0; i < holes.Count; i++) {
					if (m == holes[i]) {
						holesTimers[i] = 1;
						holesActive[i] = false;
					}
				}
			}
		}
	}

	public override void SetupPlayer (int i) {
		base.SetupPlayer(i);
		Rigidbody controller = PlayerManager.instance.players[i].player.GetComponent<Character>().character.GetComponent<Rigidbody>();
		controllers[i] = controller;
		// Gives every colour component under the character this slot number.
		SetColorFromCharacter[] cs = controller.GetComponentsInChildren<SetColorFromCharacter>();
		for (int j = 0; j < cs.Length; j++) {
			cs[j].playerNum = i;
		}
	}
}
