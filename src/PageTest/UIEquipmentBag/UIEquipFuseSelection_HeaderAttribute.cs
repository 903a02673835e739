/*
 * Shows a before-and-after attribute value pair with an arrow and colours the new value by whether
 * it rose or fell. Setup blanks the display; Refresh takes the current and new values, and a
 * negative number means that side has no value.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEquipFuseSelection_HeaderAttribute : iMono 
{
	public Text valueFrom_Label, valueTo_Label;
	public Image arrow_Image;
	
	public Sprite arrowNoChange_Sprite, arrowChanged_Sprite;
	
	private Color textColorFrom = Common.Hex2Color( "#FFFFFF" );
	private Color textColorEqual = Common.Hex2Color( "#FFFFFF" );
	private Color textColorPositive = Common.Hex2Color( "#649800FF" );
	private Color textColorNegative = Common.Hex2Color( "#980000FF" );
	
	public UIEquipFuseSelection_HeaderAttribute Setup()
	{
		// Passing -1 for both sides takes the empty branch, so both labels read "--".
		this.Refresh ( -1, -1 );
		return this;
	}
	
	public void Refresh( int valueFrom, int valueTo )
	{
		// A missing from-value blanks both sides, even when valueTo is set.
		if( valueFrom < 0 )
		{
			this.valueFrom_Label.text = "--";
			this.valueFrom_Label.color = this.textColorEqual;
			
			this.valueTo_Label.text = "--";
			this.valueTo_Label.color = this.textColorEqual;
			
			this.arrow_Image.sprite = this.arrowNoChange_Sprite;
		}
		else if( valueTo < 0 )
		{
			this.valueFrom_Label.text = valueFrom.ToNumberString();
			this.valueFrom_Label.color = this.textColorFrom;
			
			this.valueTo_Label.text = "--";
			this.arrow_Image.sprite = this.arrowNoChange_Sprite;
			this.valueTo_Label.color = this.textColorEqual;
		}
		else
		{
			this.valueFrom_Label.text = valueFrom.ToNumberString();
			this.valueTo_Label.text = valueTo.ToNumberString();
			
			this.valueFrom_Label.color = this.textColorFrom;
			
			if( valueFrom == valueTo )
			{
				this.arrow_Image.sprite = this.arrowNoChange_Sprite;
				this.valueTo_Label.color = this.textColorEqual;
			}
			else
			{
				this.arrow_Image.sprite = this.arrowChanged_Sprite;
				// Example: 10 to 12 takes textColorPositive, and 12 to 10 takes textColorNegative.
				this.valueTo_Label.color = valueTo > valueFrom? this.textColorPositive : this.textColorNegative;
			}
		}
	}
}
