using UnityEngine;

namespace zalroVex.Graph
{
    //Generate a quadrilateral
    public class ProceduralQuadrilateral : MonoBehaviour
    {
        //Array that stores the coordinates of the four vertices of a quadrilateral
        public Vector3[] vertices;

        //Quadrilateral material base
        public Material material;

        //Component attribute
        private MeshRenderer mr;

        /// <summary>
        /// The MeshFilter and MeshRenderer are added here. A second Start on the same object, or an
        /// object that already has these components, would not work as intended.
        /// </summary>
        void Start()
        {
            //Attach the componentized instance of MeshFilter to the object
            MeshFilter meshFilter = gameObject.AddComponent<MeshFilter>();

            //Generate a mesh as a quadrilateral and assign it to the mesh of that component
            Mesh mesh = new Mesh();
            // vertices must hold at least four points. They are split into the triangles 0-1-2 and
            // 0-2-3, so the points should go around the edge in order.
            mesh.vertices = vertices;
            mesh.triangles = new int[]
            {
                0, 1, 2,
                0, 2, 3
            };
            // Normals are derived from this winding order, so reversing the vertex order flips
            // which side faces the camera.
            mesh.RecalculateBounds();
            mesh.RecalculateNormals();
            mesh.Optimize();
            meshFilter.mesh = mesh;

            //Componentized instantiation of MeshRenderer object
            mr = gameObject.AddComponent<MeshRenderer>();

            //Set the material of the object with the material of the quadrilateral
            GetComponent<Renderer>().sharedMaterial = material;
            //Enable mesh renderer
            mr.enabled = true;
        }
    }
}
