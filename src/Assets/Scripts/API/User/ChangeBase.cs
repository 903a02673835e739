using System;

namespace API.User
{
    /// <summary>Sets the coin base the player's heroes stand on in battle.</summary>
    public class ChangeBase : ApiBase
    {
        private Action onComplete;
        private BaseData baseData;

        public ChangeBase(BaseData baseData, Action onComplete)
        {
            this.baseData = baseData;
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
                serverConnection.ChangeBase(baseData.baseID);
            };
        }

        public override string GetServerEventType()
        {
            return ServerEvent.CHANGE_BASE;
        }
    }
}
