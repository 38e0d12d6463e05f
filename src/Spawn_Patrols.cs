/*
 * Spawns patrol enemies onto platforms. Start records one spawn cell per horizontal run of tiles.
 * Raising spawnTrigger drops two patrols at random recorded cells and restarts the timer, and
 * after that one more is added every 10 seconds with no cap. The timer is frozen, not reset, while
 * the kill state is on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.SceneManagement;

public class Spawn_Patrols : MonoBehaviour
{
    public static bool spawnTrigger;
    public Transform prefab, parent;
    private float timeInSecs, duration;
    private bool platTrigger;
    private int index;
    private List<Vector3Int> platPosList;
    private Vector3Int[] platPosArr;
    private GameObject gridObj, tilemap;
    private GridLayout grid;
    private Tilemap tiles;
    
    // Start is called before the first frame update
    void Start()
    {
        timeInSecs = 0;
        gridObj = GameObject.Find("Grid");
        grid = gridObj.GetComponent<Grid>();
        tilemap = GameObject.Find("platforms");
        tiles = tilemap.GetComponent<Tilemap>();
        platTrigger = false;
        platPosList = new List<Vector3Int>();
        checkPlatforms();
        platPosArr = platPosList.ToArray();

    }

    void init()
    {
        if(spawnTrigger == true)
        {
            // The two picks are independent, so both patrols may land on the same cell.
            Instantiate(prefab, grid.CellToWorld(platPosArr[Random.Range(0,platPosArr.Length)]) , Quaternion.identity, parent);
            Instantiate(prefab, grid.CellToWorld(platPosArr[Random.Range(0,platPosArr.Length)]) , Quaternion.identity, parent);
            timeInSecs = 0;
            spawnTrigger = false;
        }
    }
    
    // Update is called once per frame
    void Update()
    {
        init();
        if(!Player_Movement.killState)
        {
            time();
        }
        
    }

    private void checkPlatforms(){
        for (int gridY = tiles.cellBounds.yMin; gridY < tiles.cellBounds.yMax; gridY++)
        {
            for (int gridX = tiles.cellBounds.xMin; gridX < tiles.cellBounds.xMax; gridX++)
            {
                // platTrigger marks being inside a run, so only the run's first tile is recorded,
                // offset one cell right and two cells up. For example, tiles at x 2 to 4 and x 7
                // to 8 in row 0 give cells (3,2) and (8,2). The flag is not cleared between rows.
                if(tiles.GetTile(new Vector3Int(gridX, gridY, 0)) != null && platTrigger == false)
                {
                    platPosList.Add(new Vector3Int(gridX+1, gridY+2, 0));
                    platTrigger = true;
                }else if(tiles.GetTile(new Vector3Int(gridX, gridY, 0)) == null)
                {
                    platTrigger = false;
                }
            }
        }
    }
    private void spawnPatrol(){
        Instantiate(prefab, grid.CellToWorld(platPosArr[Random.Range(0,platPosArr.Length)]) , Quaternion.identity, parent);
    }
    
    private void time()
    {
        timeInSecs += Time.deltaTime;
        if(timeInSecs >= 10)
        {
            spawnPatrol();
            timeInSecs = 0;
        }
    }
}
