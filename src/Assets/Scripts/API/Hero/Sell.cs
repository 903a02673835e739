using System;
using System.Collections.Generic;

namespace API.Hero
{
    public class Sell : ApiBase
    {
        private Action onComplete;
        private List<UIHeroData> heroes;

        public Sell(List<UIHeroData> heroes, Action onComplete)
        {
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
                serverConnection.SellHeroes(heroes.ConvertAll(x => x.bagID));
            };
        }

        public override string GetServerEventType()
        {
            return ServerEvent.SELL_HERO;
        }
    }
}
