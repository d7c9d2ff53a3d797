/*
 * Builds a four-vertex quad mesh spanning four pole marker objects and makes the mesh and a 2D
 * polygon collider follow them every frame. Start creates the mesh in this object's local space
 * and draws it at order 2 on the Arena sorting layer. Update re-reads the marker positions and
 * writes them into the mesh vertices and the collider outline.
 */
using UnityEngine;

public partial class VolleyballNetScript : MonoBehaviour {
    private Vector2[] points;

    public GameObject PolePoint1;
    public GameObject PolePoint2;
    public GameObject PolePoint3;
    public GameObject PolePoint4;

    private MeshFilter meshFilter;
    private PolygonCollider2D polCol;

    private void Start()
    {
        meshFilter = GetComponent<MeshFilter>();
        GetComponent<MeshRenderer>().sortingLayerID = SortingLayer.NameToID("Arena");
        GetComponent<MeshRenderer>().sortingOrder = 2;
        polCol = GetComponent<PolygonCollider2D>();

        //Creating mesh
        Mesh mesh = CreateMesh();
        meshFilter.mesh = mesh;
    }

    private void Update()
    {
        //Update points
        Vector3[] points =
        {
            transform.InverseTransformPoint(PolePoint1.transform.position),
            transform.InverseTransformPoint(PolePoint2.transform.position),
            transform.InverseTransformPoint(PolePoint3.transform.position),
            transform.InverseTransformPoint(PolePoint4.transform.position)
        };

        // The order P2, P1, P3, P4 walks the quad's edges. P1 to P4 in order would cross itself,
        // because P2 to P3 is the diagonal that the two triangles share.
        this.points = new Vector2[]
        {
            transform.InverseTransformPoint(PolePoint2.transform.position),
            transform.InverseTransformPoint(PolePoint1.transform.position),
            transform.InverseTransformPoint(PolePoint3.transform.position),
            transform.InverseTransformPoint(PolePoint4.transform.position)
        };

        // The vertex count stays at four, so the triangles and UVs set in CreateMesh remain valid.
        meshFilter.mesh.vertices = points;
        meshFilter.mesh.RecalculateNormals();
        polCol.points = this.points;
    }

    public Mesh CreateMesh()
    {
        Vector3[] vertices =
        {
            transform.InverseTransformPoint(PolePoint1.transform.position),
            transform.InverseTransformPoint(PolePoint2.transform.position),
            transform.InverseTransformPoint(PolePoint3.transform.position),
            transform.InverseTransformPoint(PolePoint4.transform.position)
        };

        Vector2[] uv = 
        {
            new Vector2(1,1),
            new Vector2(1,0),
            new Vector2(0,1),
            new Vector2(0,0)
        };

        // The triangles 0-1-2 and 2-1-3 share the diagonal between vertices 1 and 2. The UVs put
        // P1 at (1,1) and P4 at (0,0), which are opposite texture corners.
        int[] triangles = { 0, 1, 2, 2, 1, 3 };

        Mesh mesh = new Mesh();
        mesh.vertices = vertices;
        mesh.uv = uv;
        mesh.triangles = triangles;
        mesh.RecalculateNormals();

        return mesh;
    }
}
