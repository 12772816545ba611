// Stand-in for the A* Pathfinding package's AIPath: it heads straight for its target, through walls.
using UnityEngine;

namespace Pathfinding;

public class AIPath : MonoBehaviour
{
    public Transform target;
    public float maxSpeed = 1;
    public Vector3 desiredVelocity;

    void Update()
    {
        var way = target.position - transform.position;
        desiredVelocity = way.magnitude > 0 ? way * (maxSpeed / way.magnitude) : default;
        transform.position = Vector3.MoveTowards(transform.position, target.position, maxSpeed * Time.deltaTime);
    }
}
