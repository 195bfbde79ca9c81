/*
 * Snaps the object's x and y to multiples of snapValue and forces z to depth every frame, in edit
 * mode as well.
 */
using UnityEngine;
[ExecuteInEditMode]

public class EditModeGridSnap : MonoBehaviour
{
    public float snapValue = 1;
    public float depth = 0;

    // Update is called once per frame
    void Update()
    {

        // Example: snapValue 0.5 gives inv 2, so x 1.3 becomes round(2.6) / 2 = 1.5.
        float inv = 1 / snapValue;
        float snappedX = Mathf.Round(transform.position.x * inv) / inv;
        float snappedY = Mathf.Round(transform.position.y * inv) / inv;
        float snappedZ = depth;
        transform.position = new Vector3(snappedX,snappedY,snappedZ);
    }
}
