/*
 * Draws a jittery laser line with a LineRenderer and deals damage on contact. Init caches the
 * renderer, sets its width and places this object at the given transform. After that, Update
 * redraws the line every frame while running is set. Setting DoTheTest calls Init with TestTrans,
 * enables the renderer and starts rendering, all once. On collision it reports the hit to any
 * DamageEventHandler and destroys itself.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class LineLaserScript : CalletorBehaviour
{
    LineRenderer lineRenderer;
    int length;
    Vector3[] position;
    Vector3 offset;
    /// <summary>
    /// Private and set only in the DoTheTest branch of Update.
    /// </summary>
    bool running;
    public bool DoTheTest;
    public Transform TestTrans;

    /// <summary>
    /// Applied only in Init; later changes take effect on the next Init.
    /// </summary>
    public float laserWidth = 0.25f;
    public float noise = 0.05f;
    public float maxLength = 50.0f;
    public Color color = Color.red;

    private Transform myTransform;
    private Transform endEffectTransform;

    protected override void Awake()
    {
        base.Awake();
    }

    public void Init(Transform startPos)
    {
        lineRenderer = GetComponent<LineRenderer>(); // get the line renderer
        lineRenderer.SetWidth(laserWidth, laserWidth); // set the line's width

        gameObject.transform.position = startPos.position;
        gameObject.transform.rotation = startPos.rotation;

        myTransform = transform;
        // Y stays 0 after this, because RenderLaser only writes x and z, so every vertex past the
        // first lies at height 0.
        offset = new Vector3(0.0f, 0.0f, 0.0f);
    }


    void Update()
    {
        if (DoTheTest)
        {
            Init(TestTrans);
            running = true;
            DoTheTest = false;
            lineRenderer.enabled = true;
        }
        if (running)
        {
            RenderLaser();
        }


    }



    void RenderLaser()
    {

        // Runs every frame, so the vertex buffer and count are rebuilt on each redraw.
        UpdateLength();
        lineRenderer.SetColors(color, color);


        for (int i = 0; i < length; ++i)
        {
            
            // Vertex i sits i units along forward from the object, plus noise in ±noise. For
            // example, position (2,0,3) and forward (0,0,1) put vertex 4 near (2, 0, 7).
            offset.x = myTransform.position.x + (i * myTransform.forward.x) +
                    UnityEngine.Random.Range(-noise, noise);
            offset.z = (i * myTransform.forward.z) + UnityEngine.Random.Range(-noise, noise) +
                    myTransform.position.z;
            position[i] = offset;
            // Vertex 0 is pinned to the exact position with no noise.
            position[0] = myTransform.position;
            lineRenderer.SetPosition(i, position[i]);

        }



    }

    void UpdateLength()
    {

        // maxLength is truncated to an integer vertex count: 50.0 gives 50 vertices, one per unit
        // of length.
        length = (int)maxLength;
        position = new Vector3[length];


        lineRenderer.SetVertexCount(length);

     

    }

    /**
     * Checks for collisions
     */
    void OnCollisionEnter(Collision collision)
    {

        DamageEventHandler xHandler = collision.collider.gameObject.GetComponent<DamageEventHandler>();

        if (xHandler != null)
        {

            Debug.Log("LAZER SCRIPT HIT STUFF!!!");
            xHandler.OnEventAttacked();
        }

        Destroy(gameObject);
    }
}
