using UnityEngine;
using UnityEngine.UI;

public class HealthController : MonoBehaviour
{
    public Slider HealthUI;
    public float health = 100;
    

    // Start is called before the first frame update
    void Start()
    {
		// Requires an object named HealthBar; the starting health becomes the slider maximum.
		HealthUI = GameObject.Find("HealthBar").GetComponent<Slider>();
		HealthUI.maxValue = health;
    }

    // Update is called once per frame
    void Update()
    {
		HealthUI.value = health;
        // Strictly below zero, so health exactly 0 keeps the player alive.
        if(health < 0) {
            Destroy(gameObject);
        }
    }
}
