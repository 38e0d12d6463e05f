/*
 * Places one collectible on top of every platform tile at startup, then keeps one child showing
 * the activated bomb sprite. When every child shows the plain bomb sprite, a random child is
 * picked and switched on the next frame. Once no children remain, the finish state is raised.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class Spawn_Collectibles : MonoBehaviour
{
    public Transform parent, prefab;
    private Tilemap tiles;
    private GridLayout grid;
    private GameObject tilemap, gridObj;
    private Sprite sprite;
    private int child, tempChildCount, countBombs;
    private bool change;

    // Start is called before the first frame update
    void Start()
    {
        tilemap = GameObject.Find("platforms");
        tiles = tilemap.GetComponent<Tilemap>();
        gridObj = GameObject.Find("Grid");
        grid = gridObj.GetComponent<GridLayout>();
        countBombs = 0;
        checkFreeSpace();
    }

    // Update is called once per frame
    void Update()
    {
        if(!change){
            change = true;
            // On the first frame child is 0, so the first spawned collectible is activated.
            transform.GetChild(child).GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("bomb_activate");
        }

        for(int i = 0; i < transform.childCount; i++){
            if(transform.GetChild(i).GetComponent<SpriteRenderer>().sprite.name == "bomb")
            {
                countBombs++;
            }

            // This is checked inside the loop, so it matches only after the last child has been
            // counted.
            if(countBombs == transform.childCount)
            {
                change = false;
                child = Random.Range(0,transform.childCount); 
            }
        }

        if(transform.childCount == 0)
        {
            Retry_script.finishState = true;
        }
        countBombs = 0;
    }

    private void checkFreeSpace(){
      for (int gridY = tiles.cellBounds.yMin; gridY < tiles.cellBounds.yMax; gridY++)
      {
          for (int gridX = tiles.cellBounds.xMin; gridX < tiles.cellBounds.xMax; gridX++)
          {
                if(tiles.HasTile(new Vector3Int(gridX, gridY, 0)))
                {
                    // The offset lifts the item from the cell origin so that it sits above the
                    // tile.
                    Instantiate(prefab, grid.CellToWorld(new Vector3Int(gridX,gridY,0)) + new Vector3(0.3125f, 0.9365f, 0), Quaternion.identity, parent);
                }
          }
      }
  }
}
