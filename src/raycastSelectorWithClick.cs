/*
 * Each frame, casts a ray 500 units straight ahead of this transform. On a left mouse press, it
 * fires the interaction event of a hit interactable that lists this selector's interaction type.
 */
using UnityEngine;

[AddComponentMenu("JumpLoom/Camera/Raycast Selector With Click")]
public class raycastSelectorWithClick : MonoBehaviour
{

    public interaction myInteractionType;

    private void Start()
    {
        // With no RealtimeView the selector stays enabled, so it also works on objects that are
        // not networked.
        if(GetComponent<Normal.Realtime.RealtimeView>() != null)
        {
            if(!GetComponent<Normal.Realtime.RealtimeView>().isOwnedLocally)
            {
                enabled = false;
            }
        }
    }


    // Update is called once per frame
    void Update()
    {
        Debug.DrawRay(transform.position, transform.forward * 500, Color.red);

        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.forward, out hit, 500) )
        {
            Debug.Log("HIT: " + hit.transform.name);

            // RaycastHit.transform is the hit rigidbody's transform, or the collider's if there is
            // no rigidbody, so the interactable must sit on that object.
            if(hit.transform.GetComponent<interactable>() != null)
            {

                Debug.Log("HIT INTERACTABLE: " + hit.transform.name);

                if (hit.transform.GetComponent<interactable>().myInteractions.Contains(myInteractionType))
                {
                    Debug.Log("HIT CONTAINS INTERACTABLE: " + hit.transform.name);

                    // GetMouseButtonDown is true only on the frame the press starts, so holding
                    // the button fires the event once.
                    if (Input.GetMouseButtonDown(0))
                    {
                        hit.transform.GetComponent<interactable>().interactionEvent.Invoke();
                    }                    
                }            
            }
        }
    }

}
