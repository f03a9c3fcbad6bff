/*
 * Lays out and highlights a row of page-indicator sprites under this object. Awake uses the child
 * named PageButton as both the template and page 0, and records its position as the row centre.
 * RegisterNewPaginates counts one more page, reactivating a stored object or cloning the template;
 * DeactiveAllPaginates resets that count. PositionPagenates2 centres the counted entries and hides
 * the rest, and SetActivePaginate moves the selected sprite. Objects stay in the dictionary and
 * are reused, never destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIGridPaginates : CalletorBehaviour 
{

    /// <summary>
    /// Horizontal spacing between neighbouring indicators, in local units.
    /// </summary>
    public float mGapBetweenPpaginates = 15f;

    string selectedPage = "selectedPage";
    string notSelectedPage = "unselectedPage";

    Dictionary<int, GameObject> mPaginates;

    GameObject mPaginatesBluePrint;

    /// <summary>
    /// Number of pages registered since the last reset, which is also the key the next registration
    /// uses.
    /// </summary>
    int mCurrentActivePagenates;

    Vector3 mPaginatesCenterPos;

    /// <summary>
    /// Key of the entry currently showing the selected sprite.
    /// </summary>
    int currentActiveIndex;

    protected override void Awake()
    {
        base.Awake();

        this.mPaginates = new Dictionary<int, GameObject>();
        
        Transform PaginatesBluePrint = gameObject.transform.FindChild("PageButton");
       
        if (PaginatesBluePrint != null)
        {
             this.mPaginatesBluePrint = PaginatesBluePrint.gameObject;
        }

        // The template itself is page 0 and keeps its place in the row.
        this.mPaginates.Add(0, mPaginatesBluePrint);
        
        this.mPaginatesCenterPos = this.mPaginatesBluePrint.transform.localPosition;
    }

    public void RegisterNewPaginates()
    {
        // An object already stored at this key from an earlier round is reactivated instead of
        // cloned.
        if (mPaginates.Count > mCurrentActivePagenates)
        {
             mPaginates[mCurrentActivePagenates].SetActive(true);
        }
        else
        {
             GameObject Paginates = Instantiate(this.mPaginatesBluePrint) as GameObject;
        
             // Setting transform.parent keeps world scale, so the template's local scale is
             // applied again on the next line to match its siblings.
             Paginates.transform.parent = this.gameObject.transform;
        
             Paginates.transform.localScale = this.mPaginatesBluePrint.transform.localScale;
        
             mPaginates.Add(mCurrentActivePagenates, Paginates);
        }
        mCurrentActivePagenates++;
    }

    public void SetActivePaginate(int pageId)
    {
        // The bounds check counts every stored object, hidden ones included; the previous entry is
        // unselected before the new one is selected.
        if (mPaginates.Count > pageId)
        {
            UISprite Temp = mPaginates[currentActiveIndex].GetComponent<UISprite>();

            if (Temp != null)
            {
                Temp.spriteName = this.notSelectedPage;
            }

            UISprite Temp1 = mPaginates[pageId].GetComponent<UISprite>();

            if (Temp1 != null)
            {
                Temp1.spriteName = this.selectedPage;
            }

            currentActiveIndex = pageId;
        }
    }

    /// <summary>
    /// Only resets sprites and the count; objects stay active until PositionPagenates2 hides the
    /// unused ones.
    /// </summary>
    public void DeactiveAllPaginates()
    {
        foreach (var item in this.mPaginates)
        {
            UISprite sprite = item.Value.GetComponent<UISprite>();
            if (sprite != null)
            {
                sprite.spriteName = notSelectedPage;
            }
        }
        mCurrentActivePagenates = 0;
    }

    public void PositionPagenates2()
    {
        // Entries sit one gap apart, starting half the row width left of centre. With a gap of 15,
        // three pages start at centre-15 and land at -15, 0 and 15. Four pages start at
        // centre-22.5 and land at -22.5, -7.5, 7.5 and 22.5.
        if (mCurrentActivePagenates == 1)
        {
            mPaginates[0].transform.localPosition = mPaginatesCenterPos;
        }
        else if (mCurrentActivePagenates % 2 == 1)
        {
            int itemC = mCurrentActivePagenates / 2;

            float cDis = 0;

            if (itemC == 0)
            {
                mPaginates[0].transform.localPosition = mPaginatesCenterPos;
                return;
            }

            cDis = mGapBetweenPpaginates * itemC;

            Vector3 pos = mPaginatesCenterPos;

            
            pos.x = mPaginatesCenterPos.x - cDis;

            for (int i = 0; i < mCurrentActivePagenates; i++)
            {
                mPaginates[i].transform.localPosition = pos;

                pos.x += mGapBetweenPpaginates;
            }
        }
        else
        {
            int itemC = mCurrentActivePagenates / 2;

            float cDis = 0;

            if (itemC != 0)
            {
                cDis = mGapBetweenPpaginates * (0.5f + (itemC - 1));
            }

            Vector3 pos = mPaginatesCenterPos;

            pos.x = mPaginatesCenterPos.x - cDis;

            for (int i = 0; i < mCurrentActivePagenates; i++)
            {
                mPaginates[i].transform.localPosition = pos;

                pos.x += mGapBetweenPpaginates;
            }
        }

        // After layout, page 0 gets the selected sprite and becomes the tracked active entry.
        UISprite current = mPaginates[0].GetComponent<UISprite>();
       
        current.spriteName = selectedPage;
    
        //deActivate else
        currentActiveIndex = 0;

        // Entries beyond the registered count are hidden.
        for (int i = mCurrentActivePagenates; i < mPaginates.Count; i++)
        {
            mPaginates[i].gameObject.SetActive(false); 
        }
    }

    /// <summary>
    /// Private alternative layout. It first moves every stored entry to the template's current
    /// local position, then offsets entries on each side of a middle index by gap-based distances.
    /// </summary>
    void PositionPagenates()
    {
        foreach (var item in this.mPaginates)
        {
            item.Value.transform.localPosition = this.mPaginatesBluePrint.transform.localPosition;
        }

        if (mCurrentActivePagenates % 2 == 1)
        {
          int MiddleGridIndex = this.mCurrentActivePagenates/2 + 1;

          mPaginates[MiddleGridIndex].gameObject.transform.localPosition = this.mPaginatesCenterPos;
        
            for (int i = MiddleGridIndex - 1; i >= 0; i--)
            {
                float distance = mGapBetweenPpaginates * (MiddleGridIndex - i);
       
                 Vector3 pos = this.mPaginates[i].transform.localPosition;
       
                 pos.x-=distance;

                this.mPaginates[i].transform.localPosition = pos;
            }

            for (int i = MiddleGridIndex + 1; i < this.mCurrentActivePagenates; i++)
            {
                float distance = mGapBetweenPpaginates * (MiddleGridIndex + i);

                Vector3 pos = this.mPaginates[i].transform.localPosition;

                pos.x+=distance;


                this.mPaginates[i].transform.localPosition = pos;
            }


        }
        else
        {
            int MiddleGridIndex = this.mCurrentActivePagenates / 2;

            for (int i = MiddleGridIndex; i >= 0; i--)
            {
                float distance = mGapBetweenPpaginates / 2 + (MiddleGridIndex - i);

                Vector3 pos = this.mPaginatesCenterPos;

                pos.x-=distance;
                Debug.Log("co -- " + i);

                this.mPaginates[i].transform.localPosition = pos;
            }

            for (int i = MiddleGridIndex + 1; i < this.mCurrentActivePagenates; i++)
            {
                float distance = mGapBetweenPpaginates / 2 + (i - (MiddleGridIndex + 1)) * mGapBetweenPpaginates;

              Vector3 pos = this.mPaginatesCenterPos;

              pos.x += distance;
              Debug.Log("Add -- " + distance);

              this.mPaginates[i].transform.localPosition = pos;
            }
        }

    }
}
