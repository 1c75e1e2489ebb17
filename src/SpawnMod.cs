/*
 * Spawns obstacles and bosses on a timer during normal play. Start fills a fixed-size pool of
 * inactive obstacles. Each spawn takes the first inactive slot, destroys its object, appends a new
 * prefab chosen by score, and places it at the player's height with a random horizontal offset. A
 * boss takes priority whenever the score passes a threshold that rises by spawnBossEvery after
 * each boss.
 */
using UnityEngine;
using System.Collections.Generic;
public class SpawnMod : MonoBehaviour {

	public float rateSpawn = 1.1F;
	
	[SerializeField]
	public GameObject[] ObstaclePrefabList;
	[SerializeField]
	public GameObject[] BossPrefabList;
	public Vector3[] SpawnPositionList;
	public int maxSpawnObstacle;
	public int startSpawnBossFrom = 10;
	[SerializeField]
	public List<GameObject> Obstacle;

	GameController gameController;
	PlayerBehaviour playerBehaviour;
	int prefabIndex;
	float currentRateSpawn;
	public int countSpawned;
	int countN;
	int spawnBossEvery = 30;
	int countBossN;
	void Start (){
		gameController = (FindObjectOfType(typeof(GameController))as GameController);
		playerBehaviour = (FindObjectOfType(typeof(PlayerBehaviour))as PlayerBehaviour);

		for (int i = 0; i < maxSpawnObstacle; i++)
		{
			// Prefabs are used round-robin: with 3 prefabs and maxSpawnObstacle of 5, the pool
			// gets prefabs 0, 1, 2, 0, 1.
			GameObject aObstacle = Instantiate(ObstaclePrefabList[prefabIndex]) as GameObject;
			prefabIndex++;
			if(prefabIndex > (ObstaclePrefabList.Length-1))
			{
				prefabIndex = 0;
			}

			Obstacle.Add(aObstacle);
			aObstacle.SetActive(false);
		}
		currentRateSpawn = rateSpawn;
	}
	void Update () 
	{
		// In the tutorial the counters are cleared, so the next game's first boss threshold is
		// startSpawnBossFrom again.
		if(gameController.GetCurrentState() == GameStates.TUTORIAL)
		{
			countSpawned = 0;
			countN = 0;
			countBossN = 0;
		}
		if(gameController.GetCurrentState() != GameStates.INGAME)
			return;

		if(playerBehaviour.isDead)
			return;

		currentRateSpawn += Time.deltaTime;
		if(currentRateSpawn > rateSpawn)
		{
			currentRateSpawn = 0;
			Spawn();
		}

	}
	void Spawn()
	{
		GameObject aObject = null;
		for (int i = 0; i < maxSpawnObstacle; i++) 
		{
			// Only inactive slots are reused. When every slot is active, nothing spawns on this
			// tick.
			if(!Obstacle[i].activeSelf)
			{
				// With startSpawnBossFrom at 10 and spawnBossEvery at 30, bosses come above scores
				// 10, 40, 70 and so on. After the first boss countN is 1, so a score of 15 falls
				// through to the obstacle tiers.
				if(gameController.Score > (startSpawnBossFrom + (spawnBossEvery * countN)))
				{
					aObject = Instantiate(BossPrefabList[countBossN]) as GameObject;
					countBossN++;
					if(countBossN > (BossPrefabList.Length-1))
					{
						countBossN = 0;
					}

					// Removing the slot and appending the new object keeps the list length at
					// maxSpawnObstacle. The break stops iterating over the shifted list.
					Destroy(Obstacle[i]);
					Obstacle.RemoveAt(i);
					Obstacle.Add(aObject);

					countN++;
					break;
				}
				else if (gameController.Score <= 20)
				{
					// The score tiers use prefab indexes 2, 1 and 0 directly, so the list needs at
					// least three prefabs.
					aObject = Instantiate(ObstaclePrefabList[2]) as GameObject;
					rateSpawn = 1.5F;
					Destroy(Obstacle[i]);
					Obstacle.RemoveAt(i);
					Obstacle.Add(aObject);
					break;
				}else if (gameController.Score > 20 && gameController.Score <= 50)
				{
					switch (UnityEngine.Random.Range(0, 2)) 
					{
					case 0:
						aObject = Instantiate(ObstaclePrefabList[2]) as GameObject;
						break;
					case 1:
						aObject = Instantiate(ObstaclePrefabList[1]) as GameObject;
						break;
					}
					rateSpawn = 1F;
					Destroy(Obstacle[i]);
					Obstacle.RemoveAt(i);
					Obstacle.Add(aObject);
					break;
				}else if (gameController.Score > 50 && gameController.Score <= 100)
				{
					switch (UnityEngine.Random.Range(0, 2)) 
					{
					case 0:
						aObject = Instantiate(ObstaclePrefabList[2]) as GameObject;
						break;
					case 1:
						aObject = Instantiate(ObstaclePrefabList[0]) as GameObject;
						break;
					}
					rateSpawn = 1F;
					Destroy(Obstacle[i]);
					Obstacle.RemoveAt(i);
					Obstacle.Add(aObject);
					break;
				}else if (gameController.Score > 100)
				{
					aObject = Instantiate(ObstaclePrefabList[Random.Range(0, ObstaclePrefabList.Length)]) as GameObject;
					rateSpawn = 1F;
					Destroy(Obstacle[i]);
					Obstacle.RemoveAt(i);
					Obstacle.Add(aObject);
					break;
				}
				
			      
			}
		}
		if (aObject != null) 
		{
			Vector3 newPosition = new Vector3(playerBehaviour.transform.position.x + SpawnPositionList[Random.Range(0, SpawnPositionList.Length)].x, playerBehaviour.transform.position.y, playerBehaviour.transform.position.z);
			aObject.transform.position = newPosition;
			countSpawned ++;
			aObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Uses the same rate tiers as Spawn: a 1.5-second rate up to score 20, and 1 second above
	/// that.
	/// </summary>
	void GameMode ()
	{
		
		if(gameController.Score <= 20)
		{
			rateSpawn = 1.5F;

		}
		else if(gameController.Score <= 200)
		{
			rateSpawn = 1F;
			
		}
		else if (gameController.Score > 200)
		{
			rateSpawn = 1F;

		}
	}
}
