using System;
using System.Linq;
using System.Globalization;
using UnityEngine;

public abstract class GeometryUtils
{
    protected GeometryUtils()
    {
    }
    
    public static string StringFromVector2(Vector2 v)
    {
        // ToString uses the invariant culture, so the decimal mark is always a period and the
        // result splits into exactly two parts.
        return v.x.ToString(CultureInfo.InvariantCulture) + "," + v.y.ToString(CultureInfo.InvariantCulture);
    }

    public static Vector2 Vector2FromString(string s)
    {
        // Needs exactly "x,y"; any other count of commas gives zero, while bad numbers make
        // float.Parse throw.
        string[] coords = s.Split(',');
        if (coords.Length != 2)
        {
            return Vector2.zero;
        }

        return new Vector2()
        {
            x = float.Parse(coords[0], CultureInfo.InvariantCulture),
            y = float.Parse(coords[1], CultureInfo.InvariantCulture)
        };
    }

    /// <summary>
    /// Splits the box into a grid on X and Z only; every chunk keeps the full height. Index is j +
    /// i * xDivisions, so chunks run along X first.
    /// </summary>
    public static Bounds[] BreakBounds(Bounds bounds, int xDivisions, int zDivisions)
    {
        Bounds[] chunks = new Bounds[xDivisions * zDivisions];
        Vector3 newSize = new Vector3(bounds.size.x / xDivisions, bounds.size.y, bounds.size.z / zDivisions);
        for (int i = 0; i < zDivisions; ++i)
        {
            for (int j = 0; j < xDivisions; ++j)
            {
                // Centres sit half a chunk in, e.g. 10 wide in 2 parts gives centres at min.x +
                // 2.5 and min.x + 7.5.
                Vector3 newCenter = new Vector3(bounds.min.x + (j + 0.5f) * newSize.x, bounds.center.y, bounds.min.z + (i + 0.5f) * newSize.z);
                chunks[j + i * xDivisions] = new Bounds(newCenter, newSize);
            }
        }

        return chunks;
    }

    public static void SetGameObjectPositionInCameraView(Camera theCamera, Renderer theRenderer)
    {
        // make the object a child of the Camera
        Transform t = theRenderer.transform;

        t.parent = theCamera.transform;
        // Resetting first makes the bounds below measured with the object at the camera origin.
        t.localPosition = new Vector3(0, 0, 0);
        
        //compute whole mesh bounding box
        Bounds bounds = ComputeBoundsIncludingChildren(theRenderer);
    
        //get camera plane bounding box
        Bounds camBounds = ComputeCameraBounds(theCamera);


        //compute scale per axis for the mesh to fit the camera bounds
        float camScale = ScaleOfBoundsToFit(camBounds, bounds);
        
        //transform mesh center to Camera space
        Vector3 localCenter = theCamera.transform.worldToLocalMatrix * new Vector4((bounds.center-t.position).x * camScale, (bounds.center-t.position).y * camScale, (bounds.center-t.position).z * camScale, 0);
        
        //set child transform values
        t.localScale = new Vector3(camScale, camScale, camScale);
        // Pushes the object past the near plane by its scaled half depth and offsets its centre
        // onto the view axis.
        t.localPosition = new Vector3(-localCenter.x, -localCenter.y, theCamera.near + camScale * (bounds.extents.z) - localCenter.z);
    }

    public static float SetAnimatedGameObjectPositionInCameraView(Camera theCamera, Animation animation)
    {
        // make the object a child of the Camera
        Transform t = animation.transform;
        // Uses the first skinned mesh found; with none the bounds call below fails.
        SkinnedMeshRenderer theRenderer = t.GetComponentInChildren<SkinnedMeshRenderer>();

        t.parent = theCamera.transform;
        t.localPosition = new Vector3(0, 0, 0);
        
        //compute whole mesh bounding box
        Bounds bounds = ComputeBoundsIncludingChildren(theRenderer);
    
        //get camera plane bounding box
        Bounds camBounds = ComputeCameraBounds(theCamera);


        //compute scale per axis for the mesh to fit the camera bounds
        float camScale = ScaleOfBoundsToFit(camBounds, bounds);
        
        //transform mesh center to Camera space
        Vector3 localCenter = theCamera.transform.worldToLocalMatrix * new Vector4((bounds.center-t.position).x * camScale, (bounds.center-t.position).y * camScale, (bounds.center-t.position).z * camScale, 0);
        
        //set child transform values
        t.localScale = new Vector3(camScale, camScale, camScale);
        t.localPosition = new Vector3(-localCenter.x, -localCenter.y, theCamera.near + camScale * (bounds.extents.z) - localCenter.z);
        // Returns the half height in world units after placement, for use by the caller.
        return theRenderer.bounds.extents.y;
    }

