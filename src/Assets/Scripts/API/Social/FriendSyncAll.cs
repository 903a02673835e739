using System;
using System.Collections.Generic;
using API;

namespace API.Social
{
    /// <summary>Syncs the partners, then hands on all of them: the friends and the other players.</summary>
    public class FriendSyncAll : ApiBase
    {
        private Action<List<FriendData>> onComplete;

        public FriendSyncAll(Action<List<FriendData>> onComplete, bool shouldCheckBag)
        {
            this.onComplete = onComplete;
            Request(shouldCheckBag);
        }

        public override void OnResponseSuccess(ServerEvent e)
        {
            onComplete(DB.GetInstance().GetList<FriendData>("friend"));
        }

        public override Action GetAPI()
        {
            return delegate
            {
                serverConnection.SyncFriends(true);
            };
        }

        public override string GetServerEventType()
        {
            return ServerEvent.FRIEND_SYNC;
        }
    }
}
