/*
 * On the first Player entry, shows finalSpot, hides the second child's skinned mesh and the map
 * marker, and raises OnPickingPosition. The once flag blocks any later entries.
 */
using UnityEngine;

public class PickUpHandler : MonoBehaviour {

    public GameObject finalSpot;
    public delegate void PickUpPerson();
    public static event PickUpPerson OnPickingPosition;
    public GameObject mapPoint;
    bool once;

    void OnTriggerEnter(Collider other)
    {
        if(other.tag.Equals("Player") && !once)
        {
            once = true;
            finalSpot.SetActive(true);
            transform.GetChild(1).GetComponent<SkinnedMeshRenderer>().enabled = false;
            mapPoint.SetActive(false);
            if(OnPickingPosition != null)
            {
                OnPickingPosition();
            }
        }
    }
}
