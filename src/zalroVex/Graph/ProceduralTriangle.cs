using UnityEngine;

namespace zalroVex.Graph
{
    //Generate a triangle
    public class ProceduralTriangle : MonoBehaviour
    {
        //Array containing the coordinates of several vertices of a triangle
        public Vector3[] vertices;

        //Triangle material
        public Material material;

        //Component properties
        private MeshRenderer mr;

        // Use this for initialization
        void Start()
        {
            //Attach the componentized instance of MeshFilter to the object
            MeshFilter meshFilter = gameObject.AddComponent<MeshFilter>();

            //Generate a mesh as a triangle and assign it to the mesh of that component
            Mesh mesh = new Mesh();
            // vertices needs at least three points. Only the first three are used.
            mesh.vertices = vertices;
            mesh.triangles = new int[]
            {
            0, 1, 2
            };


            //Calculate surface normals
            Vector3 side1 = vertices[2] - vertices[0];
            // The normal is the cross product of (v1 - v0) and (v2 - v0), taken in that order.
            // Swapping the two sides flips it. Collinear points give a zero normal.
            Vector3 side2 = vertices[1] - vertices[0];
            Vector3 normal = Vector3.Cross(side2, side1).normalized;
            Vector3[] normals = { normal, normal, normal };

            // Explicit normals are set instead of calling RecalculateNormals, so that all three
            // vertices share one face normal.
            mesh.normals = normals;
            mesh.RecalculateBounds();
            mesh.Optimize();
            meshFilter.mesh = mesh;

            //Componentized instantiation of MeshRenderer object
            mr = gameObject.AddComponent<MeshRenderer>();

            //Set the material of the object to the material of the triangle
            GetComponent<Renderer>().sharedMaterial = material;
            //Enable mesh renderer
            mr.enabled = true;
        }
    }
}
