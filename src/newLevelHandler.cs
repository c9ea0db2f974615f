/*
 * Builds a random Unity level: on Awake it lays out a grid of ground tiles with random pits, then
 * scatters enemies, humans, items, mines, obstacles and decorations over it, each step gated by
 * its enable flag. generateTerrain picks the world size and stores it in the static worldSizeX and
 * worldSizeZ, which every spawner reads to pick random positions, so terrain has to come first.
 * When endlessLevels is set, spawnNewLevel advances currentStage, clears old objects by tag, moves
 * the character and safety zone, and runs the generators again.
 */
using UnityEngine;

[System.Serializable]

public class newLevelHandler : MonoBehaviour {
	private GameObject floorObj;
	/// <summary>
	/// Each spawned enemy is pushed here; nothing in this class removes entries.
	/// </summary>
	public UnityScript.Lang.Array enemiesList = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array enemyTypes = new UnityScript.Lang.Array();
	public GameObject enemyPrefab1;
	public GameObject enemyPrefab2;
	public GameObject enemyPrefab3;
	public GameObject enemyPrefab4;
	public GameObject humanPrefab;
	public int maxHumans;
	public int maxEnemies;
	public int maxItems;
	public GameObject itemPrefab1; 
	public GameObject itemPrefab2; 
	public UnityScript.Lang.Array groundTypes = new UnityScript.Lang.Array(); 
	public GameObject groundPrefab1;
	public GameObject groundPrefab2;
	public GameObject groundPrefab3;
	public GameObject groundPrefab4;
	public GameObject groundPrefab5;
	public GameObject groundPrefab6;
	public GameObject groundPrefab7;
	public GameObject groundPrefab8; 
	public GameObject groundPrefab9;
	public GameObject pitDetector;
	public GameObject pitPrefab;
	public GameObject minePrefab;
	public GameObject obstaclePrefab1;
	public GameObject obstaclePrefab2;
	public GameObject obstaclePrefab3;
	public GameObject obstaclePrefab4;
	public GameObject decorationPrefab1;

	public int worldSizeMinX;
	public int worldSizeMinZ;
	public int worldSizeMaxX;
	public int worldSizeMaxZ;
	[System.NonSerialized]
	public static int worldSizeX=10;
	[System.NonSerialized]
	public static int worldSizeZ=10;
	
	public bool enableGenerateEnemies;
	public bool enableGenerateTerrain;
	public bool enableGenerateItems;
	public bool enableGenerateHumans;
	public bool enableGenerateObstacles;	

	public int pitFrequency;
	public bool endlessLevels;
	
	/// <summary>
	/// Indexed [z row, x column]; pit tiles are destroyed but keep their slot, and clearTerrain
	/// walks the whole grid using the current static sizes.
	/// </summary>
	GameObject[,] tileArray; 
	public int currentStage;
	
	public virtual void Awake() {
		if (enableGenerateTerrain)
			generateTerrain();
		if (enableGenerateEnemies) 
			generateEnemies();
		if (enableGenerateHumans)
			generateHumans();
		if (enableGenerateItems)
			generateItems();
		if (enableGenerateObstacles)
			generateObstacles();
	}
	// Use this for initialization
	public virtual void Start () {
	
	}
	
	// Update is called once per frame
	public virtual void Update () {
	
	}
	
	public virtual void SetLevelScale() {
		Debug.Log("Building the World");
		// Truncated toward zero, e.g. min 10, max 20 and Random.value 0.55 give 15.
		worldSizeX = (int)(worldSizeMinX+Random.value*(worldSizeMaxX-worldSizeMinX));
		worldSizeZ = (int)(worldSizeMinZ+Random.value*(worldSizeMaxZ-worldSizeMinZ));
		floorObj = GameObject.Find("Floor");
		Vector3 floorScale = floorObj.transform.localScale;
		floorScale.x = worldSizeX;
		floorScale.z = worldSizeZ;
		floorObj.transform.localScale = floorScale;
				
	}
	
	public virtual void placeCharacter() {
		Debug.Log("Placing Character");		
	}
	
