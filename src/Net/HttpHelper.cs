/*
 * Sends protobuf messages to the game server over HTTP through BestHTTP and sends each reply to
 * the handlers registered for its command number. SendMsg fills one reused Message with a header
 * and a body, and SendPosMsg packs, encrypts and posts it while showing UIBlocking.
 * OnRequestFinished decrypts and parses the reply, then calls the handlers stored under the
 * reply's CmdID. On failure ProccessError calls the handler stored under the request's CmdID plus
 * one with a null message, and UIBlocking is closed whenever OnRequestFinished runs.
 */
using BestHTTP;
using LuaInterface;
using System;
using System.Collections.Generic;
using rallario;

namespace Net
{
    public class HttpHelper
    {
        private static HttpHelper httpHelper;

        public delegate void HandlerDelegate(Message msg);
        private Dictionary<int, HandlerDelegate> m_eventListenTable = new Dictionary<int, HandlerDelegate>();

        private string ErrorKey = "ErrorKey";

        public HttpHelper()
        {
        }

        /// <summary>
        /// Lazily created singleton. The first access also limits BestHTTP to one connection per
        /// server and fills the MemoryStreamPool.
        /// </summary>
        public static HttpHelper HH
        {
            get
            {
                if (httpHelper == null)
                {
                    httpHelper = new HttpHelper();
                    HTTPManager.MaxConnectionPerServer = 1;
                    MemoryStreamPool.Init();
                }
                return httpHelper;
            }
        }

        /// <summary>
        /// Handlers are combined as multicast delegates, so every handler for a command runs on a
        /// reply. A new key is seeded with null before its first handler is added.
        /// </summary>
        public void AddListener(CSCmdType cmd, HandlerDelegate needAddDel)
        {
            int _Cmd = (int)cmd;
            if (!m_eventListenTable.ContainsKey(_Cmd))
            {
                m_eventListenTable.Add(_Cmd, null);
            }

            Delegate tempDel = m_eventListenTable[_Cmd];
            if (tempDel != null && tempDel.GetType() != needAddDel.GetType())
            {
                Debugger.LogWarning("添加的委托类型不正确！！！");
            }
            else
            {
                m_eventListenTable[_Cmd] += needAddDel;
            }
        }

        /// <summary>
        /// When the last handler is removed, the key itself is dropped. Removal therefore never
        /// leaves a key mapped to null for OnRequestFinished and ProccessError, which invoke
        /// without a null check.
        /// </summary>
        public void RemoveListener(CSCmdType cmd, HandlerDelegate needRemoveDel)
        {
            int _Cmd = (int)cmd;
            if (m_eventListenTable.ContainsKey(_Cmd))
            {
                Delegate tempDel = m_eventListenTable[_Cmd];
                if (tempDel == null)
                {
                    Debugger.LogWarning("已经没有监听者了！！！");
                }
                else if (tempDel.GetType() != needRemoveDel.GetType())
                {
                    Debugger.LogWarning("移除的委托类型不正确！！！！");
                }
                else
                {
                    m_eventListenTable[_Cmd] -= needRemoveDel;
                    if (m_eventListenTable[_Cmd] == null)
                    {
                        m_eventListenTable.Remove(_Cmd);
                    }
                }
            }
        }

        public void SendPosMsg(Message sendMsg, string uri = null)
        {
            if (string.IsNullOrEmpty(uri))
            {
                uri = HttpConfig.URL;
            }
            HTTPRequest request = new HTTPRequest(new Uri(uri), HTTPMethods.Post, new OnRequestFinishedDelegate(OnRequestFinished));
            request.Timeout = TimeSpan.FromSeconds(HttpConfig.TimeOut);
            request.RawData = encry.Encrypt(sendMsg.Pack());

            // The header carries the request's CmdID plus one, for example 1001 for command 1000.
            // ProccessError reads it back to find which handler to notify when no usable reply
            // arrives.
            request.SetHeader(ErrorKey, (sendMsg.Head.CmdID + 1).ToString());
            request.Send();
            UIBlocking.Instance.Show();
        }

