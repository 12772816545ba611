/*
 * Grid-maze player controller. Each frame, move reads the raw axes, with horizontal taking
 * priority, turns the sprite to face left or right, and proposes a direction. Two parallel rays,
 * offset 0.4 to either side, test one unit ahead against the walls mask, and the direction becomes
 * mv only when both are clear. FixedUpdate then moves the Rigidbody2D along mv, so the player
 * keeps going in the last accepted direction until a new one fits.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    [SerializeField]
	private float MoveSpeed = 10f;
    private Rigidbody2D rb;
    public Vector2 dir = Vector2.zero;

    public Vector2 mv;

    public LayerMask walls;

    bool isLeft = true;

    public Vector2 target;

    public Vector2 top_pos;
    public Vector2 bot_pos;

    [SerializeField]
    private Animator anim;


	private GameManager gm;

    // Start is called before the first frame update
    void Start()
    {
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
        if(gm == null)
        {
            Debug.Log("no gm attached to player");
        }
        rb = GetComponent<Rigidbody2D>();

        if(rb == null)
        {
            Debug.Log("rb is null");
        }
    }

    // Update is called once per frame
    void Update()
    {
        move();
    }

    

    void FixedUpdate()
    {
        
        // With MoveSpeed 10 and a 0.02 s fixed step, a unit mv moves the body 0.2 units per
        // physics step.
        rb.MovePosition(rb.position + mv * MoveSpeed * Time.fixedDeltaTime);


    }

    void move()
    {
        Vector2 newPos = transform.position;
        
        // Only a full deflection of ±1 counts as a request to move along that axis.
        if (Mathf.Abs(Input.GetAxisRaw("Horizontal")) == 1)
        {
            if (Input.GetAxisRaw("Horizontal") == 1 && isLeft == true)
            {
                // A 180 degree turn about Y mirrors the sprite; isLeft records the facing, so the
                // turn happens once per change of direction.
                transform.Rotate(0,180,0);
                isLeft = false;
            } else if (Input.GetAxisRaw("Horizontal") == -1 && !isLeft)
            {
                transform.Rotate(0,180,0);
                isLeft = true;
            }
            

            dir = new Vector2(Input.GetAxisRaw("Horizontal"), 0);
				// The animator receives |±1 × 10| = 10 while moving horizontally; vertical input
				// leaves the value unchanged.
				anim.SetFloat("moveSpeed", Mathf.Abs(Input.GetAxisRaw("Horizontal") * MoveSpeed));
            // Ray origins sit 0.4 above and below the centre for horizontal travel, and 0.4 left
            // and right for vertical travel, so a gap narrower than the body blocks the turn.
            top_pos = newPos + new Vector2(0,0.4f);
            bot_pos = newPos + new Vector2(0,-0.4f);
        } else if (Mathf.Abs(Input.GetAxisRaw("Vertical")) == 1)
        {
            dir = new Vector2(0, Input.GetAxisRaw("Vertical"));
            top_pos = newPos + new Vector2(0.4f,0);
            bot_pos = newPos + new Vector2(-0.4f,0);
        }


        RaycastHit2D hit = Physics2D.Raycast(top_pos, dir, 1, walls);
        RaycastHit2D hit2 = Physics2D.Raycast(bot_pos, dir, 1, walls);


        Debug.DrawRay(top_pos, dir, Color.green);
        Debug.DrawRay(bot_pos, dir, Color.green);

        // If either ray hits a wall, mv keeps its previous value and the player continues on its
        // current course; dir is retained, so the same turn is tested again on later frames.
        if (hit.collider == null && hit2.collider == null)
        {
            mv = dir;
        }
        
        
    }
}
