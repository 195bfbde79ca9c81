using UnityEngine;

public class SceneController : MonoBehaviour
{
    public GameObject playerPrefab;
	public GameObject spawner;
    // Start is called before the first frame update
    void Start()
    {
      
    }

    // Update is called once per frame
    void Update()
    {
        // Spawns a player from the prefab on any frame with no Player-tagged object; this is how
        // respawn happens.
        if(!GameObject.FindGameObjectWithTag("Player")) {
            Instantiate(playerPrefab);
        }
    }
}
