/*
 * Lays out a five-column grid of icon RectTransforms inside a scroll content and keeps at most
 * MAX_ICON of them alive, recycling rows as the scroll index changes. It also records which bag
 * ids are favourites. SetUpUI must run first: it places or clones icons from the template, sizes
 * the content, fills CheckScrollList and resets both scroll indices. UpdateScrollContent then
 * rotates IconList by five entries per row moved, and GetPos places icons relative to the
 * iconX/iconY origin that SetUpUI set.
 */
using UnityEngine;
using System.Collections.Generic;

public class UITeamScrollView : UIScrollView
{
	protected const int MAX_ICON = 50;
	private const int MAX_ROW = 10;
	protected const float PADDINGX = 128.3133f;
	protected bool isFull = false;
	public List<int> favBagId;
	public bool favChange;

	protected override void Awake()
	{
		base.Awake();
		favBagId = new List<int>();
	}

	public void SetUpUI( int heroCount, float marginTop, float marginBottom, float scrollBarH, float scrollBarY)
	{
	
		//レイアウト初期化 先にheroCountをsetしておく
		totalIconCount = heroCount;
		// Rounds up to whole rows, e.g. 12 heroes gives 11/5+1 = 3; 0 heroes still gives 1 row
		// because -1/5 truncates to 0.
		totalRow = ( heroCount - 1 ) / 5 + 1;

		// Difference between the old and new top margin, used to shift the grid origin of icons
		// that are reused.
		float temp = this.marginTop - marginTop;
		this.marginTop = marginTop;
		this.marginBottom = marginBottom;

		icon.gameObject.SetActive( true );
        scrollBar.GetComponent<RectTransform>().sizeDelta = new Vector2( scrollBar.GetComponent<RectTransform>().sizeDelta.x, scrollBarH );
		scrollBar.transform.localPosition = new Vector3( scrollBar.transform.localPosition.x, scrollBarY, scrollBar.transform.localPosition.z );
		int size = IconList.Count;
		for ( int i = 0; i < heroCount && i < MAX_ICON; i++ )
		{
			int x =  i % 5;
			int y =	 i / 5;
			RectTransform obj;
			if( i < size )
			{
				// iconY is shifted only once, before the first GetPos, so every later reused icon
				// follows the same new origin.
				if( i == 0 )
					iconY += temp;

				obj = IconList[i];
				obj.localPosition = GetPos( i );
			}
			else
			{		
				obj = Instantiate( icon );
				obj.SetParent( scrollContent.transform );
				obj.localPosition = icon.localPosition;
				obj.localScale = icon.localScale;
				obj.anchoredPosition = icon.anchoredPosition;
				obj.anchorMax = icon.anchorMax;
				obj.anchorMin = icon.anchorMin;
				obj.pivot = icon.pivot;

				float tmpX = obj.localPosition.x + x * PADDINGX;
				float tmpY = -marginTop + obj.localPosition.y + y * PADDINGY;
				// The first cloned icon's position becomes the grid origin that GetPos builds on.
				if( i == 0 )
				{
					iconX = tmpX;
					iconY = tmpY;
				}

				obj.localPosition = new Vector3( tmpX, tmpY, 0f );
				IconList.Add( obj );
			}
		}

		icon.gameObject.SetActive( false );
		
        // Height covers (totalIconCount-1)/5 row steps plus both margins, and is never less than
        // the parent's height.
        float newSize = -PADDINGY * ( ( totalIconCount - 1 )/ 5 ) + marginBottom + marginTop;
        float parentY = scrollContent.parent.gameObject.GetComponent<RectTransform>().sizeDelta.y;
        if (newSize < parentY)
        {
            newSize = parentY;
        }
        scrollContent.sizeDelta = new Vector2(scrollContent.sizeDelta.x, newSize);

        // A built list holds 1, then extraRow values, then 0, which is totalRow - MAX_ROW + 2
        // entries; with no extra rows it stays empty.
        if (this.CheckScrollList.Count != this.totalRow - MAX_ROW + 2 || this.CheckScrollList.Count == 0)
        {
            this.CheckScrollList.RemoveRange(0, this.CheckScrollList.Count);
            extraRow = this.totalRow - MAX_ROW;

            if (extraRow > 0)
            {
                float slices = 1f / (extraRow + 1f);

                this.CheckScrollList.Add(1);

                for (int i = 1; i < extraRow + 1; i++)
                {
                    float temp2 = slices * i;

                    float max = this.totalRow;

                    // E.g. totalRow 14, extraRow 4, i=1: 1 - (8/14*0.2 + 3/14) ≈ 0.671.
                    temp2 = 1f - ((max - 6f) / max * temp2 + 3f / max);
                    this.CheckScrollList.Add(
                    temp2
                    );
                }

                this.CheckScrollList.Add(
                0
                );
            }
        }

		lastScrollIndex = 0;
		currentScrollIndex = 0;

	}

	protected override void UpdateScrollContent()
	{
		if( lastScrollIndex < currentScrollIndex )
		{
			// Moving forward by one row from 0 sends the front five icons to the end, with indices
			// 50..54.
			for( int i = lastScrollIndex; i < currentScrollIndex; i++ )
			{
				for( int j = 0; j < 5; j++ )
				{
					RectTransform obj = IconList[0];
					IconList.Add( obj );
					IconList.RemoveAt( 0 );
					obj = UpdateIcon( obj, j + MAX_ICON + i * 5, 49 );		
				}
			}
		}
		else
		{
			for( int i = lastScrollIndex; i > currentScrollIndex; i-- )
			{
				// Assumes exactly MAX_ICON icons; the last five are copied to the front, then the
				// duplicates are cut at MAX_ICON.
				for( int j = MAX_ICON - 1; j >= MAX_ICON - 5; j-- )
				{
					RectTransform obj = IconList[MAX_ICON - 1];
					obj = UpdateIcon( obj, j - MAX_ICON + i * 5, MAX_ICON - 1 );
					IconList.Insert(0,obj);
				}
					
				IconList.RemoveRange( MAX_ICON, 5 );
			}
		}
	}
		

	protected override Vector3 GetPos( int id )
	{
		// E.g. id 7 gives column 2, row 1.
		int x = 	id % 5;
		int y =	 	id / 5;
		
		return new Vector3( iconX + x * PADDINGX, 
		                   iconY + y * PADDINGY ,
		                   0f );
	}

	
	public void favouriteChange(int bagId, bool fav){
		// Set even when the list is left unchanged; Contains keeps ids unique.
		favChange = true;
		if(fav){
			if(!favBagId.Contains(bagId)){
				favBagId.Add(bagId);
			}
		}else{
			if(favBagId.Contains(bagId)){
				favBagId.Remove(bagId);
			}
		}
	}
}
