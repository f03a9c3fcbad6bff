/*
 * Builds an item in a scrolling grid from a resource. Start finds the child UIGrid, and Initialise
 * loads the prefab at mResourcesPath and instantiates it under that grid. The item is then named,
 * placed along the browser's axis, rotated and scaled. After placing, the axis offset advances by
 * mDuplicateOffset. On destroy, objects tracked in mDeleteGameObjects are destroyed and the list
 * cleared.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScrollPanelBrowser : CalletorBehaviour
{
    public enum BrowserType
    {
        NONE,
        HORIZONTAL,
        VERTICAL
    }

    public BrowserType BrowserOrientation;

    float mInitialPosition;
    float mDuplicateOffset;
    private const string mInstantiateName = "WeaponItem";

    private GameObject mLoadedGameObject;
    UIDraggablePanel mDragPanel;
    Transform mGridTransform;
    List<GameObject> mDeleteGameObjects = new List<GameObject>();
    string mResourcesPath = "UIWeaponSet/";
    Vector3 mLocalScale = new Vector3(100, 100, 100);
    Vector3 mLocalRotation = new Vector3(0, 330, 0);

    // Use this for initialization
    void Start()
    {
        // Initialise depends on this grid, so Start must run before it.
        mGridTransform = gameObject.GetComponentInChildren<UIGrid>().transform;
        mDuplicateOffset = 500.0f;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnDestroy()
    {
        DestroyAllGameObjects();
    }

    public void Initialise()
    {
        // Reset on each call, so each new item is placed at the grid origin.
        mInitialPosition = 0;

        Object templateGameObject = Resources.Load(mResourcesPath);

        GameObject item = (Instantiate(templateGameObject) as GameObject);
        item.name = mInstantiateName;
        item.transform.parent = mGridTransform;
        SetItemPosition(item);
        // Rotate uses self space by default, adding 330 degrees of yaw after parenting.
        item.transform.Rotate(mLocalRotation);
        // Scales the item up 100 times on each axis.
        item.transform.localScale = mLocalScale;

        mInitialPosition += mDuplicateOffset;
    }

    /////////////////////////////////////////
    /// PRIVATE METHODS
    /////////////////////////////////////////
    private void SetItemPosition(GameObject gameObject)
    {
        // HORIZONTAL places the item on x and VERTICAL on y; NONE leaves the position it had after
        // parenting.
        switch (BrowserOrientation)
        {
            case BrowserType.HORIZONTAL:
                gameObject.transform.localPosition = new Vector3(mInitialPosition, 0, 0);
                break;
            case BrowserType.VERTICAL:
                gameObject.transform.localPosition = new Vector3(0, mInitialPosition, 0);
                break;
            default:
                break;
        }
    }

    private void DestroyAllGameObjects()
    {
        foreach (var element in mDeleteGameObjects)
        {
            Destroy(element);
        }

        mDeleteGameObjects.Clear();
    }
}
