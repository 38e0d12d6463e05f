using UnityEngine;

public class Spawn_Buffs : MonoBehaviour
{
    public static bool spawnTrigger;
    public Transform prefab, parent;
    private float time;

	// Start is called before the first frame update
	void Start()
    {
        time = 0;
    }

    void init(){
        // The start trigger restarts the countdown without spawning.
        if(spawnTrigger == true)
        {
            time = 0;
            spawnTrigger = false;
        }
    }
    
    // Update is called once per frame
    void Update()
    {
        // The timer pauses during kill state, so a buff appears after 15 seconds outside kill
        // state.
        if(!Player_Movement.killState)
        {
            init();
            time += Time.deltaTime;
            if(time >= 15)
            {
                Instantiate(prefab, new Vector2(0,0), Quaternion.identity, parent);
                time = 0;
            }
        }
    }
}
