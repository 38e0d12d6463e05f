/*
 * Writes the shared coin total into this object's TextMeshPro text every frame.
 */
using UnityEngine;
using TMPro;

public class Score_Counter : MonoBehaviour
{

    private TextMeshProUGUI scoreText;
    private int totalCoins;
    private int totalScore;

    void Start()
    {
        scoreText = GetComponent<TextMeshProUGUI>();
        totalCoins = Coin_Script.totalCoins;

    }
    
    // Update is called once per frame
    void Update()
    {
        // Reading the total each frame makes pickups and enemy kills show up at once.
        totalCoins = Coin_Script.totalCoins;
        scoreText.text = totalCoins.ToString();
    }
}
