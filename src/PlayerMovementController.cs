/*
 * Reads keyboard or gamepad input each frame to walk, jump and climb stairs for a 2D rigidbody
 * player. While the slow-time button is held, movement is multiplied by 1/timeSpeed, which cancels
 * the slower Time.deltaTime that TimeController causes by lowering Time.timeScale. TimePower runs
 * first in Update so every later step uses the current timeSpeed. The collision and trigger
 * callbacks keep isGrounded, inStair and gravityScale up to date, and the movement methods branch
 * on those values.
 */
using UnityEngine;

public class PlayerMovementController : MonoBehaviour
{
    public float speed;
    /// <summary>
    /// Must be assigned; TimePower reads its timeSpeed while the button is held.
    /// </summary>
    public TimeController tc;
    public float timeSpeed ;
    public Rigidbody2D rb;
    public bool isGrounded;
    public bool inStair = false;
    public float jumpForce = 2;
    public float stairsJumpSpeed = 50;

    public bool isLeft = false;
    [Tooltip("1 is the grounded speed, more is slower and less is faster")]
    public float brakeJumpFactor = 0.5f ;

    

    // Start is called before the first frame update
    void Start()
    {
        timeSpeed = 1;
        rb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        TimePower();
        MoveRight();
        MoveLeft();
        Jump();
        floatingEfectEraser();
        if(inStair) {
            Debug.Log("InStairs");
            UpStairs();
            DownStairs();
        }
        
       

    }
    void TimePower() {
        if(Input.GetKey(KeyCode.Mouse1) || Input.GetKey("joystick button 5")) {
            // Example: with timeSpeed 0.5, timeScale halves deltaTime, and the 1/timeSpeed factor
            // in movement doubles it back.
            timeSpeed = tc.timeSpeed;
        }
        else {
            timeSpeed = 1;
        }
    }
    void MoveRight() {
        if(Input.GetKey(KeyCode.D) || Input.GetAxisRaw("Horizontal") == 1) {
            transform.rotation = new Quaternion(0,0,0,0);
             if(isGrounded) {
          transform.Translate(new Vector2(1,0)*Time.deltaTime  * speed  * 1/timeSpeed);
             }
             else {
                // In the air, speed is divided by brakeJumpFactor, so a factor of 0.5 moves the
                // player at twice the grounded speed.
                transform.Translate(new Vector2(1,0)*Time.deltaTime  * (speed * (1/brakeJumpFactor))  * 1/timeSpeed);
             }
              isLeft = false;    
         }
    }
    void MoveLeft() {
         if(Input.GetKey(KeyCode.A) || Input.GetAxisRaw("Horizontal") == -1) {
              // Movement below still uses local +x; this rotation turns that direction to the
              // left.
              transform.rotation = new Quaternion(0,-180,0,0);
             if(isGrounded) {
          transform.Translate(new Vector2(1,0)*Time.deltaTime  * speed * 1/timeSpeed);
             }
            else {
                 transform.Translate(new Vector2(1,0)*Time.deltaTime  * (speed * (1/brakeJumpFactor)) * 1/timeSpeed);
             }
             isLeft = true;
         }
    }
    void Jump() {
        if(Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown("joystick button 1")) {
            if(inStair) {
                // On stairs a jump is a single upward Translate step instead of a force.
                transform.Translate(new Vector2(0,1)*Time.deltaTime  * stairsJumpSpeed * 1/timeSpeed);
            }
            else if(isGrounded) {
            // Cleared before the impulse so the air-speed and gravity logic switch at once;
            // OnCollisionStay2D sets it again on touching Ground.
            isGrounded = false;
                // The impulse takes the fixed step, not this frame's time. At timeScale 0.6 or above
                // it is not compensated; below that it is scaled by 1/timeSpeed.
                if(Time.timeScale >= 0.6f) {
                  // Example with fixedDeltaTime 0.02, timeScale 1 and jumpForce 2: 0.02 × 1 × 100
                  // × 2 gives an impulse of 4.
                  rb.AddForce(new Vector2(0,1) * Time.fixedDeltaTime * Time.timeScale * 100 * jumpForce,ForceMode2D.Impulse);   
                }
                else {
                 rb.AddForce(new Vector2(0,1) * Time.fixedDeltaTime * Time.timeScale * 100 * jumpForce * (1/timeSpeed),ForceMode2D.Impulse);   
                }
            }

        }
    }
    void UpStairs() {
        if(Input.GetKey(KeyCode.W) || Input.GetAxisRaw("Vertical") == 1) {
          transform.Translate(new Vector2(0,1)*Time.deltaTime  * speed * 1/timeSpeed);
        }
    }
    void DownStairs() {
        if(Input.GetKey(KeyCode.S) || Input.GetAxisRaw("Vertical") == -1) {
          transform.Translate(new Vector2(0,-1)*Time.deltaTime  * speed * 1/timeSpeed);
        }
    }
     /// <summary>
     /// Once airborne and not on stairs, gravity rises to 4 when upward velocity drops below 0.5,
     /// including any fall, for a quicker descent. Landing resets it to 1.
     /// </summary>
     void floatingEfectEraser() {
         if(!isGrounded)

            if(rb.velocity.y < 0.5 && !inStair) {
                rb.gravityScale = 4;
            }
        
    }
    void OnTriggerEnter2D(Collider2D collision) {
        if(collision.gameObject.tag == "Stairs") {
            // Zeroing velocity and gravity holds the player in place, so on stairs they move only
            // through UpStairs and DownStairs.
            rb.velocity = new Vector2(0,0);
            rb.gravityScale = 0;
            inStair = true;
        }
    }

    void OnTriggerExit2D(Collider2D collision) {
        if(collision.gameObject.tag == "Stairs") {
          // Normal gravity returns on leaving the stairs.
          rb.gravityScale = 1;
          inStair = false;
        }
    }
    void OnCollisionStay2D(Collision2D collision) {
        // Standing on an object tagged Bullet also counts as ground.
        if(collision.gameObject.tag == "Ground" || collision.gameObject.tag == "Bullet") {
            isGrounded = true;
            rb.gravityScale = 1;
        }
    }
    void OnCollisionExit2D(Collision2D collision) {
        // Only leaving Ground clears isGrounded; leaving a Bullet leaves it set.
        if(collision.gameObject.tag == "Ground") {
            isGrounded = false;
        }
    }
}
