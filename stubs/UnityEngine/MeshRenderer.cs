// Stand-in for Unity's MeshRenderer: a Renderer whose bounds are those of the MeshFilter's mesh, if any.
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
        internal override Bounds GetLocalBounds()
        {
            MeshFilter filter = GetComponent<MeshFilter>();
            if (filter != null && filter.sharedMesh != null) return filter.sharedMesh.bounds;
            return base.GetLocalBounds();
        }
    }
}
