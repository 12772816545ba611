/*
 * Runs one round of play: Start finds the UIManager, restores the time scale, places a coin on
 * every floor tile and starts spawning enemies. Coin and Enemy call updateScore and loseLife,
 * which forward the new counts to the UIManager. Update ends the round as a win once the score
 * equals the number of coins placed, and loseLife ends it as a loss at zero lives; both freeze
 * play by setting the time scale to 0. Escape loads build index 0 at any time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    [SerializeField]
    private GameObject coinPrefab;
    
    [SerializeField]
    private GameObject enemyPrefab;

    [SerializeField]
    private Tilemap floors;

    private UIManager ui;


    private int score = 0;
    private int life = 4;
    private int coins = 0;

    // Start is called before the first frame update
    void Start()
    {
        ui = GameObject.Find("UIManager").GetComponent<UIManager>();

        if(ui == null)
        {
            Debug.Log("No UI componenet found in gm script");
        }
        
        // Set back to 1 because a finished round leaves the time scale at 0, and that value
        // carries across scene loads.
        Time.timeScale = 1;
        makeCoins();
        StartCoroutine(makeEnemy());
    }

    void Update()
    {
        // If floors has no tiles, coins stays 0 and this holds on the first frame, so the win
        // status appears at once.
        if(coins == score)
        {
            ui.UpdateStatus(true);
            Time.timeScale = 0;
        }

        
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene(0);
        }

    }


    



    void makeCoins()
    {
        foreach (var pos in floors.cellBounds.allPositionsWithin)
        {
            if (floors.HasTile(pos))
            {
                // The cell coordinates are used directly as the world position, giving one coin
                // per occupied cell.
                Instantiate(coinPrefab, pos, Quaternion.identity);
                coins++;
            }
        }
    }

    IEnumerator makeEnemy()
    {   
        int i = 0;
        // Runs for i = 0 to 5, spawning six enemies at the origin five seconds apart; the wait
        // uses scaled time, so it stalls while the time scale is 0.
        while(i <= 5)
        {
            Instantiate(enemyPrefab, new Vector3(0,0,0), Quaternion.identity);
            yield return new WaitForSeconds(5f);
            i++;
        }
        
    }
    public void loseLife()
    {
        // Starting from 4, the UI receives 3, 2, 1 and then 0, which shows the loss.
        life--;
        ui.UpdateLives(life);
        if(life == 0)
        {
            ui.UpdateStatus(false);
            Time.timeScale = 0;
        }
    }

    public void updateScore()
    {
        score++;
        ui.UpdateScore(score);
    }

    
}
