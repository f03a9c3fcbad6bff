using System;
using UnityEngine;

/// <summary>
/// Grab mouse click locations from the arena
/// </summary>
public class ArenaClick : CalletorBehaviour
{
    #region public properties
    public Vector2 SelectedPos { get; set; }
    #endregion

    #region Events
    public class TileClickEventArgs : EventArgs
    {
        public Vector2 mPos;

        public TileClickEventArgs(Vector2 pos)
        {
            mPos = pos;
        }
    };

    public delegate void TileClickEventHandler(object sender, TileClickEventArgs e);

    public event TileClickEventHandler TileClick;
    #endregion

    private Vector3 mPrevMousePos;
    private float mDragDist;

    private void OnTileClick()
    {
        if (TileClick != null)
            TileClick(this, new TileClickEventArgs(SelectedPos));
    }

    // Update is called once per frame
    void Update()
    {
		// The click is handled in Update, so every frame's press or release is seen.
		if(Input.GetMouseButtonDown(0))
		{
			mDragDist = 0f;
            mPrevMousePos = Input.mousePosition;
        }
        else if(Input.GetMouseButton(0))
		{
			// The squared movement is added up each step, so the 100 limit below is a total of
			// squared deltas and not a distance in pixels.
			mDragDist += (Input.mousePosition - mPrevMousePos).sqrMagnitude;
			mPrevMousePos = Input.mousePosition;
		}
        else if (Input.GetMouseButtonUp(0))
        {
			// A press that moved too far counts as a drag and does not select a tile; the drag
			// state is reset on the next press.
			if(mDragDist > 100f)
			{
				return;	
			}
			
			// Make sure we're not clicking on a button above the board.
			if(UICamera.lastHit.collider != null && UICamera.lastHit.collider.gameObject.GetComponent<InfoPanelButton>() != null)
			{
				return;	
			}

            Camera cam = DojoCameraManager.Get().GetSelectedCam();
		
            if (cam == null)
            {
                return; 
            }
        
            Ray ray = cam.ScreenPointToRay(Input.mousePosition);
            RaycastHit[] hits = Physics.RaycastAll(ray);
            foreach (RaycastHit hit in hits)
            {
                if (hit.collider.gameObject == this.gameObject)
                {
                    // World X and Z map to board X and Y.
                    Vector2 pos = new Vector2(hit.point.x, hit.point.z);
                    // This is a bit nasty, I divide by 6 to turn world space to board space i.e. each tile is 6.0 units in world space. I *cannot* track down why this is needed!
                    // Note also that converting to board coords rounds down.
                    pos /= 6;
                    // Adding half the board size moves the centred origin to the board's corner;
                    // for example, with a width of 8 a hit at world x 3 gives 3/6 + 4 = 4.5, which
                    // rounds down to column 4.
                    pos.x += DojoManager.sBoardWidth / 2;
                    pos.y += DojoManager.sBoardHeight / 2;

                    pos.x = Mathf.Floor(pos.x);
                    pos.y = Mathf.Floor(pos.y);

                    SelectedPos = pos;
                    OnTileClick();
                    // Only the first hit on this object is used.
                    break;
                }
            }

            mDragDist = 0f;
            mPrevMousePos = Input.mousePosition;
        }
        
    }
}