	public virtual void generateObstacles() {
		Debug.Log("Generating Obstacles");
		// Count is 1 to 7; the Max keeps at least one obstacle when Random.value*7 is below 1.
		int numObstacles = (int) Mathf.Max(Random.value*7,1);
		GameObject obstacle = null;
		Vector3 obstaclePos = new Vector3();
		int type = 0;
		for(int i=0;i<numObstacles;i++) {
			// Usually 0 to 3; a Random.value of exactly 1.0 gives 4, which falls to the final
			// else.
			type = (int)(Random.value*4);
			// Covers roughly -size/2 to +size/2 with integer halving, e.g. size 15 gives -7 to 8,
			// a central band of the tile grid.
			obstaclePos = new Vector3(Random.value*worldSizeX-worldSizeX/2,5,Random.value*worldSizeZ-worldSizeZ/2);
			bool spawning = false;
			RaycastHit tileHit = new RaycastHit();
			// Casts 20 units down from height 5; an obstacle is placed only if the first hit is
			// tagged ground, so pits get none.
			Physics.Raycast(obstaclePos,-(Vector3.up),out tileHit, 20 );
			if (tileHit.collider != null && tileHit.collider.gameObject.tag == "ground")
				spawning = true;
			if (spawning) {
				// Each of the first three types gets its own fixed height; type 3 keeps the ray
				// origin height of 5.
				if (type == 0) {				
					obstaclePos.y = 1.43f;		
					obstacle = (GameObject) Instantiate(obstaclePrefab1,obstaclePos, this.transform.rotation);
				}
				else if (type == 1) {
					obstaclePos.y = 1.98f;		
					obstacle = (GameObject) Instantiate(obstaclePrefab2,obstaclePos, this.transform.rotation);
				}
				else if (type == 2) {
					obstaclePos.y = 1;		
					obstacle = (GameObject) Instantiate(obstaclePrefab3,obstaclePos, this.transform.rotation);
				}
				else 
					obstacle = (GameObject) Instantiate(obstaclePrefab4,obstaclePos, this.transform.rotation);

				// About half the obstacles are turned 90 degrees about the vertical axis.
				int rot = (int)(Random.value*2);
				if (rot == 1)
					obstacle.transform.eulerAngles=new Vector3(0,90,0);
			}

		}
		// Places as many decorations as obstacles, using the same ground check.
		for(int i=0;i<numObstacles;i++) {
			obstaclePos = new Vector3(Random.value*worldSizeX-worldSizeX/2,5,Random.value*worldSizeZ-worldSizeZ/2);
			RaycastHit tileHit = new RaycastHit();
			bool spawning = false;
			Physics.Raycast(obstaclePos,-(Vector3.up),out tileHit, 20 );
			if (tileHit.collider != null && tileHit.collider.gameObject.tag == "ground")
				spawning = true;
			if (spawning) {
				obstaclePos.y = 1;
				Instantiate(decorationPrefab1,obstaclePos, this.transform.rotation);
			}
		}

	}
	public virtual void generateItems() {
		Debug.Log("Generating Items");
		// At least one item, up to maxItems; an equal number of mines follows.
		int numItems = (int) Mathf.Max(Random.value*maxItems,1);
		Vector3 powerUpPos = new Vector3();
		int type = 0;
		 
		for(int i=0;i<numItems;i++) {
			type = (int)(Random.value*2);
			// Items and mines drop from height 15 with no ground check, so they may land over a
			// pit.
			powerUpPos = new Vector3(Random.value*worldSizeX-worldSizeX/2,15,Random.value*worldSizeZ-worldSizeZ/2);
			if (type == 0)	
				Instantiate(itemPrefab1,powerUpPos, this.transform.rotation);
			else 
				Instantiate(itemPrefab2,powerUpPos, this.transform.rotation);
		}
		for(int i=0;i<numItems;i++) {
			powerUpPos = new Vector3(Random.value*worldSizeX-worldSizeX/2,15,Random.value*worldSizeZ-worldSizeZ/2);			
			Instantiate(minePrefab,powerUpPos, this.transform.rotation);
		}

	}
		