    public static Bounds ComputeCameraBounds(Camera theCamera)
    {
        // Half height of the near plane from the vertical field of view, e.g. near 1 and fov 60
        // give tan(30°) ≈ 0.577.
        float halfHeight = theCamera.near * Mathf.Tan(theCamera.fieldOfView * 0.5f * Mathf.Deg2Rad);
        //height and width of the near plane rectangle
        Vector3 min = new Vector3(-halfHeight * theCamera.aspect, -halfHeight, theCamera.near);
        // The max corner uses far for depth but the near-plane width and height, so this is a box,
        // not the frustum.
        Vector3 max = new Vector3(halfHeight * theCamera.aspect, halfHeight, theCamera.far);
        //transform these positions to world space with the camera's orientation
        Vector3 worldMin = theCamera.transform.localToWorldMatrix * new Vector4(min.x, min.y, min.z, 0);
        Vector3 worldMax = theCamera.transform.localToWorldMatrix * new Vector4(max.x, max.y, max.z, 0);
        //fix min/max coordinates
        if (worldMax.x < worldMin.x)
        {
            var t = worldMin.x;
            worldMin.x = worldMax.x;
            worldMax.x = t;
        }
        if (worldMax.y < worldMin.y)
        {
            var t = worldMin.y;
            worldMin.y = worldMax.y;
            worldMax.y = t;
        }
        if (worldMax.z < worldMin.z)
        {
            var t = worldMin.z;
            worldMin.z = worldMax.z;
            worldMax.z = t;
        }
        //create a bounding box from these coordinates
        return new Bounds((worldMin + worldMax) / 2, worldMax - worldMin);
    }

    public static Bounds ComputeBoundsIncludingChildren(Renderer theRenderer)
    {
        return EnlargeBoundsWithChild(theRenderer, theRenderer.bounds);
    }

    public static float ScaleOfBoundsToFit(Bounds containerBounds, Bounds boundsToBeFitInside)
    {
        float[] scaleAtAxis = new float[3];
        scaleAtAxis[0] = containerBounds.size.x / boundsToBeFitInside.size.x;
        scaleAtAxis[1] = containerBounds.size.y / boundsToBeFitInside.size.y;
        scaleAtAxis[2] = containerBounds.size.z / boundsToBeFitInside.size.z;
        // The smallest axis ratio keeps all three axes inside, e.g. ratios 2, 3 and 5 give 2.
        return Mathf.Min(scaleAtAxis);
    }

    /// <summary>
    /// Grows the box to include this renderer and, recursively, enabled child renderers; a child
    /// with no renderer is skipped along with its whole subtree.
    /// </summary>
    private static Bounds EnlargeBoundsWithChild(Renderer theRenderer, Bounds bounds)
    {
        //set encapsulating bounds' min/max
        Vector3 min = bounds.min;
        Vector3 max = bounds.max;
        if (theRenderer.bounds.min.x < bounds.min.x)
            min.x = theRenderer.bounds.min.x;
        if (theRenderer.bounds.min.y < bounds.min.y)
            min.y = theRenderer.bounds.min.y;
        if (theRenderer.bounds.min.z < bounds.min.z)
            min.z = theRenderer.bounds.min.z;
        if (theRenderer.bounds.max.x > bounds.max.x)
            max.x = theRenderer.bounds.max.x;
        if (theRenderer.bounds.max.y > bounds.max.y)
            max.y = theRenderer.bounds.max.y;
        if (theRenderer.bounds.max.z > bounds.max.z)
            max.z = theRenderer.bounds.max.z;

        //create a bounding box from these coordinates
        Bounds encapsulatingBounds = new Bounds((min + max) / 2, max - min);
        int numOfChildren = theRenderer.transform.childCount;
        //recursively encapsulate the children meshes' bounding boxes
        for (int i = 0; i < numOfChildren; i++)
        {
            Transform child = theRenderer.transform.GetChild(i);
            if (child.renderer == null)
                continue;
            if (!child.renderer.enabled)
                continue;

            encapsulatingBounds = EnlargeBoundsWithChild(child.renderer, encapsulatingBounds);
        }

        return encapsulatingBounds;
    }

    public static bool TestUICam(Vector3 touchPos)
    {
        GameObject refObj = GameObject.Find("UICamera");
        if (refObj == null)
        {
            return false;
        }

        Camera uiCam = refObj.GetComponent<Camera>();
        Ray ray = uiCam.ScreenPointToRay(touchPos);
        RaycastHit hit;
        // Only hits within 10 units of the UI camera count.
        float len = 10.0f;
        bool collided = Physics.Raycast(ray.origin, ray.direction, out hit, len);
        if (!collided)
        {
            return false;
        }

        // A hit on this object is treated as no hit.
        if (hit.transform.gameObject.name == "LabelContainer")
        {
            //reached the area we don't care to notify for
            return false;
        }

        return true;
    }
}
