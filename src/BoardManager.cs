using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml;
using System.Xml.Linq;
#if UNITY_ADS
using UnityEngine.Advertisements;
#endif

public class BoardManager : MonoBehaviour{

	//Board setup
	public static int columns = 13;
	public static int rows = 8;

	//Swipe enable
	public static bool swipeEnable = true;

	//first snow level
	public static int firstSnowLevel = 31;
	//first sand level
	public static int firstSandLevel = 66;

	//Container
	public static Transform boardHolder;

	//How many different tiles types
	public int tilesTypeCount = 46;
	//How many different object colors
	public int objectsColors = 4;
	//How many different recoil types
	public int recoilsTypes = 1;
	//Tile number, that CAN be passed by chipmunk
	public int roadTileNumber = 1;

	//Prefabs
	public GameObject[] groundPrefabs;
	public GameObject[] chipmunksPrefabs;
	public GameObject[] arrowsPrefabs; 
	public GameObject[] housesPrefabs;
	public GameObject[] portalsPrefabs;
	public GameObject[] leversPrefabs;
	public GameObject[] recoilsPrefabs;
	public GameObject[] barriersPrefabs;

	//Arrays
	public static int[,]  		arrayBlock;
	public static BoardObject[,]  	arrayObjects;
	public static string[,]   	arrayChipmunks;
	public static List<GameObject>  	arrayChipmunksList;
	public static List<GameObject>  	arrayWaitingChipmunksList;
	public static List<string> 	arrayWaitingChipmunksListDirection;
	public static GameObject[,]		arrayHouses;
	public static BoardObject[,] 	arrayHousesBoardObjects;
	public static string[,]			arrayHousesString;
	public static GameObject[,]		arrayPortals;
	public static GameObject[,]		arrayLevers;
	public static GameObject[,]		arrayRecoils;
	public static GameObject[,]		arrayBarriers;

	//Menus
	private GameObject 	pauseMenuPrefab;
	public static GameObject 	pauseMenu;
	private GameObject 	failMenuPrefab;
	public static GameObject 	failMenu;
	private GameObject 	completeMenuPrefab;
	public static GameObject 	completeMenu;
	public static GameObject	timeLine;
	public static GameObject	timeLinePrefab;
	public static GameObject	tutorialObject;
	public static GameObject	tutorialPrefab;
	public  static GameObject   tutorial2Object;
	public static GameObject   tutorial2Prefab;

	//Time limits
	public static int	levelCommonTime;
	public static float	levelGoldTime;
	public static float	levelBronzeTime;

	//Xml parser
	XmlParser myXmlParser;


	//------------------------------------------------
	//					MAIN METHODS
	//------------------------------------------------


	public void UnloadAllResources()
	{
		groundPrefabs 				= null;
		arrowsPrefabs 				= null;
		chipmunksPrefabs			= null;
		housesPrefabs				= null;
		portalsPrefabs				= null;
		leversPrefabs				= null;
		recoilsPrefabs 				= null;
		barriersPrefabs				= null;
		arrayBlock					= null;
		arrayObjects				= null;
		arrayChipmunks				= null;
		arrayHouses				= null;
		arrayHousesBoardObjects	= null;
		arrayHousesString			= null;
		arrayPortals				= null;
		arrayLevers				= null;
		arrayRecoils				= null;
		arrayBarriers				= null;
		arrayChipmunksList			= null;

		pauseMenu				= null;
		failMenu				= null;
		completeMenu 			= null;
		timeLine					= null;
		timeLinePrefab			= null;
	}

	//Load all resources from /Prefabs folder
	public void LoadAllResources(string level)
	{

		groundPrefabs 				= LoadTilesResources(level);
		arrowsPrefabs 				= LoadArrowsResources(level);
		chipmunksPrefabs			= LoadChipmunksResources(level);
		housesPrefabs				= LoadHousesResources(level);
		portalsPrefabs				= LoadPortalsResources(level);
		leversPrefabs				= LoadLeversResources(level);
		recoilsPrefabs 				= LoadRecoilsResources(level);
		barriersPrefabs				= LoadBarriersResources(level);
		arrayBlock					= new int 		[columns, rows];
		arrayObjects				= new BoardObject [columns, rows];
		arrayChipmunks				= new string	[columns, rows];
		arrayHouses				= new GameObject	[columns, rows];
		arrayHousesBoardObjects	= new BoardObject[columns, rows];
		arrayHousesString			= new string	[columns, rows];
		arrayPortals				= new GameObject	[columns, rows];
		arrayLevers				= new GameObject	[columns, rows];
		arrayRecoils				= new GameObject	[columns, rows];
		arrayBarriers				= new GameObject	[columns, rows];
		arrayChipmunksList			= new List <GameObject>();
		arrayWaitingChipmunksList	= new List <GameObject>();
		arrayWaitingChipmunksListDirection=new List <string>();
		BoardSetup(level);
	}

