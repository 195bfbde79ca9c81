/*
 * Runs slow motion while the right mouse button or joystick button 5 is held. On press it sets
 * Time.timeScale to timeSpeed. While held it tints the camera background and drains Stamina each
 * frame. On release it restores timeScale 1 and the background colour. Stamina refills whenever
 * slow motion is off and is shown on the slider named StaminaBar.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeController : MonoBehaviour
{
    // Start is called before the first frame update
    public HealthController hc;
    public Camera camera;
	public Slider StaminaUI;
    [Range(0.0f,1.0f)]
    public float timeSpeed = 0.5f;
	public float MaxStamina = 2;
    /// <summary>
    /// Start overwrites this with MaxStamina.
    /// </summary>
    public float Stamina = 5;
	public bool isActive = false;
    public float staminaOverfloadDamage = 0.01f;
    
    void Start()
    {
       camera = Camera.main;
	   Stamina = MaxStamina;
	   StaminaUI = GameObject.Find("StaminaBar").GetComponent<Slider>();
	   StaminaUI.maxValue = MaxStamina;
    }

    // Update is called once per frame
    void Update()
    {
        StaminaUI.value = Stamina;
        if(Input.GetKeyDown(KeyCode.Mouse1) || Input.GetKeyDown("joystick button 5")) {
            Time.timeScale = timeSpeed;
            isActive = true;
        }
        if(Input.GetKey(KeyCode.Mouse1) || Input.GetKey("joystick button 5")) {
            camera.backgroundColor = new Color32(84,75,58,0);
            // Damage to hc applies only while Stamina is below zero; the drain below runs only
            // while it is above zero.
            if(Stamina < 0) {
                hc.health -= staminaOverfloadDamage;
            }
            else {
                if(Stamina > 0){
                     // The drain is fixed per frame, not per second: a MaxStamina of 2 lasts 200
                     // frames, about 3.3 s at 60 frames per second.
                     Stamina -= 0.01f;
                 }
            }
           
        }
        if(Input.GetKeyUp(KeyCode.Mouse1) || Input.GetKeyUp("joystick button 5")) {
            Time.timeScale = 1;
            isActive = false;
            camera.backgroundColor = new Color32(81,81,81,0);
        }

        RechargeStamina();
    }

    void RechargeStamina() {
		if(!isActive) {
			// The refill is also 0.01 per frame and stops once Stamina reaches MaxStamina.
			if(Stamina < MaxStamina)
                Stamina += 0.01f ;
		}
		
	}
}
