/*
 * Displays lives, score and the end-of-round message for GameManager. UpdateLives swaps which life
 * sprite is active for each count from 3 down to 0, UpdateScore rewrites the score label, and
 * UpdateStatus sets and reveals the win or lose text.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;


public class UIManager : MonoBehaviour
{

    [SerializeField]
    private GameObject[] lives_sprite;
    [SerializeField]
    private Text score_text;

    [SerializeField]
    private Text status_text;


    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void UpdateLives(int lives)
    {

        // Each step hides the sprite shown for the previous count and shows the next one: 3 shows
        // index 4, 2 shows 3, 1 shows 1 and 0 shows 0. The array needs at least six entries, and
        // any other count changes nothing.
        if (lives == 3)
        {
            lives_sprite[5].SetActive(false);
            lives_sprite[4].SetActive(true);
        } else if( lives == 2)
        {
            lives_sprite[4].SetActive(false);
            lives_sprite[3].SetActive(true);
        } else if( lives == 1)
        {
            lives_sprite[3].SetActive(false);
            lives_sprite[1].SetActive(true);
        } else if( lives == 0)
        {
            lives_sprite[1].SetActive(false);
            lives_sprite[0].SetActive(true);
        }
        
       
    }

    public void UpdateScore(int score)
    {
        score_text.text = "Score\n" + score.ToString();
    }

    public void UpdateStatus(bool did_win)
    {
        if (did_win == false)
        {
            status_text.text = "GAME OVER\nYOU LOSE!";
        } else if (did_win == true)
        {
            status_text.text = "GAME OVER\nYOU Win!";
        }
        // Both the Text component and its GameObject are enabled, so the message appears whichever
        // of the two was hidden in the scene.
        status_text.enabled = true;
        
        status_text.gameObject.SetActive(true);
    }


}