	public void InitArrays()
	{
		arrayBlock					= null;
		arrayObjects				= null;
		arrayChipmunks				= null;
		arrayHouses				= null;
		arrayHousesBoardObjects	= null;
		arrayHousesString			= null;
		arrayPortals				= null;
		arrayLevers				= null;
		arrayRecoils				= null;
		arrayBarriers				= null;
		arrayChipmunksList = null;
		arrayBlock	=	new int 		[columns, rows];
		arrayObjects	=	new BoardObject [columns, rows];
		arrayChipmunks	=	new string	[columns, rows];
		arrayHouses	=	new GameObject	[columns, rows];
		arrayHousesBoardObjects =	new BoardObject[columns, rows];
		arrayHousesString =	new string	[columns, rows];
		arrayPortals	=	new GameObject	[columns, rows];
		arrayLevers	=	new GameObject	[columns, rows];
		arrayRecoils	=	new GameObject	[columns, rows];
		arrayBarriers	=	new GameObject	[columns, rows];
		arrayChipmunksList	=	new List <GameObject>();
		arrayWaitingChipmunksList	=	new List <GameObject>();
		arrayWaitingChipmunksListDirection=new List <string>();
	}

	//Main board setup method
	public void BoardSetup(string level)
	{
		if (int.Parse(level) == firstSnowLevel)
		{
			AchievementManager.reportProgress("3", 100);
		}
		if (int.Parse(level) == firstSandLevel)
		{
			AchievementManager.reportProgress("4", 100);
		}
		swipeEnable = true;

		//Start xml parser
		myXmlParser = new XmlParser (level);

		//Main container
		boardHolder 	=	(new GameObject("Board")).transform;

		int a = 0, timeFactor = 1; //a - index in groundTiles

		if(PlayerPrefs.HasKey("timeFactor"))
		{
			timeFactor = PlayerPrefs.GetInt("timeFactor");
		}

		levelCommonTime = myXmlParser.levelCommonTime* timeFactor;
		SetupTimes();

		//Generate ground
		for (int i = rows; i > 0; --i) {
			for (int j = 1; j < columns+1; ++j) {

				int s = myXmlParser.groundTiles[a] - 1;

				GameObject tile = groundPrefabs[s];
				GameObject instance = Instantiate (tile, new Vector3(j, i, 0f), Quaternion.identity);
				instance.transform.SetParent(boardHolder);

				if(!tile.tag.Equals("road"))
				{
					arrayBlock[j-1, i-1] = 1;
				}

				a++;

			}
		}

		//Place Chipmunks

		foreach (var c in myXmlParser.chipmunks) {

			switch(c.dircol){
			case "red":
				for (int i = 0; i < chipmunksPrefabs.Length; i++) {
					if (chipmunksPrefabs [i].name == "ChipmunkRed") {
						GameObject prefabs = chipmunksPrefabs [i];
						GameObject instance =	Instantiate (prefabs,new Vector3 (c.posx+1, rows - c.posy, 0f), Quaternion.identity);
						arrayBlock	[c.posx, (rows - c.posy) - 1] = 1;
						arrayChipmunks [c.posx, (rows - c.posy) - 1] = "red";
						arrayChipmunksList.Add (instance);
						instance.transform.SetParent (boardHolder);
						break;
					}
				}
				break;
			case "green":
				for (int i = 0; i < chipmunksPrefabs.Length; i++) {
					if (chipmunksPrefabs [i].name == "ChipmunkGreen") {
						GameObject prefabs = chipmunksPrefabs [i];
						GameObject instance =	Instantiate (prefabs,new Vector3 (c.posx+1, rows - c.posy, 0f), Quaternion.identity);
						arrayBlock	[c.posx, (rows - c.posy) - 1] = 1;
						arrayChipmunks [c.posx, (rows - c.posy) - 1] = "green";
						arrayChipmunksList.Add (instance);
						instance.transform.SetParent (boardHolder);
						break;
					}
				}
				break;
			case "blue":
				for (int i = 0; i < chipmunksPrefabs.Length; i++) {
					if (chipmunksPrefabs [i].name == "ChipmunkBlue") {
						GameObject prefabs = chipmunksPrefabs [i];
						GameObject instance =	Instantiate (prefabs,new Vector3 (c.posx+1, rows - c.posy, 0f), Quaternion.identity);
						arrayBlock	[c.posx, (rows - c.posy) - 1] = 1;
						arrayChipmunks [c.posx, (rows - c.posy) - 1] = "blue";
						arrayChipmunksList.Add (instance);
						instance.transform.SetParent (boardHolder);
						break;
					}
				}
				break;
			case "yellow":
				for (int i = 0; i < chipmunksPrefabs.Length; i++) {
					if (chipmunksPrefabs [i].name == "ChipmunkYellow") {
						GameObject prefabs = chipmunksPrefabs [i];
						GameObject instance =	Instantiate (prefabs,new Vector3 (c.posx+1, rows - c.posy, 0f), Quaternion.identity);
						arrayBlock	[c.posx, (rows - c.posy) - 1] = 1;
						arrayChipmunks [c.posx, (rows - c.posy) - 1] = "yellow";
						arrayChipmunksList.Add (instance);
						instance.transform.SetParent (boardHolder);
						break;
					}
				}
				break;
			}
		}

		//Place houses

		foreach (BoardObject c in myXmlParser.houses) {

			switch(c.dircol){
			case "red":
				for (int i = 0; i < housesPrefabs.Length; i++) {
					if (housesPrefabs [i].name == "HouseRed") {
						GameObject prefabs = housesPrefabs [i];
						GameObject instance = Instantiate (prefabs, new Vector3 (c.posx+1, rows - c.posy, 0f), Quaternion.identity);
						arrayHousesBoardObjects [c.posx, (rows - c.posy) - 1] = c;
						arrayHouses [c.posx, (rows - c.posy) - 1] = instance;
						if(c.active == "false")
						{
							instance.GetComponent<Animator>().Play("inactive");
						}
						else
						{
							arrayHousesString	[c.posx, (rows - c.posy) - 1] = "red";
						}
						instance.transform.SetParent (boardHolder);
						break;
					}
				}
				break;
			case "green":
				for (int i = 0; i < housesPrefabs.Length; i++) {
					if (housesPrefabs [i].name == "HouseGreen") {
						GameObject prefabs = housesPrefabs [i];
						GameObject instance = Instantiate (prefabs, new Vector3 (c.posx+1, rows - c.posy, 0f), Quaternion.identity);
						arrayHousesBoardObjects [c.posx, (rows - c.posy) - 1] = c;
						arrayHouses [c.posx, (rows - c.posy) - 1] = instance;
						if(c.active == "false")
						{
							instance.GetComponent<Animator>().Play("inactive");
						}
						else
						{
							arrayHousesString	[c.posx, (rows - c.posy) - 1] = "green";
						}
						instance.transform.SetParent (boardHolder);
						break;
					}
				}
				break;
			case "blue":
				for (int i = 0; i < housesPrefabs.Length; i++) {
					if (housesPrefabs [i].name == "HouseBlue") {
						GameObject prefabs = housesPrefabs [i];
						GameObject instance = Instantiate (prefabs, new Vector3 (c.posx+1, rows - c.posy, 0f), Quaternion.identity);
						arrayHousesBoardObjects [c.posx, (rows - c.posy) - 1] = c;
						arrayHouses [c.posx, (rows - c.posy) - 1] = instance;
						if(c.active == "false")
						{
							instance.GetComponent<Animator>().Play("inactive");
						}
						else
						{
							arrayHousesString	[c.posx, (rows - c.posy) - 1] = "blue";
						}
						instance.transform.SetParent (boardHolder);
						break;
					}
				}
				break;
			case "yellow":
				for (int i = 0; i < housesPrefabs.Length; i++) {
					if (housesPrefabs [i].name == "HouseYellow") {
						GameObject prefabs = housesPrefabs [i];
						GameObject instance = Instantiate (prefabs, new Vector3 (c.posx+1, rows - c.posy, 0f), Quaternion.identity);
						arrayHousesBoardObjects [c.posx, (rows - c.posy) - 1] = c;
						arrayHouses [c.posx, (rows - c.posy) - 1] = instance;
						if(c.active == "false")
						{
							instance.GetComponent<Animator>().Play("inactive");
						}
						else
						{
							arrayHousesString	[c.posx, (rows - c.posy) - 1] = "yellow";
						}
						instance.transform.SetParent (boardHolder);
						break;
					}
				}
				break;
			}
		}

		//Place portals

		foreach (BoardObject c in myXmlParser.portals) {

			switch(c.dircol){
			case "red":
				for (int i = 0; i < portalsPrefabs.Length; i++) {
					if (portalsPrefabs [i].name == "PortalRed") {
						GameObject prefabs = portalsPrefabs [i];
						GameObject instance = Instantiate (prefabs, new Vector3 (c.posx+1, rows - c.posy, 0f), Quaternion.identity);
						arrayObjects [c.posx, (rows - c.posy)-1] = c;
						arrayPortals [c.posx, (rows - c.posy) - 1] = instance;
						instance.transform.SetParent (boardHolder);
						break;
					}
				}
				break;
			case "green":
				for (int i = 0; i < portalsPrefabs.Length; i++) {
					if (portalsPrefabs [i].name == "PortalGreen") {
						GameObject prefabs = portalsPrefabs [i];
						GameObject instance = Instantiate (prefabs, new Vector3 (c.posx+1, rows - c.posy, 0f), Quaternion.identity);
						arrayObjects [c.posx, (rows - c.posy)-1] = c;
						arrayPortals [c.posx, (rows - c.posy) - 1] = instance;
						instance.transform.SetParent (boardHolder);
						break;
					}
				}
				break;
			case "blue":
				for (int i = 0; i < portalsPrefabs.Length; i++) {
					if (portalsPrefabs [i].name == "PortalBlue") {
						GameObject prefabs = portalsPrefabs [i];
						GameObject instance = Instantiate (prefabs, new Vector3 (c.posx+1, rows - c.posy, 0f), Quaternion.identity);
						arrayObjects [c.posx, (rows - c.posy)-1] = c;
						arrayPortals [c.posx, (rows - c.posy) - 1] = instance;
						instance.transform.SetParent (boardHolder);
						break;
					}
				}
				break;
			case "yellow":
				for (int i = 0; i < portalsPrefabs.Length; i++) {
					if (portalsPrefabs [i].name == "PortalYellow") {
						GameObject prefabs = portalsPrefabs [i];
						GameObject instance = Instantiate (prefabs, new Vector3 (c.posx+1, rows - c.posy, 0f), Quaternion.identity);
						arrayObjects [c.posx, (rows - c.posy)-1] = c;
						arrayPortals [c.posx, (rows - c.posy) - 1] = instance;
						instance.transform.SetParent (boardHolder);
						break;
					}
				}
				break;
			}
		}

		//Place arrows

		foreach (BoardObject c in myXmlParser.arrows) {

			switch(c.dircol){
			case "up":
				for (int i = 0; i < arrowsPrefabs.Length; i++) {
					if (arrowsPrefabs [i].name == "ArrowUp") {
						GameObject prefabs = arrowsPrefabs [i];
						GameObject instance = Instantiate (prefabs, new Vector3 (c.posx+1, rows - c.posy, 0f), Quaternion.identity);
						arrayObjects	[c.posx, (rows - c.posy) - 1] =	c;
						instance.transform.SetParent (boardHolder);
						break;
					}
				}
				break;
			case "down":
				for (int i = 0; i < arrowsPrefabs.Length; i++) {
					if (arrowsPrefabs [i].name == "ArrowDown") {
						GameObject prefabs = arrowsPrefabs [i];
						GameObject instance = Instantiate (prefabs,new Vector3 (c.posx+1, rows - c.posy, 0f), Quaternion.identity);
						arrayObjects	[c.posx, (rows - c.posy) - 1] =	c;
						instance.transform.SetParent (boardHolder);
						break;
					}
				}
				break;
			case "left":
				for (int i = 0; i < arrowsPrefabs.Length; i++) {
					if (arrowsPrefabs [i].name == "ArrowLeft") {
						GameObject prefabs = arrowsPrefabs [i];
						GameObject instance = Instantiate (prefabs,new Vector3 (c.posx+1, rows - c.posy, 0f), Quaternion.identity);
						arrayObjects	[c.posx, (rows - c.posy) - 1] =	c;
						instance.transform.SetParent (boardHolder);
						break;
					}
				}
				break;
			case "right":
				for (int i = 0; i < arrowsPrefabs.Length; i++) {
					if (arrowsPrefabs [i].name == "ArrowRight") {
						GameObject prefabs = arrowsPrefabs [i];
						GameObject instance = Instantiate (prefabs,new Vector3 (c.posx+1, rows - c.posy, 0f), Quaternion.identity);
						arrayObjects	[c.posx, (rows - c.posy) - 1] =	c;
						instance.transform.SetParent (boardHolder);
						break;
					}
				}
				break;
			}
		}


		//Place levers

		foreach (var c in myXmlParser.levers) {

			switch(c.dircol){
			case "red":
				for (int i = 0; i < leversPrefabs.Length; i++) {
					if (leversPrefabs [i].name == "LeverRed") {
						GameObject prefabs = leversPrefabs [i];
						GameObject instance = Instantiate (prefabs, new Vector3 (c.posx+1, rows - c.posy, 0f), Quaternion.identity);
						arrayObjects [c.posx, (rows - c.posy)-1] = c;
						arrayLevers [c.posx, (rows - c.posy) - 1] = instance;
						instance.transform.SetParent (boardHolder);
						break;
					}
				}
				break;
			case "green":
				for (int i = 0; i < leversPrefabs.Length; i++) {
					if (leversPrefabs [i].name == "LeverGreen") {
						GameObject prefabs = leversPrefabs [i];
						GameObject instance = Instantiate (prefabs, new Vector3 (c.posx+1, rows - c.posy, 0f), Quaternion.identity);
						arrayObjects [c.posx, (rows - c.posy)-1] = c;
						arrayLevers [c.posx, (rows - c.posy) - 1] = instance;
						instance.transform.SetParent (boardHolder);
						break;
					}
				}
				break;
			case "blue":
				for (int i = 0; i < leversPrefabs.Length; i++) {
					if (leversPrefabs [i].name == "LeverBlue") {
						GameObject prefabs = leversPrefabs [i];
						GameObject instance = Instantiate (prefabs, new Vector3 (c.posx+1, rows - c.posy, 0f), Quaternion.identity);
						arrayObjects [c.posx, (rows - c.posy)-1] = c;
						arrayLevers [c.posx, (rows - c.posy) - 1] = instance;
						instance.transform.SetParent (boardHolder);
						break;
					}
				}
				break;
			case "yellow":
				for (int i = 0; i < leversPrefabs.Length; i++) {
					if (leversPrefabs [i].name == "LeverYellow") {
						GameObject prefabs = leversPrefabs [i];
						GameObject instance = Instantiate (prefabs, new Vector3 (c.posx+1, rows - c.posy, 0f), Quaternion.identity);
						arrayObjects [c.posx, (rows - c.posy)-1] = c;
						arrayLevers [c.posx, (rows - c.posy) - 1] = instance;
						instance.transform.SetParent (boardHolder);
						break;
					}
				}
				break;
			}

		}

		//Place Barriers

		foreach (var c in myXmlParser.barriers) {

			switch(c.dircol){
			case "red":
				for (int i = 0; i < barriersPrefabs.Length; i++) {
					if (barriersPrefabs [i].name == "BarrierRed") {
						GameObject prefabs = barriersPrefabs [i];
						GameObject instance = Instantiate (prefabs, new Vector3 (c.posx+1, rows - c.posy, 0f), Quaternion.identity);
						arrayObjects [c.posx, (rows - c.posy)-1] = c;
						arrayBarriers [c.posx, (rows - c.posy) - 1] = instance;
						instance.transform.SetParent (boardHolder);
						break;
					}
				}
				break;
			case "green":
				for (int i = 0; i < barriersPrefabs.Length; i++) {
					if (barriersPrefabs [i].name == "BarrierGreen") {
						GameObject prefabs = barriersPrefabs [i];
						GameObject instance = Instantiate (prefabs, new Vector3 (c.posx+1, rows - c.posy, 0f), Quaternion.identity);
						arrayObjects [c.posx, (rows - c.posy)-1] = c;
						arrayBarriers [c.posx, (rows - c.posy) - 1] = instance;
						instance.transform.SetParent (boardHolder);
						break;
					}
				}
				break;
			case "blue":
				for (int i = 0; i < barriersPrefabs.Length; i++) {
					if (barriersPrefabs [i].name == "BarrierBlue") {
						GameObject prefabs = barriersPrefabs [i];
						GameObject instance = Instantiate (prefabs, new Vector3 (c.posx+1, rows - c.posy, 0f), Quaternion.identity);
						arrayObjects [c.posx, (rows - c.posy)-1] = c;
						arrayBarriers [c.posx, (rows - c.posy) - 1] = instance;
						instance.transform.SetParent (boardHolder);
						break;
					}
				}
				break;
			case "yellow":
				for (int i = 0; i < barriersPrefabs.Length; i++) {
					if (barriersPrefabs [i].name == "BarrierYellow") {
						GameObject prefabs = barriersPrefabs [i];
						GameObject instance = Instantiate (prefabs, new Vector3 (c.posx+1, rows - c.posy, 0f), Quaternion.identity);
						arrayObjects [c.posx, (rows - c.posy)-1] = c;
						arrayBarriers [c.posx, (rows - c.posy) - 1] = instance;
						instance.transform.SetParent (boardHolder);
						break;
					}
				}
				break;
			}

		}

		//Place recoils
		foreach (var c in myXmlParser.recoils) {

				GameObject prefabs = recoilsPrefabs[0];
				GameObject instance = Instantiate (prefabs, new Vector3 (c.posx+1, rows - c.posy, 0f), Quaternion.identity);
				arrayObjects [c.posx, (rows - c.posy)-1] = c;
				arrayRecoils [c.posx, (rows - c.posy) - 1] = instance;
				instance.transform.SetParent (boardHolder);
		}

		//Tutorial functions
		TutorialCheck(level);
	}

