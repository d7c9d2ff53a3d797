/*
 * Builds a strip of quad meshes whose top edges follow a sine wave, plus a LineRenderer tracing
 * the same crest, all parented to the main camera. Start calls DrawWater to fill the shared
 * heights array and create one quad for each pair of neighbouring points, then DrawLine, then
 * launches AnimateWave. Each frame, AnimateWave recomputes heights with a growing phase offset,
 * rewrites every quad's vertices through ReDrawWater and copies the heights into the line. Update
 * applies inspector changes to the wave scale and Resolution and queues added turbulence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class WaveScript : MonoBehaviour
{
    /// <summary>
    /// Left-bottom corner of the first quad; the animation loops copy it and advance x by step for
    /// each quad.
    /// </summary>
    private Vector3 zeroPosition;
    /// <summary>
    /// Initial line points, with x spaced by step from zeroPosition.x and y taken from heights.
    /// </summary>
    private Vector3[] linePositions;
    public float Amplifier = 20;
    public int MinHeight = 100;
    public float WaveScaleFactor = 8;
    public int Resolution = 200;
    public float AnimationSpeed = 0.2f;
    public int WaveMovementSpeed = 1;
    public float AddedTurbulence = 1;

    /// <summary>
    /// Last WaveScaleFactor copied into scale; it starts at 0, so the first Update always
    /// recomputes scale.
    /// </summary>
    private float _scaleFactor;
    public bool Animate;

    Mesh _m1;

    #region original script
    private float[] heights;    //the height of our vertices
    private float[] velocities; //the speed at which our vertices are moving
    private float[] accelerations; //which direction our vertices are accelerating
    private float baseheight; //from which height we calculate the spring
    private float left, bottom; // sides of the colliders
    private const float springconstant = 0.02f; //the strength of the attraction of our water molecules between one another
    private const float damping = 0.04f; // the amount of slowdown in the water
    private const float spread = 0.05f; // spread of water
    private MeshFilter[] filters; // filters used to create mesh
    #endregion
    private float _turbulence = 1f;

    #region Classes
    /// <summary>
    /// Queued disturbance at a point index with a strength; the constructor clamps negative indices
    /// to 0.
    /// </summary>
    class Turbulence
    {
        public int idx;
        public float strength;

        public Turbulence(int idx, float strength)
        {
            this.idx = idx;
            if (this.idx < 0) this.idx = 0;
            this.strength = strength;
        }
    }
    #endregion

    /// <summary>
    /// step is the width of one quad in units, from integer division of length by Resolution;
    /// points is the number of wave points and is used as the divisor of the phase.
    /// </summary>
    int step, points;                                   //number or loops and length between points 
    int zeroIndex;                                      //value if helpers
    private int oldTurbulence = 1;
    /// <summary>
    /// Mirror of Resolution, kept in line with it by Update.
    /// </summary>
    private int resolution = 200;
    float scale = Mathf.PI;                             //zoom value
    //wave movement
    List<Turbulence> Turbulences;
    /// <summary>
    /// Phase shift measured in point spacings; AnimateWave grows it by WaveMovementSpeed per
    /// second.
    /// </summary>
    float offset = 0;

    private void Start()
    {
        Turbulences = new List<Turbulence>();
        // Order matters: DrawWater must fill heights and linePositions before DrawLine reads them,
        // and Animate must be true and Line must exist before StartCoroutine, because the
        // coroutine runs its first pass inside that call.
        DrawWater(new Vector3(-200, -100, 1), 800, 100);       //setting up water and running main wave loop
        Animate = true;
        DrawLine();
        StartCoroutine(AnimateWave());
        velocities = new float[Resolution];                     //initializing arrays
        accelerations = new float[Resolution];
    }

    private LineRenderer Line;

    private void Update()
    {
        //error checking
        if (_scaleFactor != WaveScaleFactor)
        {
            // For example, WaveScaleFactor 8 gives scale 8π, so the heights span four sine periods
            // across the points instead of the single period DrawWater sets up.
            scale = WaveScaleFactor * Mathf.PI;
            _scaleFactor = WaveScaleFactor;
        }

        if (Resolution != resolution)
        {
            // An odd Resolution is raised by one, so 201 becomes 202.
            if (Resolution % 2 != 0)
            {
                Debug.Log("Water Resolution has to be multiple of 2!, fixing to closest");
                Resolution += 1;
                Debug.Log("New resolution " + Resolution);
            }
            if (resolution != Resolution)
                resolution = (int)Resolution;
        }

        // -1 marks that nothing is pending; AddedTurbulence starts at 1, so the first Update
        // queues one Turbulence at zeroIndex - 1, which the constructor clamps to 0 while
        // zeroIndex is 0.
        if (AddedTurbulence != -1)
        {
            Turbulences.Add(new Turbulence(zeroIndex - 1, AddedTurbulence));
            AddedTurbulence = -1;
        }
    }


    /// <summary>
    /// Builds a quad from four vertices ordered top-right, bottom-right, top-left, bottom-left; the
    /// triangles 0-1-2 and 2-1-3 and the matching UVs rely on that order.
    /// </summary>
    public Mesh CreateMesh(Vector3[] points)
    {
        //points
        Vector2[] uvs = new Vector2[]{
            new Vector2(1, 1),
            new Vector2(1, 0),
            new Vector2(0, 1),
            new Vector2(0,0)
        };

        //triangles
        int[] tris = new int[]
        {
            //lower left triangle 
            0, 1, 2,
            2, 1, 3,
        };

        // create mesh
        Mesh m = new Mesh();
        m.vertices = points;
        m.uv = uvs;
        m.triangles = tris;
        m.RecalculateNormals();
        return m;
    }

    /// <summary>
    /// Same quad layout, with fixed corners spanning x from -1 to 1.
    /// </summary>
    public Mesh CreateMesh()
    {
        Vector3[] points = new Vector3[]{
                    new Vector3(1,0,0),
                    new Vector3(1,-1,0),
                    new Vector3(-1,1,0),
                    new Vector3(-1,-1,0)
                };

        //points
        Vector2[] uvs = new Vector2[]{
            new Vector2(1, 1), //1
            new Vector2(1, 0), //2
            new Vector2(0, 1), //3
            new Vector2(0,0)   //4
        };

        //triangles
        int[] tris = new int[]
        {
            //lower left triangle 
            0, 1, 2,
            2, 1, 3,
        };

        // create mesh
        Mesh m = new Mesh();
        m.vertices = points;
        m.uv = uvs;
        m.triangles = tris;
        m.RecalculateNormals();
        return m;
    }

    /// <summary>
    /// Creates Resolution points and Resolution - 1 quads starting at pos, each step units wide.
    /// With length 800 and Resolution 200, step is 4 and the 199 quads start at x from -200 to 592,
    /// leaving the last point at 596.
    /// </summary>
    public void DrawWater(Vector3 pos, int length, int height)
    {
        zeroPosition = pos;
        resolution = (int)Resolution;
        step = length / Resolution;                            //calculate how many loops we need to do to fill water with squares

        filters = new MeshFilter[resolution - 1];               //calculate how many textures we need
        heights = new float[resolution];                        //calculate how many points we need

        points = (heights.Length);                              //helper value
        scale = 2 * Mathf.PI;                                   //initializing varibables
        // Overwrites the inspector values of MinHeight and Amplifier with 100 and 20.
        MinHeight = 100;
        Amplifier = 20;

        linePositions = new Vector3[heights.Length];

        for (int i = 0; i < heights.Length; i++)
        {
            // One full sine period over the points: with 200 points, point 50 gets sin(π/2)·20 +
            // 100 = 120.
            heights[i] = WaveFunction(i * (scale / points), 1) * Amplifier + MinHeight;    //calculate points' heights by sin(x)
            linePositions[i] = new Vector3(0, heights[i], -1);
        }

        for (int i = 0; i < filters.Length; i++)
        {
            // Points and quads share x positions, so point i sits at the left edge of quad i.
            linePositions[i] = new Vector3(pos.x, linePositions[i].y, linePositions[i].z);
            DrawTexture(pos, step, i, (i + 1), i);                                      //creating texture and assighning height from heights values
            pos.x += step;                                                              //adding step every iteration
        }

        // The final point has no quad of its own; it takes the right edge of the last quad.
        linePositions[linePositions.Length - 1] = new Vector3(pos.x, linePositions[linePositions.Length - 1].y, linePositions[linePositions.Length - 1].z);
    }

    /// <summary>
    /// Works in reverse of AnimateWave: it reads the line's current y values back into heights and
    /// rebuilds the quads from them, so changing the line positions reshapes the water.
    /// </summary>
    IEnumerator AnimateWave2()
    {
        while (Animate)
        {
            for (int i = 0; i < Line.positionCount; i++)
            {
                heights[i] = Line.GetPosition(i).y;
            }
            Vector3 zeroPosition = this.zeroPosition;
            for (int i = 0; i < filters.Length; i++)
            {
                ReDrawWater(zeroPosition, i);
                zeroPosition.x += step;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Each frame it recomputes heights, moves every quad, advances the phase, then pushes heights
    /// into the line; the local copy of zeroPosition lets x advance per quad without moving the
    /// field.
    /// </summary>
    IEnumerator AnimateWave()
    {
        while (Animate)
        {
            //calculate new points
            Vector3 zeroPosition = this.zeroPosition;
            for (int i = 0; i < heights.Length; i++)
            {
                // offset shifts every sample by the same amount, sliding the wave sideways; offset
                // 50 with scale 2π and 200 points shifts the phase by π/2.
                heights[i] = WaveFunction((i + offset) * (scale / points), 1) * Amplifier + MinHeight;
            }

            for (int i = 0; i < filters.Length; i++)
            {
                ReDrawWater(zeroPosition, i);
                zeroPosition.x += step;
            }
            offset += Time.deltaTime * WaveMovementSpeed;
            //draw line
            for (int i = 0; i < Line.positionCount; i++)
            {
                Vector3 pos = Line.GetPosition(i);
                pos.y = heights[i];
                Line.SetPosition(i, pos);
            }

            yield return null;
        }
    }
    public Material Water;
    public Material LineMaterial;

    /// <summary>
    /// The line is a camera child at local (0, -100, 500) with useWorldSpace off, so its points are
    /// local to that object; sorting order 1002 draws it above the quads at 1001 in the UI layer.
    /// </summary>
    void DrawLine()
    {
        GameObject go = new GameObject("Line");
        go.transform.SetParent(Camera.main.transform, false);
        go.transform.localPosition = new Vector3(0, -100, 500);

        Line = go.AddComponent<LineRenderer>();
        Line.useWorldSpace = false;
        Line.positionCount = heights.Length;
        Line.startWidth = 5;
        Line.endWidth = 5;
        Line.SetPositions(linePositions);
        Line.material = LineMaterial;
        Line.sortingLayerID = SortingLayer.NameToID("UI");
        Line.sortingOrder = 1002;
    }
    // the glory of maths
    private float WaveFunction(float x, float n)
    {
        return Mathf.Sin(x) * n;
    }
    /// <summary>
    /// Quad idx uses heights[idx] on its left edge and heights[idx + 1] on its right, so
    /// neighbouring quads share an edge height; filters has one fewer entry than heights, which
    /// keeps idx + 1 in range. Only the vertices change, so the triangles and UVs from CreateMesh
    /// stay valid.
    /// </summary>
    private void ReDrawWater(Vector3 pos, int idx)                      //changes mesh of texture, adding triangles and points to make more suqares
    {
        filters[idx].mesh.vertices = new Vector3[4]{new Vector3(step, heights[idx + 1], 0),
            new Vector3(step, 0, 0),
            new Vector3(0, heights[idx], 0),
           new Vector3(0, 0, 0)
        };
        filters[idx].mesh.RecalculateNormals();
        filters[idx].transform.localPosition = pos;
    }

    /// <summary>
    /// Builds quad id with its left height from heightIndexA and its right from heightIndexB,
    /// stores its MeshFilter for ReDrawWater and places it at pos under the main camera; _m1 ends
    /// up holding the last mesh made.
    /// </summary>
    public void DrawTexture(Vector3 pos, int length, int heightIndexA, int heightIndexB, int id = 0)    //Creates new texture
    {
        GameObject go = new GameObject("Wave" + id, new System.Type[] { typeof(MeshRenderer), typeof(MeshFilter) });

        Vector3[] points = new Vector3[]{                                               //initializing our mesh
                    new Vector3(length,heights[heightIndexB],0),
                    new Vector3(length,0,0),
                    new Vector3(0,heights[heightIndexA],0),
                    new Vector3(0,0,0)
                };

        _m1 = CreateMesh(points);                                                       //changing our mesh
        filters[id] = go.GetComponent<MeshFilter>();
        filters[id].mesh = _m1;
        go.GetComponent<Renderer>().material = Water;
        go.transform.parent = Camera.main.transform;
        go.transform.localPosition = pos;
        go.GetComponent<MeshRenderer>().sortingLayerID = SortingLayer.NameToID("UI");
        go.GetComponent<MeshRenderer>().sortingOrder = 1001;
    }
    /// <summary>
    /// Standalone quad from the fixed-corner CreateMesh, not parented, using the Unlit/Transparent
    /// shader on the ArenaObject sorting layer.
    /// </summary>
    public void DrawTexture()
    {
        GameObject go = new GameObject("Wave", new System.Type[] { typeof(MeshRenderer), typeof(MeshFilter) });
        _m1 = CreateMesh();
        go.GetComponent<MeshFilter>().mesh = _m1;
        var shader = Shader.Find("Unlit/Transparent");
        go.GetComponent<Renderer>().material.shader = shader;
        go.transform.localPosition = new Vector3(1, 1, 1);
        go.GetComponent<MeshRenderer>().sortingLayerID = SortingLayer.NameToID("ArenaObject");                     // setting wave texture to be on top of the main texture
        go.GetComponent<MeshRenderer>().sortingOrder = 50;
    }
}
