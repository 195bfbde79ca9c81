using UnityEngine;

public class EnemyHealthController : MonoBehaviour
{    public CameraController cc;
    public int health = 20;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Triggers camera shake on death; cc must be assigned in the inspector.
        if(health <= 0) {
            Destroy(gameObject);
            cc.isShakcing = true;
        }
    }
}