        /// <summary>
        /// The query string is appended to the base URL, and the caller's callback receives the
        /// response directly. The listener table and the UIBlocking.Close in OnRequestFinished play
        /// no part here.
        /// </summary>
        public void SendGetMsg(string sendMsg, OnRequestFinishedDelegate callback, bool needBlock, string uri = null)
        {
            if (string.IsNullOrEmpty(uri))
            {
                uri = HttpConfig.URL;
            }
            HTTPRequest request = new HTTPRequest(new Uri(uri + sendMsg), HTTPMethods.Get, callback);
            request.Timeout = TimeSpan.FromSeconds(HttpConfig.TimeOut);
            request.Send();
            if (needBlock)
            {
                UIBlocking.Instance.Show();
            }
        }
        public void SendMsg(CSCmdType cmdType, ProtoBuf.IExtensible body)
        {
            // Header fields that stay the same between sends are filled only once. The same
            // Message is reused by every call, so each send overwrites the previous command, body,
            // uid and timestamp.
            if (DefaultHeadMsg == null)
            {
                DefaultHeadMsg = new Message();
                DefaultHeadMsg.Head.chan_merchant = int.Parse(SdkSys.ChannelID);
                DefaultHeadMsg.Head.gameversion = SdkSys.GameVersion;
                DefaultHeadMsg.Head.os = UnityEngine.Application.platform.ToString();
                DefaultHeadMsg.Head.device_id = SdkSys.UserID;
            }
            DefaultHeadMsg.Head.CmdID = (uint)cmdType;
            DefaultHeadMsg.SetBody(body);
            DefaultHeadMsg.Head.uid = UserMgr.Instance.GetUID();
            DefaultHeadMsg.Head.timestamp = (uint)DateTime.Now.Ticks;
            SendPosMsg(DefaultHeadMsg);
        }

        private void OnRequestFinished(HTTPRequest request, HTTPResponse response)
        {
            switch (request.State)
            {
                // The request finished without any problem.
                case HTTPRequestStates.Finished:
                    Message msg = new Message();
                    if (response.Data.Length > 0)
                    {
                        // Every byte except the last is copied before decryption, so a 17-byte
                        // response yields 16 bytes to decrypt.
                        byte[] data = new byte[response.Data.Length - 1];
                        for (int i = 0; i < response.Data.Length - 1; i++)
                        {
                            data[i] = response.Data[i];
                        }
                        if (msg.Parse(encry.Decrypt(data)))
                        {
                            int _Cmd = (int)msg.Head.CmdID;
                            if (m_eventListenTable.ContainsKey(_Cmd))
                            {
                                // Handlers run for the CmdID in the parsed reply header, not for
                                // the one that was sent.
                                m_eventListenTable[_Cmd](msg);
                            }
                        }
                        else
                        {
                            Debugger.LogWarning("解析失败！！！");
                        }
                    }
                    else
                    {
                        Debugger.LogWarning("收不到回包!");
                        ProccessError(request);
                        TipMgr.Instance.setTipInfo("服务器异常");
                    }
                    break;

                // The request finished with an unexpected error. The request's Exception property may contain more info about the error.
                case HTTPRequestStates.Error:
                    ProccessError(request);
                    TipMgr.Instance.setTipInfo("网络出错");
                    break;
                case HTTPRequestStates.Aborted:
                    ProccessError(request);
                    TipMgr.Instance.setTipInfo("连接终止");
                    break;
                case HTTPRequestStates.ConnectionTimedOut:
                    ProccessError(request);
                    TipMgr.Instance.setTipInfo("连接超时");
                    break;
                case HTTPRequestStates.TimedOut:
                    ProccessError(request);
                    TipMgr.Instance.setTipInfo("网络超时");
                    break;
            }
            UIBlocking.Instance.Close();
        }

        private void ProccessError(HTTPRequest request)
        {
            // Walks the ErrorKey header values from the end. Each value that parses to a positive
            // command with registered handlers invokes them with null.
            List<string> cmds = request.GetHeaderValues(ErrorKey);
            for (int i = cmds.Count - 1; i >= 0; i--)
            {
                int _cmd = 0;
                int.TryParse(cmds[i], out _cmd);
                if (_cmd > 0 && m_eventListenTable.ContainsKey(_cmd))
                {
                    m_eventListenTable[_cmd](null);
                    cmds.RemoveAt(i);
                }
            }
        }

        #region Header and Message
        private Message DefaultHeadMsg;
        
        private Encryption encry = new Encryption();
        #endregion
    }

    /// <summary>
    /// Holds one shared CSPkgHead, created on the first access to STDHead.
    /// </summary>
    public class Header
    {
        private static Header mHeader;
        private CSPkgHead head;

        public Header()
        {
        }

        public static CSPkgHead STDHead
        {
            get
            {
                if (mHeader == null)
                {
                    mHeader = new Header();
                    mHeader.head = new CSPkgHead();
                }
                return mHeader.head;
            }
        }
    }
}
