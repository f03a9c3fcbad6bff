/*
 * Runs a rotating bot-selection carousel for one player slot. This camera orbits its parent pivot,
 * and the player drags the pivot sideways with the mouse or a first touch that began on this
 * slot's background collider. On release, a fast last-frame movement steps the selection one item
 * with wraparound; otherwise the item nearest the camera is picked. Every selection goes through
 * MoveITween, which tweens the pivot to that item's rotation and then updates the dots, the menu,
 * the name label and the lock state. Start numbers the items; Initialise sets the first selection,
 * which the step methods read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CircularScrollPanelCamera : CalletorBehaviour
{
    private Collider mCameraCollider;
    private Transform mCameraPivot;
    /// <summary>
    /// Filled in Awake from CameraPosition0 to CameraPosition3, found without the CameraID suffix.
    /// List position equals the ItemID that Start assigns.
    /// </summary>
    private List<GameObject> mBotArray = new List<GameObject>();
    private BotDots mDot;
    private const string mDotsGameObjectName = "SelectionBotDotsAnchor";

    [IgnoreValidation]
    public int CameraID;  //! to know if we are sharingthe input anymore

    private bool mIsScrolling = false;
    /// <summary>
    /// Horizontal pixels moved since the previous frame. The value left at release decides whether
    /// the selection steps or snaps.
    /// </summary>
    private float mPreviousDeltaPosition = 0;
    private float mPreviousMousePosition = 0;
    /// <summary>
    /// Pixels per frame a release must exceed to count as a flick.
    /// </summary>
    private const float mMinDeltaPos = 0.5f;
    /// <summary>
    /// Degrees of yaw per pixel of drag: a 12-pixel move turns the pivot 2.4 degrees.
    /// </summary>
    private float mCameraRotateSpeed = 0.2f;
    /// <summary>
    /// Passed to iTween.RotateTo as the tween time.
    /// </summary>
    private float mCameraiTweenRotateSpeed = 0.1f;
    private const string mCircularScrollPanelName = "BotsSelection";
    private int mNumberOfItems = 4;
    private GameObject mCurrentBotSelected;
    private AudioSource mAudioSource;
    /// <summary>
    /// Indexed by item ID in LockBot. It is only reloaded in OnEnable when current purchases exist.
    /// </summary>
    private IList<PurchaseItem> mPurchaseItemList;
    /// <summary>
    /// Mirrors whether the selected item is unpurchased; LockBot sets it.
    /// </summary>
    public bool IsLocked = false;

    private UILabel mBotName;

    private UISprite mLockSprite;

    protected override void Awake()
    {
        // The background collider is the only surface that starts a drag for this slot.
        mCameraCollider = GameObject.Find("BotBackgroundSprite" + CameraID).collider;
        mCameraPivot = transform.parent.transform;
        mLockSprite = GameObject.Find("BotLockSprite" + CameraID).GetComponent<UISprite>();
        // The lock sprite stays hidden until a selection is evaluated in LockBot.
        mLockSprite.gameObject.SetActive(false);
        for (int i = 0; i < mNumberOfItems; ++i)
        {
            mBotArray.Add(GameObject.Find("CameraPosition" + i));
        }
        mAudioSource = this.gameObject.audio;
        mBotName = GameObject.Find("BotName" + CameraID).GetComponent<UILabel>();
        mDot = GameObject.Find(mDotsGameObjectName + CameraID).GetComponent<BotDots>();

        base.Awake();
    }

    void Start()
    {
        // Each item's ItemID becomes its list position, so an ID can index both mBotArray and
        // mPurchaseItemList.
        int i = 0;
        foreach (GameObject botArray in mBotArray)
        {
            CircularScrollPanelItem item = botArray.GetComponent<CircularScrollPanelItem>();
            item.ItemID = i;
            ++i;
        }
    }

    void OnEnable()
    {
        // Without current purchases the list keeps its previous value.
        if (PlayerManager.Get.CurrentPurchases == null)
        {
            return;
        }

        mPurchaseItemList = PurchaseManager.Get.GetAllItemsByType(PurchaseItemType.CodeWalkerSlot);
    }
    void OnDisable()
    {
        mLockSprite.gameObject.SetActive(false);
    }

    void Update()
    {
        // All input handling stops while the menu locks the scroll panel.
        if (NewGameMenu.Get.IsTheScrollPanelLocked)
        {
            return;
        }

        //! Make always the camera look at the camera pivot - otherwise some glitches appears due camera transformation......
        transform.LookAt(transform.parent.transform.position);

        // Off device the mouse drives the carousel; on device only the first touch does.
        if (!HakitsuManager.RunningOnDevice)
        {
            Vector3 mouse = Input.mousePosition;

            // Updated every frame even when not dragging. Moving from x 300 to x 312 gives a delta
            // of 12.
            mPreviousDeltaPosition = mouse.x - mPreviousMousePosition;
            mPreviousMousePosition = mouse.x;

            if (Input.GetMouseButtonDown(0))
            {
                Ray ray0 = MenuManager.Get.UICamera.ScreenPointToRay(mouse);
                RaycastHit hit0;
                // A hit on this slot's collider within 100 units starts a drag and returns, so
                // nothing rotates on the press frame. This path stops every running tween, while
                // the touch path stops only the pivot's.
                if (Physics.Raycast(ray0, out hit0, 100) && mCameraCollider == hit0.collider)
                {
                    mIsScrolling = true;
                    iTween.Stop();
                    return;
                }
            }
            if (mIsScrolling)
            {
                if (Input.GetMouseButton(0))
                {
                    float delta = mPreviousDeltaPosition * mCameraRotateSpeed;

                    mCameraPivot.Rotate(0, delta, 0);

                    if (Mathf.Abs(mCameraPivot.localRotation.y) >= 360)
                    {
                        mCameraPivot.localRotation = new Quaternion(0, 0, 0, 0); //! resetting.....
                    }
                }
                else if (Input.GetMouseButtonUp(0))
                {
                    mIsScrolling = false;

                    // With a last delta of 3 the selection steps right; with 0.2 it snaps to the
                    // nearest item.
                    if (mPreviousDeltaPosition > mMinDeltaPos)
                    {
                        MoveToTheRight();
                    }
                    else if (mPreviousDeltaPosition < -mMinDeltaPos)
                    {
                        MoveToTheLeft();
                    }
                    else
                    {
                        WhoIsTheClosestToTheCamera();
                    }
                }
            }
        }
        else
        {
            // No touches means no drag can start, continue or end this frame.
            if (Input.touchCount == 0)
            {
                return;
            }

            Vector3 fingerPos = Input.touches[0].position;

            mPreviousDeltaPosition = fingerPos.x - mPreviousMousePosition;
            mPreviousMousePosition = fingerPos.x;

            if (Input.touches[0].phase == TouchPhase.Began)
            {
                Ray ray0 = MenuManager.Get.UICamera.ScreenPointToRay(fingerPos);
                RaycastHit hit0;
                if (Physics.Raycast(ray0, out hit0, 100) && mCameraCollider == hit0.collider)
                {
                    mIsScrolling = true;
                    iTween.Stop(transform.parent.gameObject);
                    return;
                }
            }
            if (mIsScrolling)
            {
                // A Stationary touch keeps the drag alive with a delta of zero.
                if (Input.touches[0].phase == TouchPhase.Moved || 
                    Input.touches[0].phase == TouchPhase.Stationary)
                {
                    float delta = mPreviousDeltaPosition * mCameraRotateSpeed;

                    mCameraPivot.Rotate(0, delta, 0);

                    if (Mathf.Abs(mCameraPivot.localRotation.y) >= 360)
                    {
                        mCameraPivot.localRotation = new Quaternion(0, 0, 0, 0); //! resetting.....
                    }
                }
                else if (Input.touches[0].phase == TouchPhase.Canceled ||
                         Input.touches[0].phase == TouchPhase.Ended)
                {
                    mIsScrolling = false;

                    if (mPreviousDeltaPosition > mMinDeltaPos)
                    {
                        MoveToTheRight();
                    }
                    else if (mPreviousDeltaPosition < -mMinDeltaPos)
                    {
                        MoveToTheLeft();
                    }
                    else
                    {
                        WhoIsTheClosestToTheCamera();
                    }
                }
            }
        }
    }

    public void Initialise()
    {
        // Starts at item 0 and runs the full selection update.
        mCurrentBotSelected = mBotArray[0];
        MoveITween();
    }

    private void LockBot(int itemID)
    {
        // Assumes the purchase list order matches the bot item IDs.
        if (mPurchaseItemList[itemID].IsPurchased())
        {
            mLockSprite.gameObject.SetActive(false);
            IsLocked = false;
        }
        else
        {
            mLockSprite.gameObject.SetActive(true);
            IsLocked = true;
        }
    }

    private void MoveToTheRight()
    {
        int selectedItem = mCurrentBotSelected.GetComponent<CircularScrollPanelItem>().ItemID;
        // Right steps to the lower ID and wraps from 0 to the last item, 3.
        selectedItem--;
        if (selectedItem >= 0)
        {
            mCurrentBotSelected = mBotArray[selectedItem];
        }
        else
        {
            mCurrentBotSelected = mBotArray[mBotArray.Count - 1];
        }

        MoveITween();
    }
    private void MoveToTheLeft()
    {
        int selectedItem = mCurrentBotSelected.GetComponent<CircularScrollPanelItem>().ItemID;
        // Left steps to the higher ID and wraps from 3 back to 0.
        selectedItem++;
        if (selectedItem >= mBotArray.Count)
        {
            mCurrentBotSelected = mBotArray[0];
        }
        else
        {
            mCurrentBotSelected = mBotArray[selectedItem];
        }

        MoveITween();
    }

    private void WhoIsTheClosestToTheCamera()
    {
        // Linear scan of world distance from this camera to each position. On a tie the earlier
        // item is kept.
        float distance = float.PositiveInfinity;
        float tempDistance = 0;
        mCurrentBotSelected = null;

        foreach (GameObject item in mBotArray)
        {
            tempDistance = Vector3.Distance(item.transform.position, transform.position);
            if (tempDistance < distance)
            {
                distance = tempDistance;
                mCurrentBotSelected = item;
            }
        }

        MoveITween();
    }

    private void MoveITween()
    {
        // Tweens the parent pivot, not this camera, to the item's world rotation.
        iTween.RotateTo(this.transform.parent.gameObject, mCurrentBotSelected.transform.rotation.eulerAngles, mCameraiTweenRotateSpeed);

        int selectedItem = mCurrentBotSelected.GetComponent<CircularScrollPanelItem>().ItemID;

        mDot.SetDot(selectedItem); 
        NewGameMenu.Get.ChangeBot(CameraID, selectedItem);
        mAudioSource.Play();
        mBotName.text = HakitsuManager.Get.GetBotConfig(selectedItem).Name;
        LockBot(selectedItem);
        // Called after LockBot has updated IsLocked for the new selection.
        NewGameMenu.Get.LockStartButton();
    }
}
