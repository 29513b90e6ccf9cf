using Normal.Realtime;
using UnityEngine;

/// <summary>
/// Keeps the user's displayed mute state. updateDisplay reads it from the user's voice.
/// </summary>
public class userDisplayUpdater : MonoBehaviour
{
    public bool micMuted;

    public void updateDisplay()
    {
        micMuted = GetComponentInParent<RealtimeAvatarVoice>().mute;
    }
}
