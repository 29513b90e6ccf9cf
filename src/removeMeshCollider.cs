using UnityEngine;

public class removeMeshCollider : MonoBehaviour
{

    // Update is called once per frame
    void Update()
    {
        // Checked every frame, so a MeshCollider added later is also removed.
        if(GetComponent<MeshCollider>() != null)
        {
            Destroy(GetComponent<MeshCollider>());
        }
    }
}