	public virtual void generateHumans() {
		Vector3 humanPos = new Vector3();
		// Truncation can give zero humans, and never more than maxHumans.
		int randomHumanNumber = (int)(maxHumans*Random.value);
		for(int i=0;i<randomHumanNumber;i++) {
			humanPos = new Vector3(Random.value*worldSizeX-worldSizeX/2,15,Random.value*worldSizeZ-worldSizeZ/2);
			Instantiate(humanPrefab,humanPos, this.transform.rotation);

		}
	

	}
	public virtual void generateEnemies() { 
		Debug.Log("Generating Enemies");
		// Example: stage 2, maxEnemies 20 and Random.value 0.9 give 18, raised to at least 2, then
		// capped at 2*3+5 = 11.
		int numberOfEnemyTypes = Mathf.Min(currentStage,8);
		int numEnemies = (int) Mathf.Max(Random.value*maxEnemies,numberOfEnemyTypes); 
		numEnemies = Mathf.Min(numEnemies, currentStage*3+5);
		GameObject tempChar = GameObject.Find("char01");
		Vector3 enemyPosition = new Vector3();
		GameObject enemy = null;	
		for(int i=0;i<numEnemies;i++) { 
			enemyPosition = new Vector3(Random.value*worldSizeX-worldSizeX/2,15,Random.value*worldSizeZ-worldSizeZ/2);		
			int sanity = 0;
			GameObject safetyZone = GameObject.Find("safetyZone");
			RaycastHit temp_tileHit = new RaycastHit();
			bool temp_spawning = false;
			// Bit mask passed to the raycast below; only colliders in the selected layer are hit.
			int tempLayerMask = 1024;
			// Retries up to 100 positions until the downward ray does not hit the safety zone;
			// after 100 tries the last position is used anyway.
			while (!temp_spawning && sanity<100) {
				temp_spawning = true;
				enemyPosition = new Vector3(Random.value*worldSizeX-worldSizeX/2,15,Random.value*worldSizeZ-worldSizeZ/2);
				Physics.Raycast(enemyPosition,-(this.transform.up), out temp_tileHit, 25, tempLayerMask);
				if (temp_tileHit.transform == safetyZone.transform)
					temp_spawning = false;
				sanity=sanity+1;
				// Logs when a position is accepted, with the number of tries it took.
				if (temp_spawning == true)
					Debug.Log("moved enemies from safetyZone:  " + sanity);
 
			}
			GameObject enemyPrefab = null;
			float randomValue = Random.value;
			// Stage 0 forces 1.0, which always picks enemyPrefab1.
			if (currentStage == 0)
				randomValue = 1.0f;
			
			// Through stage 3 the value lies in 0.3 to 1.3, so enemyPrefab4 is never chosen and
			// enemyPrefab3 only for raw values up to 0.05.
			if (currentStage<=3)
				randomValue = randomValue + 0.3f; 
			
			if (randomValue>0.5f)
				enemyPrefab = enemyPrefab1;
			else if (randomValue>0.35f)
				enemyPrefab = enemyPrefab2;
			else if (randomValue>0.15f)
				enemyPrefab = enemyPrefab3;
			else
				enemyPrefab = enemyPrefab4;
			enemy = (GameObject) Instantiate(enemyPrefab,enemyPosition,this.transform.rotation);
			// SendMessage in its default form logs an error if no component on the enemy has a
			// setTarget method.
			enemy.gameObject.SendMessage("setTarget",tempChar);	
			enemiesList.Push(enemy);
		}
		
	}
	
	public virtual void spawnNewLevel() {
		//we only want to spawn a new level if endless levels is set to true
		if (endlessLevels) { 
			// Raised first so generateEnemies uses the new stage for its count and mix.
			currentStage=currentStage+1;
			
			//clear the terrain off decorations
			if (enableGenerateObstacles) 			
				clearAllWithTag("decoration");
					
			//generate new terrain if necessary
			if (enableGenerateTerrain) {
				// Clears before regenerating, because generateTerrain rolls new sizes and
				// clearTerrain relies on the old ones matching tileArray.
				clearTerrain();
				generateTerrain();
			}
			
			//move the character and safety zone
			Vector3 randChar = new Vector3((Random.value-0.5f)*worldSizeX*0.7f,8,(Random.value-0.5f)*worldSizeZ*0.7f);
			Vector3 randSafe = new Vector3(randChar.x,2,randChar.z);
			GameObject targetChar  = GameObject.Find("char01");
			GameObject targetSafetyZone = GameObject.Find("safetyZone");
			if (targetChar!=null&&targetSafetyZone!=null) {
				targetChar.gameObject.transform.position = randChar;
				// The safety zone moves before generateEnemies, whose placement loop avoids its
				// new spot.
				targetSafetyZone.gameObject.transform.position = randSafe;
			}
			
			//generate all things necessary
			if (enableGenerateEnemies) {
				clearAllWithTag("Enemy");
				generateEnemies();
			}
			if (enableGenerateHumans) {
				clearAllWithTag("human");
				generateHumans();
			}
			if (enableGenerateItems) {
				clearAllWithTag("powerUp");
				generateItems();
			}			
			if (enableGenerateObstacles) {
				clearAllWithTag("obstacle");
				generateObstacles();
			}
		}
	}
	
