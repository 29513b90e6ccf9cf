/*
 * Shows the local voice's mute state in a label every frame, toggles it with the M key and then
 * asks the user display to refresh.
 */
using Normal.Realtime;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class avatarMuteControl : MonoBehaviour
{
    public RealtimeAvatarVoice myVoice;

    public TextMeshProUGUI uiStatus;

    public userDisplayUpdater userDisplayUpdate;

    void Update()
    {
        if (myVoice.mute)
        {
            uiStatus.text = "Mute Status: Muted (Press [M] To Change)";
        }
        else
        {
            uiStatus.text = "Mute Status: Not Muted (Press [M] To Change)";
        }

        // The label is written before the toggle, so it shows the new state from the next frame
        // on.
        if (Input.GetKeyDown(KeyCode.M))
        {
            myVoice.mute = !myVoice.mute;
            userDisplayUpdate.updateDisplay();
        }
    }
}
