using UnityEngine;
[System.Serializable]
public class OptimizeMesh : MonoBehaviour
{
    public Mesh mesh;

    public OptimizeMesh()
    {
    }

    /// <summary>
    /// Runs every frame, so bounds follow vertex changes; mesh must be assigned first.
    /// </summary>
    public virtual void Update()
    {
        //Used for updating bounds for any getvisible. 
        mesh.RecalculateBounds();
    }

    public virtual void Main()
    {
    }

}
