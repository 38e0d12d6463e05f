/*
 * A collectible that adds to a shared static score when the Player enters its trigger, then
 * removes itself.
 */
using UnityEngine;

public class Coin_Script : MonoBehaviour
{
    public static int totalCoins;
    public bool activate;

	// Start is called before the first frame update
	void Start()
    {
        totalCoins = 0;
    }

    void OnTriggerEnter2D(Collider2D collider){
        if (collider.CompareTag("Player")){
            // The activated bomb sprite is worth 1000 points and any other sprite is worth 100.
            if(transform.GetComponent<SpriteRenderer>().sprite.name == "bomb_activate"){
                totalCoins += 1000;
            }else{
                totalCoins += 100;
            }
            Destroy(gameObject);
        }
    }
}
