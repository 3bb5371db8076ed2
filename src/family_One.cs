/*
 * Holds a home's grid and building prefabs. Awake builds a 25 by 25 grid of hidden cubes under
 * cubeAll, each with a family_Cube holding its row and col. Start links family_GUI to
 * Family_ReceiveMessage and requests home info for the player. prototypeTo3dBuild maps a prototype
 * id to its prefab array, which family_GUI indexes by building level.
 */
using UnityEngine;
using System.Collections.Generic;

public class family_One : MonoBehaviour {

	family_Building building;

	family_GUI myGUI;

	family_Server serverInformation;

	public enum buildingSort {
		farmland,
		residence,
		hostel,
		drugstore,
		brothel,
		pub,
		yamun,
		tea_house,
		theatrical_stage,
		tailor_shop,
		forge_shop,
		plant,
		temple,
		sutra_depository
	};

	public enum decorateSort {
		flower,
		bush,
		hill,
		stone,
		tree,
		path,
		pool,
		carved_stone
	};

	public Transform homeland;

	public long roleId;
	public float familySize;

	public GameObject OriginObject;
	public GameObject cubeAll;

	public int cubeSize = 1;

	/// <summary>
	/// Sized 45 by 45, but fundationGrid fills only the first 25 by 25 entries; the rest keep their
	/// default value.
	/// </summary>
	public int[,] CanPlant = new int[45,45];

	public Material OrignalMaterial;
	public Material GrayMaterial;
	public int GameCoin;

	public int MoneyCoin;

	public List<GameObject> plus1;

	/// <summary>
	/// Building the grid in Awake fills cubeGround before the Start methods of other components
	/// run.
	/// </summary>
	void Awake () {
		fundationGrid ();
	}

	public GameObject cubeBase;

	public GameObject[,] cubeGround = new GameObject[45,45];

	//----------------------------------------------------------
	public GameObject[] Farmlands;
	public GameObject[] Residences;
	public GameObject[] Hostels;
	public GameObject[] DrugStores;
	public GameObject[] Brothels;
	public GameObject[] Pubs;
	public GameObject[] Yamuns;
	public GameObject[] Tea_houses;
	public GameObject[] Theatrical_stages;
	public GameObject[] Tailor_shops;
	public GameObject[] Forge_shops;

	public GameObject[] Plants;
	public GameObject[] Temples;
	public GameObject[] Stura_depository;

	public int farmlandlevel;
	public int residenceslevel;
	public int hostelevel;

	//-----------------------------------------------------------

	public long role;

	// Use this for initialization
	void Start () {

		building = gameObject.GetComponent<family_Building> ();

		myGUI = gameObject.GetComponent<family_GUI> ();
		
		serverInformation = gameObject.GetComponent<family_Server>();

		role = Person_RoleInfo.Instance().Id;

		Family_ReceiveMessage.gui = GameObject.FindGameObjectWithTag("Gui").GetComponent<family_GUI>();

		Family_RequestServer.HomeInfo (Person_RoleInfo.Instance().Id);

		ReadNumberFromText ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void ReadNumberFromText () {

		// Adds a new family_Building component to each object in Farmlands.
		foreach (GameObject i in Farmlands) {

			family_Building one = i.AddComponent<family_Building>();
			
		}

		//------------------------------------------------------------
	}

	void creatFoundation () {
		fundationGrid ();
	}



	/// <summary>
	/// Ids 11 and 12 map to Temples and Plants, the reverse of the buildingSort order; an unknown
	/// id prints a message and returns null, so callers must check.
	/// </summary>
	public GameObject[] prototypeTo3dBuild(int id){
		switch (id) {
		case 0 : 
			return Farmlands;
		case 1 : 
			return Residences;
		case 2 : 
			return Hostels;
		case 3 : 
			return DrugStores;
		case 4 : 
			return Brothels;
		case 5 : 
			return Pubs;
		case 6 : 
			return Yamuns;
		case 7 : 
			return Tea_houses;
		case 8 : 
			return Theatrical_stages;
		case 9 : 
			return Tailor_shops;
		case 10 : 
			return Forge_shops;
		case 11 : 
			return Temples;
		case 12 : 
			return Plants;
		case 13 :
			return Stura_depository;
		default:
		{
			print ("There is not the type");
			return null;
		}
			
		}
	}

	public void fundationGrid()
	{
		cubeAll = new GameObject ("cubeAll");
		cubeAll.tag = "cubeall";

		plus1 = new List<GameObject>();

		// 25*25的地 生成
		for (int i = 0; i < 25; i++) {
			for (int j = 0; j < 25; j++) {

				// Subtracting (-cubeSize*i, 0, cubeSize*j) steps +x by row and -z by column: with
				// cubeSize 1, cell [2,3] sits at base + (2,0,-3).
				GameObject cube = (GameObject)Instantiate (cubeBase, cubeBase.transform.position - new Vector3(-cubeSize * i,0f,cubeSize * j), cubeBase.transform.rotation);
				cube.name = "Cube_"+i+"*"+j;

				CanPlant[i,j] = 0;

				cube.transform.parent = cubeAll.transform;

				family_Cube cubeOne = cube.AddComponent<family_Cube>();

				cubeOne.row = i;
				cubeOne.col = j;

				cubeOne.isCapture = false;

				cubeGround[i,j] = cube;

				// Cubes stay invisible; only their positions and family_Cube data are used.
				cube.renderer.enabled = false;



			}
		}

		// Each call creates a new cubeAll and plus1 list and then destroys OriginObject.
		cubeAll.transform.parent = homeland;

		Destroy (OriginObject);
	}



}