	public virtual Vector2 getWorldSize() {
		
		// Returns tile counts, not world units; tiles are 2 units apart.
		return new Vector2(worldSizeX, worldSizeZ);
	}
	
	//clear all objects with a certain tag
	public virtual void clearAllWithTag(string tag) {
		
		// Destroy takes effect at the end of the frame, so these objects still exist for the rest
		// of the current frame.
		GameObject[] gos = GameObject.FindGameObjectsWithTag (tag);
		foreach (GameObject go in gos) 
			Destroy(go);

	}
	//destroy each individual tile
	public virtual void clearTerrain() {
		for (int y = 0; y < worldSizeZ; y++)  
			for (int x = 0; x < worldSizeX; x++) 
				Destroy(tileArray[y,x]);
	}
	
	//generates a 2d array of ground tiles
	public virtual void generateTerrain() {
		Debug.Log("Building the World");

		worldSizeX = (int)(worldSizeMinX+Random.value*(worldSizeMaxX-worldSizeMinX));
		worldSizeZ = (int)(worldSizeMinZ+Random.value*(worldSizeMaxZ-worldSizeMinZ));

		
		Debug.Log("WORLD SIZE:  " + worldSizeX + ",  " + worldSizeZ);
		tileArray = new GameObject[worldSizeZ, worldSizeX];
		roadElement[,] roadElementArray = new roadElement[worldSizeZ, worldSizeX]; 
		int tileScale = 2;
		// Integer halving, e.g. X = 15 gives -7*2 = -14, so tiles run from -14 to 14.
		int startPosX = -worldSizeX/2 * tileScale;
		int startPosZ = -worldSizeZ/2 * tileScale;
		// Pit budget, e.g. pitFrequency 2, a 15 by 10 grid and Random.value 0.5 give 2 +
		// 12.25*1/3, truncated to 6.
		int tempPitFrequency = (int) (pitFrequency + Mathf.Sqrt(worldSizeX*worldSizeZ)*(Random.value*pitFrequency)/3);

		for (int y = 0; y < worldSizeZ; y++) { 
			//each row
			for (int x = 0; x < worldSizeX; x++) {
				//each column in the row
				Vector3 tilePos = new Vector3(startPosX + tileScale*x, 0, startPosZ + tileScale*y);

					tileArray[y,x] = (GameObject) Instantiate(groundPrefab1,tilePos, this.transform.rotation);
				// Requires a tileHolder object in the scene; each tile is parented to it.
				tileArray[y,x].transform.parent=GameObject.Find("tileHolder").transform;
				// About half the tiles are tipped 90 degrees about x.
				if ((Random.value*10)>5)
					tileArray[y,x].transform.eulerAngles = tileArray[y,x].transform.eulerAngles + new Vector3(90,0,0);
				roadElementArray[y,x] = new roadElement();
			}
		}
		GameObject tempChar = GameObject.Find("Leshy");
		int tempLayerMask = 1024;
		// Inverted, so this raycast hits every layer except the one above.
		tempLayerMask = ~tempLayerMask;

		for (int y = 0; y < worldSizeZ; y++)  {
			for (int x = 0; x < worldSizeX; x++) { 
				bool safe = true;
				RaycastHit temp_tileHit = new RaycastHit();
				// The ray starts at Leshy each time; the tile it hits beneath that object is never
				// turned into a pit.
				Physics.Raycast(tempChar.transform.position,-(this.transform.up), out temp_tileHit, 20, tempLayerMask);
				if (temp_tileHit.transform == tileArray[y,x].transform) 
					safe = false;
				// Each remaining tile has a 10% chance while budget lasts; tiles are scanned row
				// by row, so early rows use the budget first.
				if (tempPitFrequency>0 && Random.value<0.1f && safe) {
					Destroy(tileArray[y,x]);
					tempPitFrequency=tempPitFrequency-1;
				}
			}
		}	

	}

	public virtual void Main () {

		// Collects the four enemy prefabs into enemyTypes in order.
		enemyTypes.Push(enemyPrefab1);
		enemyTypes.Push(enemyPrefab2);
		enemyTypes.Push(enemyPrefab3);
		enemyTypes.Push(enemyPrefab4);
	}
	
}
