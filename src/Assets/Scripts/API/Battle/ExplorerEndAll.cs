using System;
using API;

namespace API.Battle
{
    /// <summary>Ends every finished explorer at once (EndExplorer of chapter 0).</summary>
    public class ExplorerEndAll : ApiBase
    {
        const int ALL_CHAPTERS = 0;

        private Action<UserAssetCollection> onComplete;

        public ExplorerEndAll(Action<UserAssetCollection> onComplete)
        {
            this.onComplete = onComplete;
            Request(true);
        }

        public override void OnResponseSuccess(ServerEvent e)
        {
            UserAssetCollection collection = new UserAssetCollection((MatchResultReturnServerData)e.arguments["result"], true);
            collection.SetTitle("SEARCH_ISLAND_RESULT_TITLE");
            collection.SetDescription("SEARCH_ISLAND_RESULT_DESCRIPTION");
            onComplete(collection);
        }

        public override Action GetAPI()
        {
            return delegate
            {
                serverConnection.EndExplorer(ALL_CHAPTERS);
            };
        }

        public override string GetServerEventType()
        {
            return ServerEvent.EXPLORER_END;
        }
    }
}
