using System;
using System.Collections.Generic;

namespace API.Equipment
{
    public class Sell : ApiBase
    {
        private Action onComplete;
        private List<UIEquipmentData> equipments;

        public Sell(List<UIEquipmentData> equipments, Action onComplete)
        {
            this.equipments = equipments;
            this.onComplete = onComplete;
            Request();
        }

        public override void OnResponseSuccess(ServerEvent e)
        {
            onComplete();
        }

        public override Action GetAPI()
        {
            return delegate
            {
                serverConnection.SellEquipment(equipments.ConvertAll(x => (EquipmentsServerData)x.equipmentServerData));
            };
        }

        public override string GetServerEventType()
        {
            return ServerEvent.SELL_EQUIPMENT;
        }
    }
}
