/*
 * Moves the camera to the object tagged Player each frame, with z held at -10, unless a shake is
 * running. When another script sets isShakcing, the camera jitters around its last resting
 * position for TimeAmount seconds and then snaps back.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{

	public GameObject playerPosition;
	public Vector3 initialPosition;
	public float  shakeAmount =1;
	public float  currentTime = 0;
	public float TimeAmount = 1;
	public bool isShakcing = false;
	
    // Start is called before the first frame update
    void Start()
    {
      
    }

    // Update is called once per frame
    void Update()
    {
		// The player is looked up every frame, so a respawned player is followed too; when none
		// exists the follow step is skipped.
		playerPosition = GameObject.FindGameObjectWithTag("Player");
		if(isShakcing) {
			if(currentTime <TimeAmount) {
				transform.localPosition = initialPosition + Random.insideUnitSphere*shakeAmount;
				currentTime+= Time.deltaTime;
			}
			else {
				transform.localPosition = initialPosition;
				isShakcing = false;
			}
		
		}
		else {
			// The resting position is stored only while not shaking, so the shake offsets from
			// where the camera last stood.
			initialPosition = gameObject.transform.localPosition;
        	if(playerPosition) transform.position = new Vector3 (playerPosition.transform.position.x,playerPosition.transform.position.y,-10);
			currentTime = 0;

		}
    }

}
