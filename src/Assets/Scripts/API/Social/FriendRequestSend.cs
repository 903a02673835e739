using System;
using API;

namespace API.Social
{
    /// <summary>Asks a player to be friends.</summary>
    public class FriendRequestSend : ApiBase
    {
        private Action onComplete;
        private FriendData friendData;

        public FriendRequestSend(FriendData friendData, Action onComplete)
        {
            this.onComplete = onComplete;
            this.friendData = friendData;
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
                serverConnection.RequestFriendRequest(friendData.userID);
            };
        }

        public override string GetServerEventType()
        {
            return ServerEvent.FRIEND_REQUEST;
        }
    }
}
