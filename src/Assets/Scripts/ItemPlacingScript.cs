/*
 * On left click, raycasts from the main camera through the cursor and hands the equipped item
 * name, set by newItem, to any Sign hit.
 */
using UnityEngine;

public class ItemPlacingScript : MonoBehaviour
{
    public string currentlyEquipped = "None";
    public GameObject[] portalsPlaced;
    public int maxPortals = 2;

    void Update()
    {
        if(Input.GetMouseButtonDown(0))
        {
            portalsPlaced = GameObject.FindGameObjectsWithTag("Portals");

            RaycastHit hitInfo;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hitInfo))
            {
                if (hitInfo.collider.CompareTag("Sign"))
                {
                    // With the default limit of 2, once two Portals-tagged objects exist, clicks
                    // with Transporter equipped are ignored, even on a sign that already is one.
                    if (portalsPlaced.Length >= maxPortals && currentlyEquipped == "Transporter")
                    {
                        return;
                    }
                    hitInfo.collider.gameObject.GetComponent<SignScript>().changeSign(currentlyEquipped);
                }
            }
        }
    }

    public void newItem(string itemName)
    {
        currentlyEquipped = itemName;
    }
}
