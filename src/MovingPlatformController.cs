/*
 * Moves the platform along world x or y at speed and reverses it on entering a trigger tagged
 * PlatfromStop. While the player touches the platform, the player is parented to it so it rides
 * along.
 */
using UnityEngine;

public class MovingPlatformController : MonoBehaviour
{
    public float speed = 0.5f;
	public bool vertical = false;

    // Start is called before the first frame update
    void Start()
    {
        
    }


    // Update is called once per frame
    void Update()
    {
        if(vertical) {
			transform.Translate(new Vector2(0,1)*Time.deltaTime  * speed);
		}
		else {
			transform.Translate(new Vector2(1,0)*Time.deltaTime  * speed);
		}
        
    }


    void OnTriggerEnter2D(Collider2D collision) {
         if(collision.tag == "PlatfromStop") {
           // Negating speed reverses the direction and keeps the same magnitude.
           speed *=-1;
         }
      
    }

    void OnCollisionStay2D(Collision2D collision) {
        
        if(collision.transform.tag == "Player") {
          // As a child of the platform, the player moves with each Translate of the platform.
          collision.gameObject.transform.parent = gameObject.transform;
         }
    }
    void OnTriggerStay2D(Collider2D collision) {
       
    }

    void OnCollisionExit2D(Collision2D other) {
        if(other.transform.tag == "Player") {
            // Detaching the player on exit returns them to world-space movement.
            other.transform.parent = null;
        }
    }

    
}
