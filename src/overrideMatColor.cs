using UnityEngine;

public class overrideMatColor : MonoBehaviour
{

    public MeshRenderer myMR;
    public Color32 myColor;

    // Update is called once per frame
    void Update()
    {
        // Reapplies the colour on any frame it differs, so outside changes last at most one frame.
        if(myMR.material.color != myColor)
        {
            myMR.material.color = myColor;
        }
    }
}
