using System;
using API;

namespace API.Gift
{
    /// <summary>Collects the daily gift; the answer syncs its row, so the next one can be collected from the next day.</summary>
    public class CollectDailyGift : ApiBase
    {
        private Action<UserAssetCollection> onComplete;

        public CollectDailyGift(Action<UserAssetCollection> onComplete)
        {
            this.onComplete = onComplete;
            Request();
        }

        public override void OnResponseSuccess(ServerEvent e)
        {
            onComplete(new UserAssetCollection((MatchResultReturnServerData)e.arguments["result"], true));
        }

        public override Action GetAPI()
        {
            return delegate
            {
                serverConnection.CollectDailyGift();
            };
        }

        public override string GetServerEventType()
        {
            return ServerEvent.DAILY_GIFT_OPEN;
        }
    }
}
