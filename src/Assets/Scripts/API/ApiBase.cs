/*
 * Base for one server API call. A subclass supplies the event type, the action that sends the
 * request and the success handler, then calls Request. Request builds an ApiHandler that sends the
 * call and routes the reply to OnResponseSuccess or OnResponseError. Request can first run
 * CheckBag, which blocks the call when hero or equipment counts exceed the profile's slots.
 */
using System;
using System.Collections.Generic;

namespace API
{
    public abstract class ApiBase
    {
        protected ApiHandler handler;

        protected ServerConnection serverConnection { get { return ServerConnection.GetInstance(); } }
        /// <summary>
        /// Returning true marks the error as handled, and ApiHandler then drops the request and its
        /// listeners; returning false leaves both in place.
        /// </summary>
        public virtual bool OnResponseError(ErrorHandler.ErrorCode errorCode, ServerEvent e)
        {
            if (errorCode == ErrorHandler.ErrorCode.FRIEND_LIST_FULL)
            {
                Game.mainUIController.ShowBothSlotFullPopup(delegate
                {
                });
                return true;
            }
            else
            {
                UnityEngine.Debug.LogWarning("API Response Fail, Error Code: #" + e.error.errorCode + ", " + e.error.message);
                Game.mainUIController.showErrorPopup(e.error, null);
                return false;
            }
        }

        public abstract string GetServerEventType();

        public abstract Action GetAPI();

        public abstract void OnResponseSuccess(ServerEvent e);

        protected void Request(bool shouldCheckBag = false, List<UserAsset> predictedAssets = null)
        {
            // When the bag is full, no ApiHandler is made and handler keeps its earlier value. A
            // null predictedAssets becomes an empty list, which checks both heroes and equipment.
            if (shouldCheckBag)
            {
                if (predictedAssets == null)
                    predictedAssets = new List<UserAsset>();

                CheckBag(predictedAssets, delegate
                {
                    handler = ApiHandler.Create(this);
                });
            }
            else
            {
                handler = ApiHandler.Create(this);
            }
        }

        protected void CheckBag(List<UserAsset> predictedAssets, Action onAvailable, Action onFull = null)
        {
            var profile = GlobalData.GetInstance().playerProfile;
            bool shouldCheckHero = true, shouldCheckEquip = true;
            // An empty list checks both kinds; otherwise only the kinds present are checked, so a
            // list holding one HERO asset skips the equipment check.
            if (predictedAssets.Count > 0)
            {
                if (!predictedAssets.Exists(x => x.type == UserAsset.Type.HERO))
                {
                    shouldCheckHero = false;
                }
                if (!predictedAssets.Exists(x => x.type == UserAsset.Type.EQUIP))
                {
                    shouldCheckEquip = false;
                }
            }
                        
            // Counts as full when the slot limit is below the current count, e.g. heroSlot 50 with
            // 52 heroes; equal numbers still pass.
            if ((shouldCheckHero && profile.heroSlot < ServerConnection.GetInstance().NumberOfHeroes()) ||
                (shouldCheckEquip && profile.equipSlot < ServerConnection.GetInstance().NumberOfEquips()))
            {
                if (onFull == null)
                {
                    Game.mainUIController.ShowBothSlotFullPopup(delegate
                    {
                    });
                }
                else
                {
                    onFull();
                }                
            }
            else
            {
                onAvailable();
            }
        }
    }
}
