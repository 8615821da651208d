/*
 * Grid cell of the map editor that previews and places the object chosen in the MapEditorManager
 * on the main camera. Entering the cell spawns a preview of the chosen prefab, hovering tints it
 * yellow while BuildPossible is set, and leaving turns it green and destroys the preview. A click
 * places the chosen object at the cell, clears that choice flag so one click places one object,
 * and records Number_j and Number_i as X and Z in the manager's save data. Limits of one player
 * flag, one enemy flag, one player tank, four enemy tanks and three ally tanks are checked here,
 * with messages shown through MapEditorCanvas.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.AI;

public class MapEditorCeil : MonoBehaviour {
    public Material CurrentMaterial;
    public Material CanBuild;
    public Material CantBuild;
    /// <summary>
    /// Set true in Start; here it is only read by OnMouseOver to decide whether to tint.
    /// </summary>
    public bool BuildPossible;
    /// <summary>
    /// Cached in Start; reading render.material gives this cell its own material instance, so color
    /// changes do not reach other cells.
    /// </summary>
    Renderer render;
    /// <summary>
    /// Grid indices of this cell: Number_i is saved as the Z coordinate and Number_j as X.
    /// </summary>
    public int Number_i;
    public int Number_j;
    /// <summary>
    /// Preview instance made in OnMouseEnter and destroyed in OnMouseExit.
    /// </summary>
    public Transform TemporaryPart;
    public bool TemporaryPartDestroy;
    public RaycastHit InfoObjTouchCursor;
    /// <summary>
    /// Found by name so errors can be shown through the MapEditorCanvas dialog.
    /// </summary>
    public GameObject CanvasObject;
    public Transform EnemyUnit;
    public Transform AllyUnit;
    public NavMeshPath pathUnitToFlag;

    void Start () {
        TemporaryPartDestroy = false;
        render = GetComponent<Renderer>();
        BuildPossible = true;
        CanvasObject = GameObject.Find("Canvas");
    }

	void Update () {
        
	}

	/// <summary>
	/// Unity calls this every frame while the pointer is over this object's collider.
	/// </summary>
	public void OnMouseOver()
	{
		if (BuildPossible) {
			render.material.color = Color.yellow;

		}
	}

	public void OnMouseEnter()
	{
		if (Camera.main.GetComponent<MapEditorManager>().FlagPlayerChoise)
		{
			// Preview sits one unit up and one forward of the cell, e.g. a cell at (5, 0, 3) shows
			// it at (5, 1, 4).
			TemporaryPart = Instantiate(Camera.main.GetComponent<MapEditorManager>().FlagPlayer, new Vector3(transform.position.x, 1, transform.position.z + 1), Quaternion.identity);
		}
        if (Camera.main.GetComponent<MapEditorManager>().FlagEnemyChoise)
		{
			TemporaryPart = Instantiate(Camera.main.GetComponent<MapEditorManager>().FlagEnemy, new Vector3(transform.position.x, 1, transform.position.z + 1), Quaternion.identity);
		}
        if (Camera.main.GetComponent<MapEditorManager>().TankPlayerChoise)
		{
			TemporaryPart = Instantiate(Camera.main.GetComponent<MapEditorManager>().TankPlayer, new Vector3(transform.position.x, 1, transform.position.z + 1), Quaternion.identity);
		}
        if (Camera.main.GetComponent<MapEditorManager>().TankEnemyChoise)
		{
			TemporaryPart = Instantiate(Camera.main.GetComponent<MapEditorManager>().TankEnemy, new Vector3(transform.position.x, 1, transform.position.z + 1), Quaternion.identity);
		}
        if (Camera.main.GetComponent<MapEditorManager>().TankAllyChoise)
		{
			TemporaryPart=Instantiate(Camera.main.GetComponent<MapEditorManager>().TankAlly, new Vector3(transform.position.x, 1, transform.position.z + 1), Quaternion.identity);
		}
        if (Camera.main.GetComponent<MapEditorManager>().WallChoise)
		{
			TemporaryPart=Instantiate(Camera.main.GetComponent<MapEditorManager>().Wall, new Vector3(transform.position.x, 1, transform.position.z + 1), Quaternion.identity);
		}

	}

	public void OnMouseExit()
	{
		// Resets to green on exit whether or not BuildPossible is set.
		render.material.color = Color.green;
		if (TemporaryPart != null) {
			Destroy (TemporaryPart.gameObject);
		}
	}

	/// <summary>
	/// Placed objects sit at the cell's own position, not the preview offset.
	/// </summary>
	public void OnMouseDown()
	{      
		if (Camera.main.GetComponent<MapEditorManager>().FlagPlayerChoise )
		{
            // A player flag is placed only while none exists; otherwise message 14 is shown and
            // the choice flag stays set.
            if (Camera.main.GetComponent<MapEditorManager>().PlayerFlagDetect == null)
            {
                Camera.main.GetComponent<MapEditorManager>().PlayerFlagDetect=Instantiate(Camera.main.GetComponent<MapEditorManager>().FlagPlayer, transform.position, Quaternion.identity);
                Camera.main.GetComponent<MapEditorManager>().FlagPlayerChoise = false;
                Camera.main.GetComponent<MapEditorManager>().sv.PlayerFlag_X = Number_j;
                Camera.main.GetComponent<MapEditorManager>().sv.PlayerFlag_Z = Number_i;
            }
            else
            {
                CanvasObject.GetComponent<MapEditorCanvas>().ErrorSameNameTwice(CanvasObject.GetComponent<MapEditorCanvas>().DialogSignatures[14]);
            }
		}    
        if (Camera.main.GetComponent<MapEditorManager>().FlagEnemyChoise )
        {
            if (Camera.main.GetComponent<MapEditorManager>().EnemyFlagDetect == null) {
                Camera.main.GetComponent<MapEditorManager>().EnemyFlagDetect=Instantiate(Camera.main.GetComponent<MapEditorManager>().FlagEnemy, transform.position, Quaternion.identity);
                Camera.main.GetComponent<MapEditorManager>().FlagEnemyChoise = false;
                Camera.main.GetComponent<MapEditorManager>().sv.EnemyFlag_X = Number_j;
                Camera.main.GetComponent<MapEditorManager>().sv.EnemyFlag_Z = Number_i;
            }
            else
            {
                CanvasObject.GetComponent<MapEditorCanvas>().ErrorSameNameTwice(CanvasObject.GetComponent<MapEditorCanvas>().DialogSignatures[14]);
            }
        }
        if (Camera.main.GetComponent<MapEditorManager>().TankPlayerChoise)
		{
            if (Camera.main.GetComponent<MapEditorManager>().TankPlayerDetect == null){
                Camera.main.GetComponent<MapEditorManager>().TankPlayerDetect=Instantiate(Camera.main.GetComponent<MapEditorManager>().TankPlayer, transform.position, Quaternion.identity);
                Camera.main.GetComponent<MapEditorManager>().TankPlayerChoise = false;
                Camera.main.GetComponent<MapEditorManager>().sv.PlayerTank_X = Number_j;
                Camera.main.GetComponent<MapEditorManager>().sv.PlayerTank_Z = Number_i;
             }
            else
            {
                CanvasObject.GetComponent<MapEditorCanvas>().ErrorSameNameTwice(CanvasObject.GetComponent<MapEditorCanvas>().DialogSignatures[15]);
            }
        }
        if (Camera.main.GetComponent<MapEditorManager>().TankEnemyChoise )
		{
            // Up to four enemy tanks: with a count of 3 this click places one and the count
            // becomes 4, and the next click gets message 6. The count is what SaveMap checks for
            // at least one.
            if (Camera.main.GetComponent<MapEditorManager>().sv.NumberCurrentEnemyTank < 4) {
                Camera.main.GetComponent<MapEditorManager>().UnitEnemy.Add(Instantiate(Camera.main.GetComponent<MapEditorManager>().TankEnemy, transform.position, Quaternion.identity));
                Camera.main.GetComponent<MapEditorManager>().TankEnemyChoise = false;
                Camera.main.GetComponent<MapEditorManager>().sv.TanksEnemy.Add(new Save.CoordTankEnemy(Number_j, Number_i));
                Camera.main.GetComponent<MapEditorManager>().sv.NumberCurrentEnemyTank = Camera.main.GetComponent<MapEditorManager>().sv.NumberCurrentEnemyTank + 1;
            }
            else
            {
                CanvasObject.GetComponent<MapEditorCanvas>().ErrorSameNameTwice(CanvasObject.GetComponent<MapEditorCanvas>().DialogSignatures[6]);
            }

        }
        if (Camera.main.GetComponent<MapEditorManager>().TankAllyChoise )
		{
            // Up to three ally tanks; the fourth attempt gets message 7 and leaves the choice flag
            // set.
            if (Camera.main.GetComponent<MapEditorManager>().sv.NumberCurrentAllyTank < 3) {                
                Camera.main.GetComponent<MapEditorManager>().UnitAlly.Add(Instantiate(Camera.main.GetComponent<MapEditorManager>().TankAlly, transform.position, Quaternion.identity));
                Camera.main.GetComponent<MapEditorManager>().TankAllyChoise = false;
                Camera.main.GetComponent<MapEditorManager>().sv.TanksAlly.Add(new Save.CoordTankAlly(Number_j, Number_i));
                Camera.main.GetComponent<MapEditorManager>().sv.NumberCurrentAllyTank = Camera.main.GetComponent<MapEditorManager>().sv.NumberCurrentAllyTank + 1;
            }
            else
            {
                CanvasObject.GetComponent<MapEditorCanvas>().ErrorSameNameTwice(CanvasObject.GetComponent<MapEditorCanvas>().DialogSignatures[7]);
            }

        }
        // Walls have no limit; each click adds one to wallList and NumberWall and prints the whole
        // list.
        if (Camera.main.GetComponent<MapEditorManager>().WallChoise)
		{
			Instantiate(Camera.main.GetComponent<MapEditorManager>().Wall, transform.position, Quaternion.identity);
            Camera.main.GetComponent<MapEditorManager>().WallChoise = false;
            Camera.main.GetComponent<MapEditorManager>().sv.wallList.Add(new Save.CoordWall(Number_j, Number_i));
            Camera.main.GetComponent<MapEditorManager>().sv.NumberWall = Camera.main.GetComponent<MapEditorManager>().sv.NumberWall + 1;
            print("************List wall************");
            for (int i = 0; i < Camera.main.GetComponent<MapEditorManager>().sv.wallList.Count; i++)
            {
                print("WallList №" + i + ":" + Camera.main.GetComponent<MapEditorManager>().sv.wallList[i]);
            }
        }       
	}

   
}
