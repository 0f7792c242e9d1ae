/*
 * Runs a shrub-cutting minigame. A punch arms a half-second timer per slot; when it expires,
 * Update cuts the nearest uncut shrub inside that player's action volume and ragdolls the players
 * found there. Shrubs with a gem pay out through CutShrubCallback, which adds 50 points, shows a
 * popup and spawns a rupee above the shrub. Update resolves only local players, while RunAI drives
 * AI slots by choosing random shrubs as move targets and arming the same trigger. Scores refresh
 * every frame, and the round ends once gameTime passes timeLimit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Rewired;

public class GameManager_RupeeRuckus : GameManagerBase {
	public List<NetworkedGooberController> controllers = new List<NetworkedGooberController>() {null, null, null, null};
	public GameObject weaponPrefab;
	private Chronos.Clock clock;
	public List<float> timers = new List<float>() {0, 0, 0, 0};
	public List<bool> triggers = new List<bool>() {false, false, false, false};
	public List<Shrub> shrubs = new List<Shrub>();
	/// <summary>
	/// Keeps shrubs in their inspector order, so Shrub.index, set in Start, stays a valid lookup
	/// after shrubs is shuffled.
	/// </summary>
	public List<Shrub> shrubList = new List<Shrub>();
	public List<int> targets = new List<int>() {-1, -1, -1, -1};
	public float shrubCutDistance = 1;
	public GameObject rupeePrefab;

	public override void Start () {
		base.Start();
		for (int i = 0; i < shrubs.Count; i++) {
			shrubList.Add(shrubs[i]);
			shrubList[i].index = i;
		}
		shrubs.Shuffle(new System.Random());
		// After the shuffle, the first 45 shrubs, a random subset, get value 50, so the scene
		// needs at least 45 shrubs.
		for (int i = 0; i < 45; i++) {
			shrubs[i].value = 50;
		}
		clock = Chronos.Singleton<Chronos.Timekeeper>.instance.Clock("Global Time");
	}

	public override void Update () {
		base.Update();
		if (!gameStarted) {
			return;
		}
		float dt = clock.deltaTime;
		for (int i = 0; i < timers.Count; i++) {
			timers[i] -= dt;
		}
		for (int i = 0; i < 4; i++) {
			if (controllers[i] != null) {
				if (!PlayerManager.instance.players[i].isLocal) {
					continue;
				}
				// triggers stops a held punch from restarting the timer; a new punch only counts
				// once the previous swing has resolved.
				if (controllers[i].controller.GetPunch() && !triggers[i]) {
					triggers[i] = true;
					timers[i] = 0.5f;
				}
				if (timers[i] <= 0 && triggers[i]) {
					triggers[i] = false;
					List<Shrub> localShrubs = new List<Shrub>();
					for (int j = 0; j < controllers[i].actionVolume.overlappingObjects.Count; j++) {
						if (controllers[i].ragdolling) {
							continue;
						}
						Shrub s = controllers[i].actionVolume.overlappingObjects[j].GetComponent<Shrub>();
						if (s != null && !s.cut) {
							localShrubs.Add(s);
						}
						NetworkedGooberController cont = controllers[i].actionVolume.overlappingObjects[j].gameObject.transform.root.GetComponent<NetworkedGooberController>();
						if (cont != null) {
							if (!controllers[i].ragdolling) {
								if (!cont.ragdolling) {
									AudioManager.instance.PlaySillyImpactSound(cont.transform);
								}
								// Any object in the volume whose root has a controller is knocked
								// into ragdoll with the weapon's velocity; the impact sound plays
								// only if it was not already ragdolling.
								cont.EnterRagdoll(controllers[i].weapon.GetComponent<Weapon>().velocity, true);
							}
						}
					}
					// A linear nearest search: index 0 is the first guess and any closer shrub
					// replaces it, so one swing cuts at most one shrub; e.g. distances 3, 1.5 and
					// 2 pick index 1.
					int shrubIndex = -1;
					if (localShrubs.Count != 0) {
						shrubIndex = 0;
						for (int j = 0; j < localShrubs.Count; j++) {
							if (j == shrubIndex) {
								continue;
							}
							if (Vector3.Distance(controllers[i].transform.position, localShrubs[j].transform.position) < Vector3.Distance(controllers[i].transform.position, localShrubs[shrubIndex].transform.position)) {
								shrubIndex = j;
							}
						}
					}
					if (shrubIndex != -1) {
						localShrubs[shrubIndex].SetCut(i);
					}
				}
			}
		}
		UpdateScores();
		if (gameTime > timeLimit) {
			GameOver(CalculateScores());
		}
	}

	public override void RunAI (GameObject ai) {
		base.RunAI(ai);
		if (gameTime > timeLimit) {
			return;
		}
		ControllerPlayer player = ai.GetComponent<ControllerPlayer>();
		int playerNum = ai.GetComponent<NetworkedGooberController>().onlineIndex;
		player._punch = true;
		if (AI.instance.targets[playerNum] == null) {
			AI.instance.targets[playerNum] = shrubs[UnityEngine.Random.Range(0, shrubs.Count)].transform;
		}
		if (UnityEngine.Random.value < GetAICurve(playerNum)) {

		}
		if (AI.instance.targets[playerNum] != null) {
			// Movement speed scales from 1 down to 0.5 as the AI curve rises from 0 to 1; e.g.
			// curve 0.6 gives s = (1 + 0.4) / 2 = 0.7.
			float s = (1.0f - GetAICurve(playerNum));
			s = (1.0f + s) / 2.0f;
			player._movement = AI.instance.MoveTowardsTarget(ai.transform, AI.instance.targets[playerNum]) * s;
			// Within 2 units the target is cleared, so the next call picks a new random shrub.
			if (Vector3.Distance(controllers[playerNum].transform.position, AI.instance.targets[playerNum].position) < 2.0f) {
				AI.instance.targets[playerNum] = null;
			}
		}
		// Arms the same half-second swing as a human punch, using the timers and triggers that
		// Update reads.
		if (!triggers[playerNum]) {
			triggers[playerNum] = true;
			timers[playerNum] = 0.5f;
		}
	}

	/// <summary>
	/// index is the shrub's position in shrubList. Points and the rupee come only when hasGem is
	/// true, but the shrub is cut either way.
	/// </summary>
	public void CutShrubCallback(int cutter, bool hasGem, int index) {
		if (hasGem) {
			AddScore(cutter, 50);
			scoresText.CreatePopupEvent(50, cutter);
			GameObject rupee = GameObject.Instantiate(rupeePrefab);
			rupee.transform.position = shrubList[index].transform.position + new Vector3(0, 1, 0);
		}
		shrubList[index].DoSetCut();
	}

	public int GetRandomAlivePlayer() {
		List<int> alivePlayers = new List<int>();
		for (int i = 0; i < 4; i++) {
			if (controllers[i] != null && !controllers[i].dead && !controllers[i].ragdolling) {
				alivePlayers.Add(i);
			}
		}
		// Returns -1 when no slot has a controller that is neither dead nor ragdolling.
		if (alivePlayers.Count == 0) {
			return -1;
		}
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
	}

	public override void SetupPlayer (int i) {
		base.SetupPlayer(i);
		NetworkedGooberController controller = PlayerManager.instance.players[i].player.GetComponent<NetworkedGooberController>();
		controller.ragdollingGetUpDelay = 1.5f;
		controllers[i] = controller;
		controller.AttachWeapon(weaponPrefab, new Vector3(0.2f, 0.05f, -0.9f));
		// Each setup subscribes OnPunch, so every swing plays the sword sound.
		controller.onPunch += OnPunch;
		controller.enableRagdollWhenPastThreshold = true;
		controller.ragdoll.mode = RootMotion.Dynamics.PuppetMaster.Mode.Kinematic;
		controller.footstepsVolume = 0;
	}

	public void OnPunch() {
		AudioManager.instance.PlaySwingSword(transform);
	}
}
