/*
 * An enemy that waits 1.3 seconds after spawning, then enables its collider and moves as a dynamic
 * body that turns to face the player. While the shared kill state is on, it freezes as a static
 * body and gains at most one Bubble child. Touching the Player during that time awards 200 points
 * and removes it.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class Follower_Script : MonoBehaviour
{
    private GameObject playerGO;
    private Rigidbody2D rb;
    private CircleCollider2D circle;
    private float time;
    private float afterSpawnTime;
    private float duration;
    private bool needsBubble;

    // Start is called before the first frame update
    void Start()
    {
        playerGO = GameObject.Find("Player");
        rb = GetComponent<Rigidbody2D>();
        circle = GetComponent<CircleCollider2D>();
        afterSpawnTime = 0;
        // A negative x scale turns the sprite toward a player on its right.
        if(playerGO.transform.position.x > transform.position.x)
        {
            transform.localScale = new Vector3(-7.8f,7.8f,1);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(afterSpawnTime > 1.3f){
            circle.enabled = true;
            if(!Player_Movement.killState){
                if(playerGO.transform.position.x > transform.position.x)
                {
                    transform.localScale = new Vector3(-7.8f,7.8f,1);
                }else{
                    transform.localScale = new Vector3(7.8f,7.8f,1);
                }
                rb.bodyType = RigidbodyType2D.Dynamic;
                needsBubble = true;
            }else{
                rb.bodyType = RigidbodyType2D.Static;
                // needsBubble is set only on active frames outside the kill state, so each kill
                // period creates at most one Bubble.
                if(needsBubble)
                {
                    needsBubble = false;
                    Instantiate(Resources.Load("Bubble"), transform.position, Quaternion.identity, GetComponent<Transform>());
                }
            }
        }
        // Counts only until just past 1.3 s, so the timer stops growing once the delay is over.
        if(afterSpawnTime <= 1.3f)
        {
            afterSpawnTime += Time.deltaTime;
        } 
    }

    void OnCollisionEnter2D(Collision2D col){
        if (col.gameObject.tag == "Player" && Player_Movement.killState){
            Coin_Script.totalCoins += 200;
            Destroy(gameObject);
        }
    }
}
