/*
 * Mirrors the sprite horizontally to face the AIPath's desired x velocity; within ±0.01 the
 * previous facing is kept, so small jitter does not flip it.
 */
using UnityEngine;

public class EnemyGFX : MonoBehaviour
{
    
    public Pathfinding.AIPath path;
    // Update is called once per frame
    void Update()
    {
        if (path.desiredVelocity.x >= 0.01f)
        {
            transform.localScale = new Vector3(1f,1f,1f);
        }else if (path.desiredVelocity.x <= -0.01f)
        {
            transform.localScale = new Vector3(-1f,1f,1f);
        }
    }
}
