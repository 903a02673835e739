using System;

namespace API.User
{
    /// <summary>Shows one of the player's titles with the name (the name stays); the profile's nickname takes the title.</summary>
    public class ChangeNickname : ApiBase
    {
        private Action onComplete;
        private int titleID;

        public ChangeNickname(int titleID, Action onComplete)
        {
            this.titleID = titleID;
            this.onComplete = onComplete;
            Request();
        }

        public override void OnResponseSuccess(ServerEvent e)
        {
            GlobalData.GetInstance().playerProfile.nickname = Translate.T("TITLE_" + titleID);
            onComplete();
        }

        public override Action GetAPI()
        {
            return delegate
            {
                serverConnection.Rename(GlobalData.GetInstance().playerProfile.username, titleID);
            };
        }

        public override string GetServerEventType()
        {
            return ServerEvent.RENAME;
        }
    }
}
