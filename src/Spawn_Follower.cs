/*
 * Spawns follower enemies on empty tile cells inside the play area. Start collects those cells
 * once into the static freeSpaceArr. When spawnTrigger is raised, init spawns one follower at once
 * and restarts the timer. After that, one more is tried every 10 seconds, and the attempt is
 * skipped while the kill state is on or while this object already has four children.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

public class Spawn_Follower : MonoBehaviour
{
    public static bool spawnTrigger;
    public Transform parent, prefab;
    private Tilemap tiles;
    private GameObject tilemap;
    private GameObject gridObj;
    public static GridLayout grid;
    private List<Vector3Int> freeSpaceList;
    public static Vector3Int[] freeSpaceArr;
    private Vector3Int tempVectorInt;
    private float timeInSecs;

	// Start is called before the first frame update
	void Start()
    {
        tilemap = GameObject.Find("platforms");
        tiles = tilemap.GetComponent<Tilemap>();
        gridObj = GameObject.Find("Grid");
        grid = gridObj.GetComponent<GridLayout>();
        freeSpaceList = new List<Vector3Int>();
        checkFreeSpace();
        freeSpaceArr = freeSpaceList.ToArray();
        timeInSecs = 0;   
    }
    
    void init(){
        if(spawnTrigger == true)
        {
            // Needs at least one free cell, and because the int form of Random.Range excludes the
            // upper bound, any index in the array can be chosen.
            Instantiate(prefab, grid.CellToWorld(freeSpaceArr[Random.Range(0,freeSpaceArr.Length)]), Quaternion.identity, parent);
            timeInSecs = 0;
            spawnTrigger = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        init();
        time();
    }

    private void checkFreeSpace(){
        for (int gridY = tiles.cellBounds.yMin; gridY < tiles.cellBounds.yMax; gridY++)
        {
            for (int gridX = tiles.cellBounds.xMin; gridX < tiles.cellBounds.xMax; gridX++)
            {
                tempVectorInt = new Vector3Int(gridX, gridY, 0);
                if(!tiles.HasTile(tempVectorInt))
                {
                    // Keeps only empty cells whose world origin lies within x -8.4375 to 8.4375
                    // and y -3.125 to 4.0625.
                    if(tiles.CellToWorld(tempVectorInt).x >= -8.4375f &&
                        tiles.CellToWorld(tempVectorInt).x <= 8.4375f &&
                        tiles.CellToWorld(tempVectorInt).y >= -3.125f &&
                        tiles.CellToWorld(tempVectorInt).y <= 4.0625f)
                        {
                            freeSpaceList.Add(new Vector3Int(gridX,gridY,0));
                        }
                }
            }
            
        }
    }

    private void spawnFollower(){
        if(transform.childCount < 4 && !Player_Movement.killState)
        {
            Instantiate(prefab, grid.CellToWorld(freeSpaceArr[Random.Range(0,freeSpaceArr.Length)]), Quaternion.identity, parent);
        }
    }

    private void time(){
        // The timer keeps running during the kill state, so a skipped spawn still restarts the 10
        // second wait.
        timeInSecs += Time.deltaTime;
        if(timeInSecs >= 10)
        {
            spawnFollower();
            timeInSecs = 0;
        }
    }
}