	//------------------------------------------------
	//					DRAWING DESIGN
	//------------------------------------------------

	void TutorialCheck(string level)
	{
		if (int.Parse(GameManager.playerProgress) == 1)
		{
			GameManager.tutorial = true;
			GameManager.tutorialStage = 1;
		}
		else if (int.Parse(GameManager.playerProgress) == 2)
		{
			GameManager.tutorial2 = true;
		}

		if(GameManager.tutorial && level == "1")
		{
			tutorialPrefab = Resources.Load<GameObject>("Prefabs/Tutorial");
			if(tutorialObject == null)
			{
				tutorialObject = Instantiate (tutorialPrefab,new Vector3 (3.4f, 4.4f, 0f), Quaternion.identity);
			}
			else
			{
				tutorialObject.transform.position = new Vector3 (3.4f, 4.4f, 0f);
				tutorialObject.GetComponent<Animator>().Play("TutorialSwipeRight");
			}

		}

		if(GameManager.tutorial2 && level == "2")
		{
			if(tutorial2Object == null)
			{
				tutorial2Prefab = Resources.Load<GameObject>("Prefabs/Tutorial2");
				tutorial2Object = Instantiate (tutorial2Prefab,new Vector3 (0f, 0f, 0f), Quaternion.identity);
			}

		}


	}

