/*
 * Spawns zombies near the player, out of the camera's view, and removes them when they wander far.
 * Start turns child transforms into grounded spawn points and OnEnable sets the first delay. After
 * that, FixedUpdate runs Spawn and Clean every interval once the player and main camera are found.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class WorldMonsterGenerator : MonoBehaviour {
	Vector3[] spawnPoints;
	GameObject playerObjevt;
	Transform cmMain;
	float timeStamp = 0;	
	float distSpawn = 20, distClean = 30;
	[SerializeField] float maxCount = 4, delay = 60;
	List<Transform> aciveMonsters = new List<Transform>();
	float interval = 4;

	void Start() {
		// Index 0 of GetComponentsInChildren is this object's own transform, hence the -1 and i +
		// 1.
		spawnPoints = new Vector3[GetComponentsInChildren<Transform>().Length - 1];
		Transform[] trArray = GetComponentsInChildren<Transform>();
		for(int i = 0; i < spawnPoints.Length; i++) {
			Vector3 pos = trArray[i + 1].position;
			RaycastHit hit;
			// Snaps each point to ground within 10 units below; otherwise the raw position is
			// kept.
			if(Physics.Raycast(pos, Vector3.down, out hit, 10)) {
				spawnPoints[i] = hit.point;
			}
			else
				spawnPoints[i] = pos;
			Destroy(trArray[i + 1].gameObject);
		}
	}

	void OnEnable() {
		// The first spawn waits delay seconds after enabling, 60 by default.
		timeStamp = Time.fixedTime + delay;
	}

	void FixedUpdate() {
		if(Time.fixedTime < timeStamp)
			return;
		timeStamp = Time.fixedTime + interval;
		// The player and camera are looked up lazily, so the tick that finds them spawns nothing.
		if(playerObjevt && cmMain) {
			Spawn();
			Clean();
		}

		if(playerObjevt == null) {
			playerObjevt = GameObject.FindGameObjectWithTag("Player");
		}

		if(cmMain == null && Camera.main) {
			cmMain = Camera.main.transform;
		}

	}

	void Spawn() {
		if(aciveMonsters.Count >= maxCount)
			return;
		foreach(Vector3 point in spawnPoints) {
			if(aciveMonsters.Count >= maxCount)
				return;
			// Only points between distSpawn / 3 and distSpawn from the player qualify; with the
			// defaults that is about 6.7 to 20 units.
			if(Vector3.Distance(point, playerObjevt.transform.position) < distSpawn && Vector3.Distance(point, playerObjevt.transform.position) > distSpawn / 3) {
				Vector3 invPos = cmMain.InverseTransformPoint(point);
				if(Mathf.Abs((point - cmMain.position).y) < 5) {
					// A point behind the camera spawns at once. A point in front spawns only if
					// three slightly spread rays, cast from two units ahead of the camera toward
					// 1.5 units above the point, all hit something.
					if(invPos.z < 0) {
						Transform newMonster = Instantiate(GameContentAsset.Instance.monsterZombie.transform, point, Quaternion.AngleAxis(UnityEngine.Random.value * 360, Vector3.up));
						aciveMonsters.Add(newMonster);
					}
					else {
						if(Physics.Raycast(cmMain.position + cmMain.forward * 2, (point + Vector3.up * 1.5f - cmMain.position).normalized, Vector3.Distance(cmMain.position, point))) {
							if(Physics.Raycast(cmMain.position + cmMain.forward * 2, (point + Vector3.up * 1.5f - cmMain.position).normalized + cmMain.right * 0.01f, Vector3.Distance(cmMain.position, point))) {
								if(Physics.Raycast(cmMain.position + cmMain.forward * 2, (point + Vector3.up * 1.5f - cmMain.position).normalized - cmMain.right * 0.01f, Vector3.Distance(cmMain.position, point))) {
									Transform newMonster = Instantiate(GameContentAsset.Instance.monsterZombie.transform, point, Quaternion.AngleAxis(UnityEngine.Random.value * 360, Vector3.up));
									aciveMonsters.Add(newMonster);
								}
							}
						}
					}
				}
			}
		}
	}

	void Clean() {
		// Handles one entry per call and then returns, since removing during foreach invalidates
		// the enumerator. A destroyed monster compares null on a later call and is removed then.
		foreach(Transform p in aciveMonsters) {
			if(p == null) {
				aciveMonsters.Remove(p);
				return;
			}
			else if(Vector3.Distance(p.position, playerObjevt.transform.position) > distClean) {
				Destroy(p.gameObject);
				return;
			}
		}
	}
}
