using TMPro;
using UnityEngine;

/// <summary>
/// Holds the current room code, and the box that shows the room's shareable link.
/// </summary>
public class roomCodeManager : MonoBehaviour
{
    public string inpRoomCode;
    public TMP_InputField inpRoomCodeBox;
}
