/*
 * Fires bullets on left mouse or joystick button 0 once haveGun is true: each press spawns
 * bulletPrefab beside weaponPosition, on the side pmc.isLeft picks, sets its velocity, then starts
 * the camera shake.
 */
using UnityEngine;

public class WeaponController : MonoBehaviour
{
    public GameObject bulletPrefab;
    public Transform weaponPosition;
    public GameObject bulletShooted;
    public float shootSpeed; 
    public PlayerMovementController pmc;
    public CameraController cc;
    public Transform playerRotation;
    /// <summary>
    /// Starts false, so Shoot never runs until other code sets this.
    /// </summary>
    public bool haveGun = false;
    public float bulletOffset = 0.5f;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Fetched every frame from Camera.main, which replaces any cc set in the Inspector.
        cc = Camera.main.GetComponent<CameraController>();
        if (haveGun)
        {
            if (Input.GetKeyDown(KeyCode.Mouse0) || Input.GetKeyDown("joystick button 0"))
            {
                Shoot();
            }

        }
    }

    void Shoot()
    {
        if (pmc.isLeft)
        {
            // Facing left spawns bulletOffset to the weapon's left; weapon x 3, offset 0.5 gives x
            // 2.5.
            bulletShooted = Instantiate(bulletPrefab, new Vector2(weaponPosition.transform.position.x - bulletOffset, weaponPosition.transform.position.y), playerRotation.rotation);
            // The fixed step keeps the launch speed the same at any frame rate and timeScale.
            bulletShooted.GetComponent<Rigidbody2D>().velocity = transform.TransformDirection(Vector2.right * Time.fixedDeltaTime * shootSpeed * 100f);
        }
        else
        {
            bulletShooted = Instantiate(bulletPrefab, new Vector2(weaponPosition.transform.position.x + bulletOffset, weaponPosition.transform.position.y), playerRotation.rotation);
            // Both branches use transform's right; only the spawn side differs. shootSpeed 10 with
            // fixedDeltaTime 0.02 gives speed 20.
            bulletShooted.GetComponent<Rigidbody2D>().velocity = transform.TransformDirection(Vector2.right * Time.fixedDeltaTime * shootSpeed * 100f);
        }
        cc.isShakcing = true;


    }
}
