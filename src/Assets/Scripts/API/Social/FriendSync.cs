using System;
using System.Collections.Generic;
using API;

namespace API.Social
{
    /// <summary>Syncs the partners, then hands on the friends among them.</summary>
    public class FriendSync : ApiBase
    {
        private Action<List<FriendData>> onComplete;

        public FriendSync(Action<List<FriendData>> onComplete, bool shouldCheckBag)
        {
            this.onComplete = onComplete;
            Request(shouldCheckBag);
        }

        public override void OnResponseSuccess(ServerEvent e)
        {
            onComplete(DB.GetInstance().GetList<FriendData>("friend").FindAll(x => x.isFriend));
        }

        public override Action GetAPI()
        {
            return delegate
            {
                serverConnection.SyncFriends(false);
            };
        }

        public override string GetServerEventType()
        {
            return ServerEvent.FRIEND_SYNC;
        }
    }
}
