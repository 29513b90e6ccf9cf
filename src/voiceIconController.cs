/*
 * Shows one of three voice icons for a user each frame. Muted takes priority, and otherwise
 * speaking or not speaking is set by the avatar's voice volume.
 */
using Normal.Realtime;
using UnityEngine;
using UnityEngine.UI;

public class voiceIconController : MonoBehaviour
{

    public userDisplayUpdater displayUpdater;
    public RealtimeAvatarVoice avatarVoice;


    public GameObject userSpeaking;
    public GameObject userNotSpeaking;
    public GameObject userMuted;

    // Update is called once per frame
    void Update()
    {
        if(displayUpdater.micMuted)
        {
            userMuted.SetActive(true);
            userSpeaking.SetActive(false);
            userNotSpeaking.SetActive(false);
        }
        else
        {
            // The threshold is 0.1, so a volume of 0.05 shows the not-speaking icon. In every
            // branch exactly one icon stays active.
            if(avatarVoice.voiceVolume >= 0.1f)
            {
                userMuted.SetActive(false);
                userSpeaking.SetActive(true);
                userNotSpeaking.SetActive(false);
            }
            else
            {
                userMuted.SetActive(false);
                userSpeaking.SetActive(false);
                userNotSpeaking.SetActive(true);
            }
        }
    }
}
