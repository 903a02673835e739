using System;
using System.Collections.Generic;

namespace API.Hero
{
    /// <summary>Feeds these heroes to the target hero (its EXP or its boosts grow).</summary>
    public class PowerUp : ApiBase
    {
        private Action onComplete;
        private UIHeroData targetHeroData;
        private List<UIHeroData> heroes;

        public PowerUp(UIHeroData targetHeroData, List<UIHeroData> heroes, Action onComplete)
        {
            this.targetHeroData = targetHeroData;
            this.heroes = heroes;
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
                serverConnection.Progression(targetHeroData.bagID, heroes.ConvertAll(x => x.bagID));
            };
        }

        public override string GetServerEventType()
        {
            return ServerEvent.POWERUP;
        }
    }
}