	void SetupTimes()
	{
		levelGoldTime = levelCommonTime/100f*60;
		levelBronzeTime = levelCommonTime/100f*25;
	}

	public void CameraSetup()
	{
		float aspectRatio = (float)(Screen.width)/(float)(Screen.height);
		GameObject blackTiles = groundPrefabs[8];

		int k = 0;
		int p = columns + 1;
		int d = 0;
		int w = rows + 1;
		Debug.Log(Screen.width+" "+Screen.height+" "+aspectRatio);

		if(aspectRatio >= 1.625f)
		{
			//LEFT RIGHT CAMERA SETUP
			Camera.main.orthographicSize = 4;
			for(float i = Camera.main.orthographicSize * Screen.width/Screen.height * 2; i>columns; i--)
			{
				Debug.Log("X = "+ i);
				for(int j = 1; j < rows + 1; j++)
				{
					GameObject instance = Instantiate (blackTiles,new Vector3 (k, j, 0f), Quaternion.identity);
					GameObject instance2 = Instantiate (blackTiles,new Vector3 (p, j, 0f), Quaternion.identity);
					instance.transform.SetParent (boardHolder);
					instance2.transform.SetParent (boardHolder);
				}
				k--;
				p++;
			}
		}
		else
		{
			//UP DOWN CAMERA SETUP
			
			Camera.main.orthographicSize = 13f*Screen.height/Screen.width/2f;
			for(float i = Camera.main.orthographicSize * 2; i>rows; i--)
			{
				Debug.Log("BORDER UP DOWN!");
				for(int j = 1; j < columns+1; j++)
				{
					GameObject instance = Instantiate (blackTiles,new Vector3 (j, d, 0f), Quaternion.identity);
					GameObject instance2 = Instantiate (blackTiles,new Vector3 (j, w, 0f), Quaternion.identity);
					instance.transform.SetParent (boardHolder);
					instance2.transform.SetParent (boardHolder);
				}
				d--;
				w++;
			}
		}
	}

