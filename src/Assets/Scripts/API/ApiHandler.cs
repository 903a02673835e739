/*
 * Drives one API call on a hidden GameObject. Create registers a hold and a listener for the event
 * type, adds the handler to a static pending list, waits, then invokes the API. The reply reaches
 * OnApiResponse, which takes the handler off the pending list, waits again, releases the hold and
 * passes the result to the ApiBase. The handler destroys itself after a success or a handled
 * error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace API
{
    public class ApiHandler : iMono
    {
        public ApiBase apiBase;
        public ServerEvent.ServerResultCode serverResultCode;

        /// <summary>
        /// Shared by all handlers, and isCallingApi reads its count. A coroutine runs up to its
        /// first yield inside StartCoroutine, so the handler is listed before Create returns.
        /// </summary>
        private static List<ApiHandler> handlers = new List<ApiHandler>();

        /// <summary>
        /// To see if there is any Api call still pending server response
        /// </summary>
        public static bool isCallingApi { get { return ApiHandler.handlers.Count > 0; } }        

        public static ApiHandler Create(ApiBase apiBase)
        {
            ApiHandler handler = CreateGameObject<ApiHandler>("[API Handler] " + apiBase.GetServerEventType());
            handler.gameObject.hideFlags = HideFlags.HideInHierarchy | HideFlags.HideInInspector;

            handler.SetupAndCall(apiBase);

            return handler;
        }

        /// <summary>
        /// Hides iMono.guid. It is set once in SetupAndCall and used to find this handler in the
        /// pending list.
        /// </summary>
        public string guid { get; private set; }

        private void SetupAndCall(ApiBase apiBase)
        {
            this.apiBase = apiBase;
            EventSystemManager.AddHold(this, apiBase.GetServerEventType());
            // The listener is named by a string, which ties it to OnApiResponse below.
            EventManager.GetInstance().addEventListener(apiBase.GetServerEventType(), gameObject, "OnApiResponse");
            guid = System.Guid.NewGuid().ToString();
            StartCoroutine(CallApiCoroutine());
        }
        
        private IEnumerator CallApiCoroutine()
        {
            handlers.Add(this);
            if (MainUILoadingController.isEnabled)
            {
                yield return new WaitForSeconds(0.5f);
            }

            yield return new WaitForEndOfFrame();

            apiBase.GetAPI().Invoke();            
        }

        public void OnApiResponse(ServerEvent e)
        {
            StartCoroutine(_OnApiResponse(e));
        }

        private IEnumerator _OnApiResponse(ServerEvent e)
        {
            handlers.RemoveAll(x => x.guid == guid);

            if (MainUILoadingController.isEnabled)
            {
                yield return new WaitForSeconds(0.2f);
            }
            
            yield return new WaitForEndOfFrame();

            EventSystemManager.RemoveHold(this, apiBase.GetServerEventType());

            // A null event only releases the hold and leaves the handler alive. An error that
            // OnResponseError does not handle also leaves it alive with its listener registered.
            if (e != null)
            {
                serverResultCode = e.result;
                if (e.result == ServerEvent.ServerResultCode.SUCCESS)
                {
                    apiBase.OnResponseSuccess(e);
                    RemoveAllListeners();
                }
                else
                {                    
                    // The numeric code is cast straight to the enum, so codes the enum does not
                    // name still pass through as raw values.
                    var errorCode = (ErrorHandler.ErrorCode)e.error.errorCode;
                    if (apiBase.OnResponseError(errorCode, e))
                    {                        
                        ServerConnection.GetInstance().DestroyRequest(e);
                        RemoveAllListeners();
                    }
                }                
            }                        
        }
        
        public void RemoveAllListeners()
        {
            EventSystemManager.RemoveHold(this, apiBase.GetServerEventType());
            EventManager.RemoveAllEventListeners(gameObject);
            Destroy( () => { });
        }
    }
}
