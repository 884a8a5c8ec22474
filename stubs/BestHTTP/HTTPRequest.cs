// Stand-in for BestHTTP's HTTPRequest, HTTPResponse, HTTPMethods, HTTPRequestStates and
// OnRequestFinishedDelegate, on System.Net.Http.HttpClient. Send() runs the request on a worker;
// the callback runs on the engine's main loop, in the first frame after the answer (or the
// failure) came, from the hidden driver in HTTPManager.cs.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace BestHTTP
{
    public enum HTTPMethods
    {
        Get,
        Post,
    }

    public enum HTTPRequestStates
    {
        Initial,
        Processing,
        Finished,
        Error,
        Aborted,
        /// <summary>
        /// Nothing in this stub sets ConnectionTimedOut or Aborted, since it has no connect timeout
        /// and no Abort; BestHTTP gives the first when no connection is made within ConnectTimeout
        /// and the second after Abort.
        /// </summary>
        ConnectionTimedOut,
        TimedOut,
    }

    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public class HTTPRequest
    {
        private readonly Dictionary<string, List<string>> headers = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);

        public Uri Uri { get; private set; }
        public HTTPMethods MethodType { get; private set; }
        public OnRequestFinishedDelegate Callback { get; set; }
        public byte[] RawData { get; set; }
        public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(60);
        public HTTPRequestStates State { get; internal set; } = HTTPRequestStates.Initial;
        public Exception Exception { get; internal set; }
        public HTTPResponse Response { get; internal set; }

        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
        {
            Uri = uri;
            MethodType = methodType;
            Callback = callback;
        }

        public void SetHeader(string name, string value)
        {
            headers[name] = new List<string> { value };
        }

        /// <summary>The live list of this header's values, or null when it is not set.</summary>
        public List<string> GetHeaderValues(string name)
        {
            List<string> values;
            return headers.TryGetValue(name, out values) ? values : null;
        }

        public HTTPRequest Send()
        {
            State = HTTPRequestStates.Processing;
            HTTPManager.Start(this);
            return this;
        }

        internal async Task Run(HttpClient client)
        {
            var message = new HttpRequestMessage(MethodType == HTTPMethods.Post ? HttpMethod.Post : HttpMethod.Get, Uri);
            foreach (var h in headers)
            {
                // A header that HttpClient files with the content, such as Content-Type, is
                // refused here and not sent, whereas BestHTTP sends every header set on the
                // request.
                message.Headers.TryAddWithoutValidation(h.Key, h.Value);
            }
            if (RawData != null)
            {
                message.Content = new ByteArrayContent(RawData);
            }
            try
            {
                using (var cts = new System.Threading.CancellationTokenSource(Timeout))
                {
                    try
                    {
                        using (HttpResponseMessage answer = await client.SendAsync(message, cts.Token))
                        {
                            byte[] data = await answer.Content.ReadAsByteArrayAsync(cts.Token);
                            Response = new HTTPResponse((int)answer.StatusCode, answer.ReasonPhrase, data);
                            State = HTTPRequestStates.Finished;
                        }
                    }
                    catch (OperationCanceledException) when (cts.IsCancellationRequested)
                    {
                        State = HTTPRequestStates.TimedOut;
                    }
                }
            }
            catch (Exception e)
            {
                Exception = e;
                State = HTTPRequestStates.Error;
            }
        }
    }

    public class HTTPResponse
    {
        public int StatusCode { get; private set; }
        public string Message { get; private set; }
        public byte[] Data { get; private set; }

        /// <summary>A 2xx status.</summary>
        public bool IsSuccess { get { return StatusCode >= 200 && StatusCode < 300; } }

        public string DataAsText { get { return Data == null ? null : Encoding.UTF8.GetString(Data); } }

        internal HTTPResponse(int statusCode, string message, byte[] data)
        {
            StatusCode = statusCode;
            Message = message;
            Data = data;
        }
    }
}
