/*
 * Removes the bubble marker as soon as the shared kill state ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class Bubble_Script : MonoBehaviour
{
    void Update(){
        if(!Player_Movement.killState){
            Destroy(gameObject);
        }
    }
}