	public void LoadTimeLine(string level)
	{
		int a = int.Parse(level);
		if (a < firstSnowLevel) {
			timeLinePrefab = Resources.Load<GameObject> ("Prefabs/Interface/TimeLineGrass");
		} else if (a < firstSandLevel) {
			timeLinePrefab = Resources.Load<GameObject> ("Prefabs/Interface/TimeLineSnow");
		} else {
			timeLinePrefab = Resources.Load<GameObject> ("Prefabs/Interface/TimeLineSand");
		}
		DrawTimeLine();
	}

	public void DrawTimeLine()
	{
		timeLine = Instantiate (timeLinePrefab, new Vector3 (0f, 0f, 0f), Quaternion.identity);
	}

	public void LoadPauseMenu()
	{
		pauseMenuPrefab = Resources.Load<GameObject>("Prefabs/Interface/PauseMenu");
		DrawPauseMenu();
	}

	public void DrawPauseMenu()
	{
		pauseMenu = Instantiate (pauseMenuPrefab, new Vector3 (0f, 0f, 0f), Quaternion.identity);
		pauseMenu.GetComponent<Canvas>().enabled = false;
	}

	public void LoadFailMenu()
	{
		failMenuPrefab = Resources.Load<GameObject>("Prefabs/Interface/FailMenu");
		DrawFailMenu();
	}

