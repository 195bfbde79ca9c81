/*
 * Missile that, on hitting the player, subtracts damage from the player's HealthController and
 * starts the camera shake. It is destroyed on hitting anything except an enemy.
 */
using UnityEngine;

public class EnemyMissile : MonoBehaviour
{
    public GameObject player;
    public int damage;
    public CameraController cc;

    // Start is called before the first frame update
    void Start()
    {
       player = GameObject.FindGameObjectWithTag("Player");
	   // A camera tagged MainCamera that carries a CameraController must exist when the missile
	   // spawns.
	   cc = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraController>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnCollisionEnter2D(Collision2D collision) {
        if(collision.gameObject.tag != "Player" && collision.gameObject.tag != "Enemy") {
            Destroy(gameObject);
        }
		else if(collision.gameObject.tag == "Player") {
			collision.gameObject.GetComponent<HealthController>().health -= damage;
			Destroy(gameObject);
			cc.isShakcing = true;
			
		}
    }
}
