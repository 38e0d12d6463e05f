/*
 * An enemy that walks along platforms at a fixed horizontal speed once its 1.3 second spawn delay
 * ends. Update checks the tile below for cliffs and reverses direction at edges. FixedUpdate
 * drives the velocity and switches between dynamic and static bodies with the shared kill state,
 * adding one Bubble when the patrol freezes. Hitting a Border replaces it with a Ping pong under
 * the spawn parent.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class Patrol_Script : MonoBehaviour
{
    private Rigidbody2D rb;
    public float speed;
    private Tilemap tiles;
    private Vector3 patrolPosition;
    private Vector3Int bottom;
    private GameObject tilemap;
    private GameObject parent;
    private BoxCollider2D box;
    private float afterSpawnTime;
    private bool detectPlat;
    private bool needsBubble;
    private int flipCount;


    private void Start()
    {   
        afterSpawnTime = 0;
        rb = GetComponent<Rigidbody2D>();
        tilemap = GameObject.Find("platforms");
        tiles = tilemap.GetComponent<Tilemap>();
        parent = GameObject.Find("Spawn Ping Pongs");
        box = GetComponent<BoxCollider2D>();
        // The int form of Random.Range excludes the upper bound, so a patrol reverses at edges 4
        // to 6 times before it walks off.
        flipCount = Random.Range(4,7);
    }

    void Update(){
        cliffCheck();
        if(afterSpawnTime <= 1.3f)
        {
            afterSpawnTime += Time.deltaTime;
        }   
    }

    void FixedUpdate()
    {   
        if(afterSpawnTime > 1.3f)
        {
            box.enabled = true;
            movePatrol();
        }
    }

    private void movePatrol(){
        if(!Player_Movement.killState){
            rb.bodyType = RigidbodyType2D.Dynamic;
            needsBubble = true;
        }else{
            rb.bodyType = RigidbodyType2D.Static;
            if(needsBubble)
            {
                needsBubble = false;
                Instantiate(Resources.Load("Bubble"), transform.position, Quaternion.identity, GetComponent<Transform>());
            }
        }
        rb.velocity = new Vector2(speed,rb.velocity.y);
    }

    private void cliffCheck(){
        patrolPosition = transform.position;
        // Samples the tile cell 0.625 units below the patrol's center.
        bottom = tiles.WorldToCell(patrolPosition + new Vector3(0,-0.625f,0));
        if(flipCount > 0){
            // detectPlat records that a tile was seen earlier, so a flip happens on leaving ground
            // rather than on every airborne frame.
            if(!tiles.HasTile(bottom) && detectPlat){
                speed *= -1;
                transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
                detectPlat = false;
                flipCount--;
            }

            if(tiles.HasTile(bottom))
            {
                detectPlat = true;
            }
        }
    }

    void OnCollisionEnter2D(Collision2D col){
        if (col.gameObject.tag == "Border")
        {
            Instantiate(Resources.Load("Ping pong"), transform.position, Quaternion.identity, parent.GetComponent<Transform>());
            Destroy(gameObject);
        }
        if (col.gameObject.tag == "Player" && Player_Movement.killState)
        {
            Coin_Script.totalCoins += 200;
            Destroy(gameObject);
        }
    }
}