	public void DrawFailMenu()
	{
		failMenu = Instantiate (failMenuPrefab, new Vector3 (0f, 0f, 0f), Quaternion.identity);
		failMenu.GetComponent<Canvas>().enabled = false;
	}

	public void LoadCompleteMenu()
	{
		completeMenuPrefab = Resources.Load<GameObject>("Prefabs/Interface/CompleteMenu");
		DrawCompleteMenu();
	}

	public void DrawCompleteMenu()
	{
		completeMenu = Instantiate (completeMenuPrefab, new Vector3 (0f, 0f, 0f), Quaternion.identity);
		completeMenu.GetComponent<Canvas>().enabled = false;
	}




	//------------------------------------------------
	//					RESOURCE LOADING
	//------------------------------------------------


	GameObject[] LoadTilesResources(string level)
	{
		int a = int.Parse(level);
		GameObject[] temp;
		if (a < firstSnowLevel) {
			temp = new GameObject[tilesTypeCount];
			temp = Resources.LoadAll<GameObject> ("Prefabs/GrassTiles");
		} else if (a < firstSandLevel) {
			temp = new GameObject[tilesTypeCount];
			temp = Resources.LoadAll<GameObject> ("Prefabs/SnowTiles");
		} else {
			temp = new GameObject[tilesTypeCount];
			temp = Resources.LoadAll<GameObject> ("Prefabs/SandTiles");
		}
		return temp;
	}

