/*
 * Builds the vertical column of punches for the boss fight. OnEnable hides any active PunchFS
 * objects and uses the score to choose how many punches to spawn and how far apart. Update then
 * spawns one punch per frame during the boss fight, stacking them upward from this object. Each
 * Finish1Punch call lowers a remaining count, and reaching zero ends the fight screen with a win.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnPunch : MonoBehaviour 
{
	public float rateSpawn = 1.1F;
	GameController gameController;
	PlayerBehaviour playerBehaviour;
	
	[SerializeField]
	public GameObject[] ObstaclePrefabList;
	public Vector3[] SpawnPositionList;
	public int maxSpawnObstacle;

	[SerializeField]
	public List<GameObject> Obstacle;
	int spawnObjectsNumber = 6; 
	
	int prefabIndex;
	
	int countNumberSpawn;
	int countNumberSpawnLeft;
	PunchCheck punchCheck;
	public Transform ParentObject;

	float distanceObjects = 1F;
	void Start () 
	{
		gameController = (FindObjectOfType(typeof(GameController))as GameController);
		playerBehaviour = (FindObjectOfType(typeof(PlayerBehaviour))as PlayerBehaviour);
		punchCheck = (FindObjectOfType(typeof(PunchCheck))as PunchCheck);
		// Prefabs are used round-robin, parented under ParentObject, and start inactive.
		for (int i = 0; i < maxSpawnObstacle; i++)
		{
			GameObject aObstacle = Instantiate(ObstaclePrefabList[prefabIndex]) as GameObject;
			aObstacle.transform.parent = ParentObject;
			prefabIndex++;
			if(prefabIndex > (ObstaclePrefabList.Length-1))
			{
				prefabIndex = 0;
			}
			Obstacle.Add(aObstacle);
			aObstacle.SetActive(false);
		}
	}
	/// <summary>
	/// Unity calls OnEnable before Start on first activation, so the lookups are repeated here for
	/// ResetThisSpawn to use.
	/// </summary>
	void OnEnable()
	{
		gameController = (FindObjectOfType(typeof(GameController))as GameController);
		playerBehaviour = (FindObjectOfType(typeof(PlayerBehaviour))as PlayerBehaviour);
		ResetThisSpawn();
	}
	void Update () 
	{
		if(gameController.GetCurrentState() != GameStates.BOSSFIGHT )
			return;
		
		if(playerBehaviour.isDead)
			return;
		
		countNumberSpawn++;

		// The counter keeps rising every frame, but spawning stops once spawnObjectsNumber punches
		// have been placed.
		if(countNumberSpawn <= spawnObjectsNumber)
		{
			Spawn(countNumberSpawn);
		}
		
	}
	void Spawn(int ObjectNumber)
	{
		GameObject aObject = null;
		for (int i = 0; i < maxSpawnObstacle; i++) 
		{
			// Each spawn needs an inactive pool slot. When none is free, no object is placed for
			// that number.
			if(!Obstacle[i].activeSelf)
			{
				
					aObject = Instantiate(ObstaclePrefabList[Random.Range(0, ObstaclePrefabList.Length)]) as GameObject;
					aObject.transform.parent = ParentObject;

					Destroy(Obstacle[i]);
					Obstacle.RemoveAt(i);
					Obstacle.Add(aObject);
					
				
				break;
			}
		}
		if (aObject != null) 
		{
			// Each punch sits ObjectNumber × distanceObjects above this object. At a score of 60
			// that means 8 punches 0.7 apart, from 0.7 to 5.6 units up.
			Vector3 newPosition = new Vector3(this.transform.position.x, this.transform.position.y + ObjectNumber * distanceObjects, this.transform.position.z);
			aObject.transform.position = newPosition;
			aObject.SetActive(true);
		}
	}
	public void ResetThisSpawn()
	{
		// FindObjectsOfType returns only active objects, so this hides the punches still showing
		// from the previous fight.
		PunchFS[] punchObjects = FindObjectsOfType(typeof(PunchFS))as PunchFS[];
		foreach(PunchFS gObject in punchObjects)
		{
			gObject.gameObject.SetActive(false);
		}
		countNumberSpawn = 0;

		//setup normal
		if(gameController.Score <= 50)
		{
			distanceObjects = 0.9F;
			spawnObjectsNumber = 6;
			
		}
		else if (gameController.Score > 50 && gameController.Score <= 100)
		{
			distanceObjects = 0.7F;
			spawnObjectsNumber = 8;
			
		}
		else if (gameController.Score > 100 && gameController.Score <= 150)
		{
			distanceObjects = 0.6F;
			spawnObjectsNumber = 10;
			
		}
		else if (gameController.Score > 150 && gameController.Score <= 250)
		{
			distanceObjects = 0.6F;
			spawnObjectsNumber = 12;
			
		}
		else if(gameController.Score > 250)
		{
			distanceObjects = 0.6F;
			spawnObjectsNumber = 14;
		};
		
		countNumberSpawnLeft = spawnObjectsNumber;
		
	}
	public void Finish1Punch()
	{
		countNumberSpawnLeft--;
		Debug.Log("spawnObjectsNumber=" + spawnObjectsNumber +  "-----countNumberSpawnLeft=" + countNumberSpawnLeft);
		// Relies on punchCheck, which is assigned only in Start.
		if(countNumberSpawnLeft <= 0)
		{
			punchCheck.EndFightScreen(true);
			
		}
	}
}
