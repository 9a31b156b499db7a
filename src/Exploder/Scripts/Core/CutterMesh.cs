using UnityEngine;

namespace Exploder.Core
{
    /// <summary>
    /// Structure definining cutter mesh of cut operations.
    /// </summary>
    public struct CutterMesh
    {
        /// <summary>
        /// Mesh is a reference type, so copies of this struct share one mesh.
        /// </summary>
        public Mesh mesh;

        /// <summary>
        /// Centroid of the vertices.
        /// </summary>
        public Vector3 centroid;
    }
}
