using System;
using System.Collections.Generic;

namespace API.Equipment
{
    /// <summary>Sends the bag's favourite equipment (the marks changed on these ones included).</summary>
    public class Favourite : ApiBase
    {
        private Action onComplete;
        private List<UIEquipmentData> equipments;

        public Favourite(List<UIEquipmentData> equipments, Action onComplete)
        {
            // Both fields are set before Request() because GetAPI's delegate reads equipments and
            // Request() may run it.
            this.equipments = equipments;
            this.onComplete = onComplete;
            Request();
        }

        public override void OnResponseSuccess(ServerEvent e)
        {
            foreach (UIEquipmentData equipmentData in equipments)
            {
                // The marks are cleared only after the server accepts the list, so a failed send
                // leaves them marked as modified.
                equipmentData.ClearModifiedFavourite();
            }
            onComplete();
        }

        public override Action GetAPI()
        {
            return delegate
            {
                // The start is the table's current favourites. The local marks on these equipments
                // then override it: add if missing, so there are no duplicates, and remove every
                // copy if unmarked.
                List<int> favBagIds = Game.runtimeData.db.equipmentBagTable.FindAll(x => x.isFavourited).ConvertAll(x => x.bagID);
                foreach (UIEquipmentData equipmentData in equipments)
                {
                    if (equipmentData.isFavourited && !favBagIds.Contains(equipmentData.bagID))
                    {
                        favBagIds.Add(equipmentData.bagID);
                    }
                    else if (!equipmentData.isFavourited)
                    {
                        favBagIds.RemoveAll(id => id == equipmentData.bagID);
                    }
                }
                serverConnection.SetEquipFavourite(favBagIds);
            };
        }

        public override string GetServerEventType()
        {
            return ServerEvent.SET_FAV;
        }
    }
}
