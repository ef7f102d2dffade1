using UnityEngine;

/// <summary>
/// Fits the MeshCollider to the current pose of the SkinnedMeshRenderer on the same object when
/// forceUpdate is set.
/// </summary>
public class SkinnedCollisionHelper : MonoBehaviour
{
    public bool forceUpdate;

    void Update()
    {
        if (forceUpdate)
        {
            Mesh mesh = new Mesh();
            GetComponent<SkinnedMeshRenderer>().BakeMesh(mesh);
            GetComponent<MeshCollider>().sharedMesh = mesh;
            forceUpdate = false;
        }
    }
}
