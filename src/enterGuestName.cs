/*
 * Copies the typed guest name into the shared user data and then clears the field.
 */
using TMPro;
using UnityEngine;

public class enterGuestName : MonoBehaviour
{
    public TMP_InputField _GuestName;

    public void updateGuestName()
    {
        globalConfigInstance.instance.gc.userData.userName = _GuestName.text;
        _GuestName.text = "";
    }
}
