/*
 * Claims achievement rewards from the server, either for one achievement or for all of them, with
 * each request sent as soon as its object is constructed. On success, both wrap the
 * MatchResultReturnServerData found under the "result" argument in a UserAssetCollection and pass
 * it to onComplete. A FRIEND_LIST_FULL error goes to onBagFull instead of the base handling, and
 * any other error falls through to ApiBase.
 */
using System;

namespace API.Achievement
{
    public class Collect : ApiBase
    {
        private Action<UserAssetCollection> onComplete;        
        private Action onBagFull;

        private UIAchievementData achievementData;

        /// <summary>
        /// Fields are assigned before Request() because the request starts inside the constructor,
        /// and both the GetAPI delegate and the response handlers read them.
        /// </summary>
        public Collect(UIAchievementData achievementData, Action<UserAssetCollection> onComplete, Action onBagFull)
        {            
            this.achievementData = achievementData;
            this.onComplete = onComplete;            
            this.onBagFull = onBagFull;
            Request();
        }

        public override void OnResponseSuccess(ServerEvent e)
        {
            UserAssetCollection collection = new UserAssetCollection((MatchResultReturnServerData)e.arguments["result"], true);

            onComplete(collection);
        }

        public override bool OnResponseError(ErrorHandler.ErrorCode errorCode, ServerEvent e)
        {
            // Returning true here keeps the base handler from processing FRIEND_LIST_FULL;
            // onBagFull is invoked without a null check, so callers must pass one.
            if (errorCode == ErrorHandler.ErrorCode.FRIEND_LIST_FULL)
            {
                onBagFull();
                return true;
            }
            else
            {
                return base.OnResponseError(errorCode, e);
            }
        }
        
        public override Action GetAPI()
        {
            return delegate
            {
                // Only achievementID is sent; nothing else from achievementData goes to the
                // server.
                ServerConnection.GetInstance().CollectAchievement(this.achievementData.achievementID);
            };
        }
        
        public override string GetServerEventType()
        {
            return ServerEvent.COLLECT_ACHIEVEMENT;
        }
    }

    public class CollectAll : ApiBase
    {
        private Action<UserAssetCollection> onComplete;
        private Action onBagFull;

        public CollectAll(Action<UserAssetCollection> onComplete, Action onBagFull)
        {            
            this.onComplete = onComplete;
            this.onBagFull = onBagFull;
            Request();
        }

        public override void OnResponseSuccess(ServerEvent e)
        {
            UserAssetCollection collection = new UserAssetCollection((MatchResultReturnServerData)e.arguments["result"], true);
            onComplete(collection);
        }

        public override bool OnResponseError(ErrorHandler.ErrorCode errorCode, ServerEvent e)
        {
            if (errorCode == ErrorHandler.ErrorCode.FRIEND_LIST_FULL)
            {
                onBagFull();
                return true;
            }
            else
            {
                return base.OnResponseError(errorCode, e);
            }
        }        

        public override Action GetAPI()
        {
            return delegate
            {
                ServerConnection.GetInstance().CollectAchievementAll();
            };
        }

        public override string GetServerEventType()
        {
            // CollectAll reports the same event type as Collect, and its success handler reads the
            // response the same way.
            return ServerEvent.COLLECT_ACHIEVEMENT;
        }
    }
}
