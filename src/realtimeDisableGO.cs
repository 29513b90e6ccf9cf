/*
 * Deactivates this GameObject on copies owned by other clients, judged by the RealtimeView on this
 * object or else on a parent. If neither is found, it stays active and logs a message.
 */
using UnityEngine;

public class realtimeDisableGO : MonoBehaviour
{

    // Start is called before the first frame update
    private void Start()
    {
        if(GetComponent<Normal.Realtime.RealtimeView>() != null)
        {
            if (!GetComponent<Normal.Realtime.RealtimeView>().isOwnedLocally)
            {
                gameObject.SetActive(false);
            }
        }
        else if(GetComponentInParent<Normal.Realtime.RealtimeView>() != null)
        {
            // This branch runs only when this object has no view, so in practice it checks a
            // parent.
            if (!GetComponentInParent<Normal.Realtime.RealtimeView>().isOwnedLocally)
            {
                gameObject.SetActive(false);
            }
        }
        else
        {
            Debug.Log("Can't Figure Out Who Owns This.");
        }
    }
}
