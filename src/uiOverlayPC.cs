using TMPro;
using UnityEngine;

public class uiOverlayPC : MonoBehaviour
{
    public TextMeshProUGUI roomCodeOverlay;
    public GameObject remoteDesktopUI;
    // Start is called before the first frame update
    void Start()
    {
        // Read once at start, so later changes to the room code are not shown.
        roomCodeOverlay.text = "Room Code: " + globalConfigInstance.instance.gc.roomData.room_code;
    }

    public void enableRemoteDesktopUI()
    {
        remoteDesktopUI.SetActive(true);
    }
}
