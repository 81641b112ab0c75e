/*
 * Makes any object entering this trigger run its lemming Die method.
 */
using UnityEngine;

public class KillWallScript : MonoBehaviour
{

    void OnTriggerEnter(Collider other)
    {
        other.gameObject.GetComponent<LemmingScript>().Die();
    }
}
