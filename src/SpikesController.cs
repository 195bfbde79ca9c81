using UnityEngine;

public class SpikesController : MonoBehaviour
{
    public GameObject player;
    public int damage;
    public CameraController cc;
    // Start is called before the first frame update
    void Start()
    {
		cc = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraController>();
    }

    // Update is called once per frame
    void Update()
    {
        // Looked up every frame so that a respawned player is the one damaged.
        player = GameObject.FindGameObjectWithTag("Player");     
    }

     void OnCollisionEnter2D(Collision2D collision) {
        // Damage applies once per contact start, not while the player keeps touching.
        if(collision.gameObject.tag == "Player") {
            player.GetComponent<HealthController>().health -= damage;
            cc.isShakcing = true;
        }
    }
}
