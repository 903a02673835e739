using System;
using API;

namespace API.Battle
{
    public class ExplorerStart : ApiBase
    {
        private Action onComplete;
        private UIExplorerData explorerData;

        public ExplorerStart(UIExplorerData explorerData, Action onComplete)
        {
            this.onComplete = onComplete;
            this.explorerData = explorerData;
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
                serverConnection.StartExplorer(explorerData.chapterId);
            };
        }

        public override string GetServerEventType()
        {
            return ServerEvent.EXPLORER_START;
        }
    }
}
