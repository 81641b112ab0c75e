/*
 * Turns a sign into one of three kinds chosen by changeSign: Vertical and Horizontal redirect
 * lemmings along fixed axes by colour as they leave its trigger, and Transporter pairs it with
 * another transporter sign so leaving lemmings jump to the partner's stored portal point. Pairing
 * is kept symmetric, with both signs pointing at each other, and switching either to a direction
 * sign clears both links. The portal point object is tagged Portals only while the sign is a
 * Transporter, which is what the item placer counts.
 */
using UnityEngine;

public class SignScript : MonoBehaviour
{
    public GameObject signifier;
    public Material verticalMat;
    public Material horiMat;
    public Material transMat;

    /// <summary>
    /// Horizontal sends green toward -X and purple toward +X; vertical sends green toward -Z and
    /// purple toward +Z.
    /// </summary>
    Vector3 greenHorizontal = new Vector3(-1, 0, 0);
    Vector3 purpleHorizontal = new Vector3(1, 0, 0);

    Vector3 greenVertical = new Vector3(0, 0, -1);
    Vector3 purpleVertical = new Vector3(0, 0, 1);

    Vector3 currentGreen = Vector3.zero;
    Vector3 currentPurp = Vector3.zero;

    /// <summary>
    /// Null until changeSign first runs, and while null, trigger exits do nothing.
    /// </summary>
    string currentType;

    public GameObject partnerPortal;
    public GameObject[] partnerPortals;
    public GameObject portalPositionObj;
    public Vector3 portalPosition;

    void Awake()
    {
        // Cached once, so moving the portal point object later does not change where partners send
        // lemmings.
        portalPosition = portalPositionObj.transform.position;
    }

    void OnTriggerExit(Collider other)
    {
        if (currentType != null)
        {
            switch (currentType)
            {
                case "Vertical":
                    switch (other.tag)
                    {
                        case "Green":
                            {
                                other.gameObject.GetComponent<LemmingScript>().velChange(currentGreen);
                                break;
                            }

                        case "Purp":
                            {
                                other.gameObject.GetComponent<LemmingScript>().velChange(currentPurp);
                                break;
                            }
                    }
                    break;
                case "Horizontal":
                    switch (other.tag)
                    {
                        case "Green":
                            {
                                other.gameObject.GetComponent<LemmingScript>().velChange(currentGreen);
                                break;
                            }

                        case "Purp":
                            {
                                other.gameObject.GetComponent<LemmingScript>().velChange(currentPurp);
                                break;
                            }
                    }
                    break;
                // Without a partner a transporter sign leaves the lemming unchanged; with one,
                // teleport moves it to the partner's cached point.
                case "Transporter":
                    if(partnerPortal != null)
                    {
                        Debug.Log("Portaled");
                        other.GetComponent<LemmingScript>().teleport(partnerPortal.GetComponent<SignScript>().portalPosition);
                    }
                    break;
            }
        }
    }

    public void changeSign(string signChange)
    {
        if (signChange != null)
        {
            switch (signChange)
            {
                case "Vertical":
                    signifier.GetComponent<MeshRenderer>().material = verticalMat;
                    currentGreen = greenVertical;
                    currentPurp = purpleVertical;
                    // Untagging stops this sign counting toward the item placer's portal limit.
                    portalPositionObj.tag = "Untagged";
                    // Clears the link on both sides so the former partner no longer teleports
                    // lemmings here.
                    if(partnerPortal != null)
                    {
                        partnerPortal.GetComponent<SignScript>().partnerPortal = null;
                        partnerPortal = null;
                    }
                    break;

                case "Horizontal":
                    signifier.GetComponent<MeshRenderer>().material = horiMat;
                    // Only the horizontal case resets the indicator rotation to identity.
                    signifier.GetComponent<Transform>().rotation = new Quaternion(0, 0, 0, 1);
                    currentPurp = purpleHorizontal;
                    currentGreen = greenHorizontal;
                    portalPositionObj.tag = "Untagged";
                    if (partnerPortal != null)
                    {
                        partnerPortal.GetComponent<SignScript>().partnerPortal = null;
                        partnerPortal = null;
                    }
                    break;

                case "Transporter":
                    signifier.GetComponent<MeshRenderer>().material = transMat;
                    // Every other sign currently typed Transporter becomes the partner; with
                    // several, the last one found wins, and each one found is pointed back at this
                    // sign.
                    partnerPortals = GameObject.FindGameObjectsWithTag("Sign");
                    portalPositionObj.tag = "Portals";

                    if (partnerPortals.Length >= 0)
                    {
                        foreach(GameObject portal in partnerPortals)
                        {
                            // This sign's own currentType still holds the old value here because
                            // it is assigned only after the switch, and the sign is skipped
                            // anyway.
                            if (portal != this.gameObject)
                            {
                                switch (portal.GetComponent<SignScript>().currentType)
                                {
                                    case "Horizontal":
                                        break;

                                    case "Vertical":
                                        break;

                                    case "Transporter":
                                        {
                                            partnerPortal = portal;
                                            partnerPortal.GetComponent<SignScript>().partnerPortal = this.gameObject;
                                        }
                                        break;
                                }
                            }
                        }
                    }
                    break;
            }
        }

        // Assigned for any name, including ones no case handles such as None; those names change
        // nothing else, and trigger exits then match no branch.
        currentType = signChange;
    }
}