	GameObject[] LoadArrowsResources(string level)
	{
		int a = int.Parse(level);
		GameObject[] temp;
		if (a < firstSnowLevel) {
			temp = new GameObject[objectsColors];
			temp = Resources.LoadAll<GameObject> ("Prefabs/GrassObjects/Arrows");
		} else if (a < firstSandLevel) {
			temp = new GameObject[objectsColors];
			temp = Resources.LoadAll<GameObject> ("Prefabs/SnowObjects/Arrows");
		} else {
			temp = new GameObject[objectsColors];
			temp = Resources.LoadAll<GameObject> ("Prefabs/SandObjects/Arrows");
		}
		return temp;
	}

	GameObject[] LoadChipmunksResources(string level)
	{
		int a = int.Parse(level);
		GameObject[] temp;
		if (a < firstSnowLevel) {
			temp = new GameObject[objectsColors];
			temp = Resources.LoadAll<GameObject> ("Prefabs/GrassObjects/Chipmunks");
		} else if (a < firstSandLevel) {
			temp = new GameObject[objectsColors];
			temp = Resources.LoadAll<GameObject> ("Prefabs/SnowObjects/Chipmunks");
		} else {
			temp = new GameObject[objectsColors];
			temp = Resources.LoadAll<GameObject> ("Prefabs/SandObjects/Chipmunks");
		}
		return temp;
	}

