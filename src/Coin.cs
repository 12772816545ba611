/*
 * Collectible coin: on Start it finds the GameManager object by name, and when a collider tagged
 * Player enters its trigger it adds one point and destroys itself.
 */
using UnityEngine;

public class Coin : MonoBehaviour
{
	private GameManager gm;
    // Start is called before the first frame update
    void Start()
    {
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
        if(gm == null)
        {
            Debug.Log("no gm attached to enemy");
        }
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            gm.updateScore();
            Destroy(this.gameObject);
        }
    }
}
