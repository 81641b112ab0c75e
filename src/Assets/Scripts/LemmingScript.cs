/*
 * Moves a lemming each frame through its CharacterController along a stored direction scaled by
 * speed; signs replace that direction via velChange or relocate the lemming via teleport, and kill
 * walls or portals end it via Die.
 */
using UnityEngine;

public class LemmingScript : MonoBehaviour
{
    private CharacterController m_Controller;

    public float lemmingSpeed = 5f;
    public Quaternion lemmingRotation;
    public Vector3 lemmingVelocity;
    public bool teleported;

    void Awake()
    {
        m_Controller = gameObject.GetComponent<CharacterController>();
        lemmingRotation = new Quaternion(0, 0, 0, 0);
        // Starts moving along +Z until a sign replaces the direction.
        lemmingVelocity = new Vector3(0, 0, 1);
    }

    // Update is called once per frame
    void Update()
    {
        m_Controller.Move(lemmingVelocity * Time.deltaTime * lemmingSpeed);
    }

    public void rotChange(float rotX, float rotY, float rotZ)
    {
        Debug.Log("Rotation Engaged");
        lemmingRotation = new Quaternion(lemmingRotation.x + rotX, lemmingRotation.y + rotY, lemmingRotation.z + rotZ, 1);
        gameObject.transform.rotation = lemmingRotation;
    }

    public void velChange(Vector3 velChange)
    {
        lemmingVelocity = velChange;
    }

    public void teleport(Vector3 position)
    {
        Debug.Log(position);
        // Once set, the flag makes further calls do nothing until it is cleared elsewhere.
        if (!teleported)
        {
            // The controller is disabled while the position is written so the direct transform
            // change takes effect instead of being overridden by the controller.
            gameObject.GetComponent<CharacterController>().enabled = false;
            gameObject.transform.position = position;
            teleported = true;
            gameObject.GetComponent<CharacterController>().enabled = true;
        }
    }

    public void Die()
    {
        Destroy(gameObject);
    }
}
