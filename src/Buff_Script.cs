/*
 * A pickup that removes itself after 8 seconds or when it touches the Player, whose own collision
 * handler turns on the kill state.
 */
using UnityEngine;

public class Buff_Script : MonoBehaviour
{
    private float time;
    private void Start()
    {
        time = 0;
    }
    
    private void Update()
    {
        time += Time.deltaTime;
        if(time >= 8)
        {
            Destroy(gameObject);
        }
    }

    void OnCollisionEnter2D(Collision2D col){
        if (col.gameObject.tag == "Player"){
            Destroy(gameObject);
        }
    }
}
