using System;
using System.Collections.Generic;

namespace API.Shop
{
    /// <summary>Trades for an exchange, giving the heroes and equipments chosen for its requirements.</summary>
    public class Exchange : ApiBase
    {
        private Action<UserAssetCollection> onComplete;
        private UIExchangeData exchangeData;

        public Exchange(UIExchangeData exchangeData, Action<UserAssetCollection> onComplete, Action onHeroFull, Action onEquipFull)
        {
            this.exchangeData = exchangeData;
            this.onComplete = onComplete;
            CheckBag(new List<UserAsset> { exchangeData.userAsset }, delegate
            {
                Request();
            }, exchangeData.userAsset.type == UserAsset.Type.EQUIP ? onEquipFull : onHeroFull);
        }

        public override void OnResponseSuccess(ServerEvent e)
        {
            onComplete(new UserAssetCollection(new List<UserAsset> { new UserAsset(exchangeData.userAsset) }));
        }

        public override Action GetAPI()
        {
            return delegate
            {
                serverConnection.Exchange(exchangeData.exchangeID, exchangeData.selectedHeroBagIDs, exchangeData.selectedEquipmentBagIDs);
            };
        }

        public override string GetServerEventType()
        {
            return ServerEvent.EXCHANGE;
        }
    }
}
