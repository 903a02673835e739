using System;
using System.Collections.Generic;

/// <summary>
/// The page where the heroes of one card are picked for a requirement (HEROBAG_SELECT_SPECIFY); its parameter is a Data.
/// </summary>
public class UIHeroBagSelectSpecify_MainUICanvas : MainUICanvas {

	/// <summary>The card and how many of it to pick, the heroes to pick from and those picked, and what cancel and confirm do.</summary>
	public class Data {
		public int cardID;
		public int quantity;
		public List<UIHeroData> availableHeroes;
		public List<int> selectedBagIds;
		public Action onCancel;
		public Action<List<int>> onConfirm;

		public Data(int cardID, int quantity, List<UIHeroData> availableHeroes, List<int> selectedBagIds, Action onCancel, Action<List<int>> onConfirm) {
			this.cardID = cardID;
			this.quantity = quantity;
			this.availableHeroes = availableHeroes;
			this.selectedBagIds = selectedBagIds;
			this.onCancel = onCancel;
			this.onConfirm = onConfirm;
		}
	}
}
