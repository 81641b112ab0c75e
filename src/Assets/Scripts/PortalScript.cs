/*
 * Scores and removes lemmings whose tag matches this portal's tag.
 */
using UnityEngine;

public class PortalScript : MonoBehaviour
{
    public GameObject levelController;

    void OnTriggerEnter(Collider other)
    {
        if(other.tag == gameObject.tag)
        {
            // Destroy waits until frame end, so disabling first stops further movement.
            other.GetComponent<LemmingScript>().enabled = false;
            other.GetComponent<LemmingScript>().Die();
            levelController.GetComponent<LevelControlScript>().addPoints(other.tag);
        }
    }
}
