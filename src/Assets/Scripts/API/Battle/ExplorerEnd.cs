/*
 * Ends an exploration for a chapter on the server and hands the reward UserAssetCollection to
 * onComplete, labelled with the SEARCH_ISLAND_RESULT title and description strings. A
 * FRIEND_LIST_FULL error opens the both-slots-full popup and is reported as handled; other errors
 * go to ApiBase.
 */
using System;
using API;

namespace API.Battle
{
    public class ExplorerEnd : ApiBase
    {
        private Action<UserAssetCollection> onComplete;
        private Action onBagFull;
        private UIExplorerData explorerData;

        public ExplorerEnd(UIExplorerData explorerData, Action<UserAssetCollection> onComplete)
        {
            this.onComplete = onComplete;
            this.onBagFull = onBagFull;
            this.explorerData = explorerData;
            Request(true);
        }

        public override void OnResponseSuccess(ServerEvent e)
        {
            UserAssetCollection collection = new UserAssetCollection((MatchResultReturnServerData)e.arguments["result"], true);
            // Title and description are set before onComplete, so the receiver gets the collection
            // already labelled.
            collection.SetTitle("SEARCH_ISLAND_RESULT_TITLE");
            collection.SetDescription("SEARCH_ISLAND_RESULT_DESCRIPTION");
            onComplete(collection);
        }

        public override Action GetAPI()
        {
            return delegate
            {
                serverConnection.EndExplorer(explorerData.chapterId);
            };
        }

        public override bool OnResponseError(ErrorHandler.ErrorCode errorCode, ServerEvent e)
        {
            if (errorCode == ErrorHandler.ErrorCode.FRIEND_LIST_FULL)
            {
                // The popup gets an empty callback, so closing it does nothing further, and
                // onComplete is never called for this response.
                Game.mainUIController.ShowBothSlotFullPopup(delegate
                {
                });
                return true;
            }
            else
            {
                return base.OnResponseError(errorCode, e);
            }
        }

        public override string GetServerEventType()
        {
            return ServerEvent.EXPLORER_END;
        }
    }
}
