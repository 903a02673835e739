using System;
using API;

namespace API.Monetization
{
    /// <summary>The extra coins of a watched stage-clear video.</summary>
    public class StageComplete : ApiBase
    {
        private Action<UserAssetCollection> onComplete;

        public StageComplete(Action<UserAssetCollection> onComplete)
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
                serverConnection.StageCompleteVideoReward();
            };
        }

        public override string GetServerEventType()
        {
            return ServerEvent.STAGE_COMPLETE_VIDEO;
        }
    }
}
