/*
 * Wraps one purchase record as a list row with a fixed height of 50. The title falls back to the
 * translated description when the translated name is null or empty. Both dates are formatted as
 * MM/dd/yyyy HH:mm, with 24-hour time.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIPurchaseRecord_ListViewData : ListViewData
{
	public IapRecordData iApRecordData { get; private set; }

	public UIPurchaseRecord_ListViewData (IapRecordData iApRecordData)
	{
		this.iApRecordData = iApRecordData;
	}

	public override float GetHeight ()
	{
		return 50;
	}

	public string titleText {
		get {
			return string.IsNullOrEmpty (iApRecordData.translatedName) ?
				iApRecordData.translatedDescription : iApRecordData.translatedName;
		}
	}

	public DateTime purchaseDate {
		get {
			return iApRecordData.creditDateTime;
		}
	}

	public DateTime expireDate {
		get {
			return iApRecordData.expireDateTime;
		}
	}

	public string purchaseDateText {
		get {
			return string.Format ("{0:MM/dd/yyyy HH:mm}", purchaseDate);
		}
	}

	public string expireDateText {
		get {
			return string.Format ("{0:MM/dd/yyyy HH:mm}", expireDate);
		}
	}
}
