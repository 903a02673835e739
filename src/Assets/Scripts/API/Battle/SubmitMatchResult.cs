using System;
using API;

namespace API.Battle
{
    /// <summary>
    /// Sends the stage's match result; the answer gives the result, the auto rewards and the rating's rewards.
    /// Once the server has the result, the saved battle is no longer one to recover.
    /// </summary>
    public class SubmitMatchResult : ApiBase
    {
        public class Response
        {
            public MatchResultReturnServerData matchResultData;
            public AutoRewardData[] autoRewards;
            public StageRewardData[] stageRewards;
        }

        private Action<Response> onComplete;
        private MatchResultServerData matchData;

        public SubmitMatchResult(MatchResultServerData matchData, Action<Response> onComplete)
        {
            this.onComplete = onComplete;
            this.matchData = matchData;
            Request();
        }

        public override void OnResponseSuccess(ServerEvent e)
        {
            LevelSerializer.RemoveBattleData();
            LevelSerializer.RemoveStageData();
            MatchResultReturnServerData result = (MatchResultReturnServerData)e.arguments["result"];
            ServerReturnResultData data = result.serverReturnResultData;
            onComplete(new Response
            {
                matchResultData = result,
                autoRewards = data.autoRewards == null ? null : data.autoRewards.ToArray(),
                stageRewards = data.stageRewards == null ? null : data.stageRewards.ToArray(),
            });
        }

        public override Action GetAPI()
        {
            return delegate
            {
                serverConnection.SubmitMatchResult(matchData);
            };
        }

        public override string GetServerEventType()
        {
            return ServerEvent.END_GAME;
        }
    }
}
