/*
 * Finds the GameManager by name at Start; when a Player-tagged collider enters its trigger, it
 * takes one life and moves this enemy back to the origin, where enemies spawn.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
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
            gm.loseLife();
            this.transform.position = new Vector3(0,0,0);
        }
    }
}
