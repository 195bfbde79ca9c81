/*
 * Enemy that walks toward a player found inside its detection circle and fires missiles once close
 * enough, limited by a cooldown timer. Each frame Search turns the enemy around if the player is
 * behind it. It then walks while the player is farther than AproachDistance, or shoots when
 * actualTime has reached coolDown. Recharge then advances the timer.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour
{
	public LayerMask playerMask;
    public GameObject missile;
    public GameObject missileShooted;
    public Transform shootPoint;
	public Collider2D overlapContent;
	public float detectionRadius = 0.5f;
	public Transform backDetector;
    
	public float shootSpeed = 0.5f;
	public float coolDown = 1;
	public float actualTime = 1;

	public float speed = 0.5f;
	public float AproachDistance = 0.5f;
	public float direction = 180;

	public int isRigt = 1;

    // Start is called before the first frame update
    void Start()
    {
    
    }

    // Update is called once per frame
    void Update()
    {
		Search();
    }
	private void Search() {
		// A player on the line from this enemy to backDetector counts as behind it, so the sign of
		// isRigt flips and the rotation below turns the enemy around.
		if(Physics2D.Linecast(gameObject.transform.position,backDetector.position,playerMask)) {
            isRigt *=-1;
        }
        if(isRigt == -1) {
			transform.rotation = new Quaternion(0,180,0,0);
		}	
		else if(isRigt == 1){
			transform.rotation = new Quaternion(0,0,0,0);
		}
		
		// This is an assignment, not a comparison: the found collider is stored and tested for
		// non-null.
		if(overlapContent = Physics2D.OverlapCircle(gameObject.transform.position,detectionRadius,playerMask)){
			if(Vector2.Distance(overlapContent.transform.position,gameObject.transform.position) > AproachDistance) {
				// The enemy moves along local x at -speed per second, so its direction follows the
				// current rotation.
				transform.Translate(new Vector2(1,0)*Time.deltaTime  * -speed);
			}
			else if(actualTime >= coolDown) {
				missileShooted = Instantiate(missile,new Vector2(shootPoint.position.x,shootPoint.position.y),transform.rotation);
				// The fixed step keeps the velocity the same at any frame rate and timeScale:
				// 0.02 × 0.5 × 100 = 1.
				missileShooted.GetComponent<Rigidbody2D>().velocity = transform.TransformDirection(Vector2.right * Time.fixedDeltaTime * shootSpeed * 100);
			   // Setting the timer to zero starts the cooldown; Recharge adds deltaTime until it
			   // passes coolDown.
			   actualTime = 0;
			}
			
		}
		

		Recharge();
	
	}
	void Recharge() {
		// Counting stops once the timer is past coolDown, so it stays bounded just above that
		// value.
		if(actualTime <= coolDown ) {
			actualTime += Time.deltaTime;
		}
	}
	/// <summary>
	/// Draws the detection circle and the back-detection line in the editor.
	/// </summary>
	void OnDrawGizmos() {
		Gizmos.DrawWireSphere(gameObject.transform.position,detectionRadius);
		Gizmos.DrawLine(gameObject.transform.position,backDetector.position);
	}
}
