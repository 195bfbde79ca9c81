using UnityEngine;

public class PlayerBulletController : MonoBehaviour
{
    // Start is called before the first frame update
    public int damage = 5;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnCollisionEnter2D(Collision2D collision) {
        // Bullets survive touching the player or other bullets; an Enemy hit also subtracts damage
        // from its health.
        if(collision.gameObject.tag != "Player" && collision.gameObject.tag != "Bullet") {
            Destroy(gameObject);
        }
        if(collision.gameObject.tag == "Enemy") {
          collision.gameObject.GetComponent<EnemyHealthController>().health -= damage;
		  Destroy(gameObject);
        }
    }
}
