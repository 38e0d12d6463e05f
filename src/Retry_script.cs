/*
 * Controls the start, retry and finish panels and the game clock through three static flags that
 * other scripts set. Time starts paused until startLevel resumes it and raises the spawners'
 * triggers. While startState is set, every direct child of the four enemy and buff parents is
 * destroyed each frame and time stays paused. Both reload methods restart the scene, which reruns
 * Start and resets the flags.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Retry_script : MonoBehaviour
{
    public static bool retryState;
    public static bool startState;
    public static bool finishState;
    public GameObject retryPanel, startPanel, finishPanel;
    public GameObject patrol, follower, fireball, buffs;

	// Start is called before the first frame update
	void Start()
    {
        retryState = false;
        startState = false;
        finishState = false;
        Time.timeScale = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // The retry panel appears without pausing time.
        if(retryState)
        {
            retryPanel.SetActive(true);
        }
        if(startState)
        {
            foreach(Transform child in patrol.transform)
            {
                Destroy(child.gameObject);
            }

            foreach(Transform child in follower.transform)
            {
                Destroy(child.gameObject);
            }

            foreach(Transform child in fireball.transform)
            {
                Destroy(child.gameObject);
            }

            foreach(Transform child in buffs.transform)
            {
                Destroy(child.gameObject);
            }
            Time.timeScale = 0;
            startPanel.SetActive(true);
        }
        if(finishState)
        {
            Time.timeScale = 0;
            finishPanel.SetActive(true);
        }
    }

    public void replayLevel(){
        SceneManager.LoadScene("SampleScene");
    }

    public void startLevel(){
        Time.timeScale = 1;
        // Each spawner consumes its trigger on its next Update, spawning at once or restarting its
        // timer.
        Spawn_Follower.spawnTrigger = true;
        Spawn_Patrols.spawnTrigger = true;
        Spawn_Buffs.spawnTrigger = true;
        startState = false;
        startPanel.SetActive(false);
       
    }
    public void finishLevel(){
        SceneManager.LoadScene("SampleScene");
    }
}
