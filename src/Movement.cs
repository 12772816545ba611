using UnityEngine;

public class Movement : MonoBehaviour
{

    public float speed = 5.0f;
    public Transform target;
    
    public LayerMask stopMove;

    public bool catchUP;

    // Start is called before the first frame update
    void Start()
    {
        // Unparents the target so it stays put while this object moves toward it.
        target.parent = null;
    }

    // Update is called once per frame
    void Update()
    {
        if(!catchUP)
        {
            move();
            // One grid step per physics tick: catchUP blocks further input until FixedUpdate
            // clears it.
            catchUP = true;
        }
        
        
    }
    void FixedUpdate()
    {
        //Move enemy to new position
        transform.position = Vector3.MoveTowards(transform.position, target.position, speed * Time.deltaTime);
        if (catchUP == true)
        {
            catchUP = false;
            
        }
    
    }

    void move()
    {
        //Move enemy to new position
        transform.position = Vector3.MoveTowards(transform.position, target.position, speed * Time.deltaTime);


        // Only full raw axis input of +1 or -1 counts, and horizontal wins over vertical.
        if (Mathf.Abs(Input.GetAxisRaw("Horizontal")) == 1)
        {
            moveTarget(new Vector3(Input.GetAxisRaw("Horizontal"), 0, 0));
        }else if (Mathf.Abs(Input.GetAxisRaw("Vertical")) == 1)
        {
            moveTarget(new Vector3(0, Input.GetAxisRaw("Vertical"), 0));
        }


    }

    void moveTarget(Vector3 dir)
    {
        //if there isn't anything in front of the target
        if (!Physics2D.OverlapCircle(target.position + dir, 0.3f, stopMove) )
        {
            target.position += dir;
        }
    }
}
