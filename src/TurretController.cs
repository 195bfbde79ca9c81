using UnityEngine;

public class TurretController : MonoBehaviour
{
	public LayerMask playerMask;
    public GameObject missile;
    public GameObject missileShooted;
    public Transform shootPoint;

	public float detectionRadius = 0.5f;
    
	public float shootSpeed = 0.5f;
	public float coolDown = 1;
	public float actualTime = 1;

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
		// Fires whenever any player is inside detectionRadius and the cooldown has elapsed; the
		// turret never moves or turns.
		if(Physics2D.OverlapCircle(gameObject.transform.position,detectionRadius,playerMask)){
			
			if(actualTime >= coolDown) {
				missileShooted = Instantiate(missile,new Vector2(shootPoint.position.x,shootPoint.position.y),transform.rotation);
				// Same launch formula as the enemy: the fixed step keeps the launch value from
				// changing with frame rate or slow time.
				missileShooted.GetComponent<Rigidbody2D>().velocity = transform.TransformDirection(Vector2.right * Time.fixedDeltaTime * shootSpeed * 100);
			   actualTime = 0;
			}
			
		}
		

		Recharge();
	
	}
	void Recharge() {
		if(actualTime <= coolDown ) {
			actualTime += Time.deltaTime;
		}
	}
	void OnDrawGizmos() {
		Gizmos.DrawWireSphere(gameObject.transform.position,detectionRadius);
	}
}
