// Stand-in for BestHTTP's HTTPManager: one HttpClient for all requests, and the hand-over of
// finished requests to the engine's main loop through a hidden MonoBehaviour ("HTTP Update
// Delegator", kept across scene loads), whose Update calls their callbacks.
using System;
using System.Collections.Concurrent;
using System.Net.Http;
using UnityEngine;

namespace BestHTTP
{
    public static class HTTPManager
    {
        private static readonly ConcurrentQueue<HTTPRequest> finished = new ConcurrentQueue<HTTPRequest>();
        private static HttpClient client;
        private static HTTPUpdateDelegator driver;

        /// <summary>Connections open at once to one server; read when the first request is sent.</summary>
        public static byte MaxConnectionPerServer = 4;

        internal static void Start(HTTPRequest request)
        {
            if (driver == null)
            {
                var go = new GameObject("HTTP Update Delegator");
                UnityEngine.Object.DontDestroyOnLoad(go);
                driver = go.AddComponent<HTTPUpdateDelegator>();
            }
            if (client == null)
            {
                client = new HttpClient(new SocketsHttpHandler { MaxConnectionsPerServer = Math.Max(1, (int)MaxConnectionPerServer) });
                client.Timeout = System.Threading.Timeout.InfiniteTimeSpan;
            }
            request.Run(client).ContinueWith(_ => finished.Enqueue(request));
        }

        internal static void OnUpdate()
        {
            HTTPRequest request;
            while (finished.TryDequeue(out request))
            {
                request.Callback?.Invoke(request, request.Response);
            }
        }
    }

    internal sealed class HTTPUpdateDelegator : MonoBehaviour
    {
        void Update()
        {
            HTTPManager.OnUpdate();
        }
    }
}