	GameObject[] LoadHousesResources(string level)
	{
		int a = int.Parse(level);
		GameObject[] temp;
		if (a < firstSnowLevel) {
			temp = new GameObject[objectsColors];
			temp = Resources.LoadAll<GameObject> ("Prefabs/GrassObjects/Houses");
		} else if (a < firstSandLevel) {
			temp = new GameObject[objectsColors];
			temp = Resources.LoadAll<GameObject> ("Prefabs/SnowObjects/Houses");
		} else {
			temp = new GameObject[objectsColors];
			temp = Resources.LoadAll<GameObject> ("Prefabs/SandObjects/Houses");
		}
		return temp;
	}

	GameObject[] LoadPortalsResources(string level)
	{
		int a = int.Parse(level);
		GameObject[] temp;
		if (a < firstSnowLevel) {
			temp = new GameObject[objectsColors];
			temp = Resources.LoadAll<GameObject> ("Prefabs/GrassObjects/Portals");
		} else if (a < firstSandLevel) {
			temp = new GameObject[objectsColors];
			temp = Resources.LoadAll<GameObject> ("Prefabs/SnowObjects/Portals");
		} else {
			temp = new GameObject[objectsColors];
			temp = Resources.LoadAll<GameObject> ("Prefabs/SandObjects/Portals");
		}
		return temp;
	}

	GameObject[] LoadRecoilsResources(string level)
	{
		int a = int.Parse(level);
		GameObject[] temp;
		if (a < firstSandLevel) {
			temp = new GameObject[recoilsTypes];
			temp = Resources.LoadAll<GameObject> ("Prefabs/SnowObjects/Recoils");
		}else {
			temp = new GameObject[recoilsTypes];
			temp = Resources.LoadAll<GameObject> ("Prefabs/SandObjects/Recoils");
		}
		return temp;
	}

	GameObject[] LoadLeversResources(string level)
	{
		int a = int.Parse(level);
		GameObject[] temp;
		if (a < firstSandLevel) {
			temp = new GameObject[objectsColors];
			temp = Resources.LoadAll<GameObject> ("Prefabs/SnowObjects/Levers");
		} else {
			temp = new GameObject[objectsColors];
			temp = Resources.LoadAll<GameObject> ("Prefabs/SandObjects/Levers");
		}
		return temp;
	}

	GameObject[] LoadBarriersResources(string level)
	{
		int a = int.Parse(level);
		GameObject[] temp;
		if (a < firstSandLevel) {
			temp = new GameObject[objectsColors];
			temp = Resources.LoadAll<GameObject> ("Prefabs/SnowObjects/Barriers");
		} else {
			temp = new GameObject[objectsColors];
			temp = Resources.LoadAll<GameObject> ("Prefabs/SandObjects/Barriers");
		}
		return temp;
	}
}
