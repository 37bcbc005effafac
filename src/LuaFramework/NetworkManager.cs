/*
 * Each connection attempt gets a background thread that connects, reads frames and queues connect,
 * message and loss events tagged with the attempt's connection id. The main thread drains those
 * events once per frame in doMsgUpdate. Incrementing iConnectId in closeSocket retires the old
 * thread: its later events are dropped and any socket it hands over is closed. Queued messages
 * keep a record of which listeners already got them until they are popped or age out on fClock. A
 * loss starts a countdown in Update that calls startConnect again.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using AlvaTix;
using UnityEngine;

namespace LuaFramework
{
    /// <summary>
    /// 一条 TCP 连接. 大厅连接是 AppFacade.netMgr (init(true)), 战斗服连接由 HomeManager 另加 (init(false)).
    /// 读线程只把收到的消息放进队列; 主线程在 Update (和 doMsgUpdate) 里分发.
    /// 每个监听者都从内容开头读每条消息; popMsg 只把消息移出队列.
    /// 没人 pop 的消息留在队列里, 之后注册的监听者还能收到 (界面可能在场景加载后才注册),
    /// 每个监听者同一条消息只收一次; 超过 MSG_KEEP_TIME 秒还没人 pop 的消息丢掉
    /// (LoadingCs 最多等 10 秒回复, 之后的回复已经没人等了).
    /// 断线后每 RECONNECT_WAIT 秒重连一次; 大厅重连成功后在登录场景通知 LoginManager,
    /// 在大厅重新登录; 战斗服连上时放一条没有内容的 46111.
    /// </summary>
    public class NetworkManager : MonoBehaviour
    {
        public delegate void ReceiveMessageDelegate(NetBitStream bitStream);

        /// <summary>
        /// 战斗服连上时放进队列的消息号
        /// </summary>
        public const int MSG_WAR_CONNECTED = 46111;
        const float RECONNECT_WAIT = 1f;
        const float MSG_KEEP_TIME = 10f;

        const int EVENT_MSG = 0;
        const int EVENT_CONNECTED = 1;
        const int EVENT_LOST = 2;

        /// <summary>
        /// Carries one event from a reader thread to the main thread. tcp is set only on a connect
        /// event, msg only on a message event, and a loss event carries neither.
        /// </summary>
        class NetEvent
        {
            public int iConnectId;
            public int iType;
            public NetBitStream msg;
            public TcpClient tcp;
        }

        /// <summary>
        /// fTime is the fClock value when the message was queued. arrSeen lets a message reach each
        /// listener once even when it stays queued over many frames. bPop marks the message for
        /// removal at the end of the dispatch pass.
        /// </summary>
        class MsgItem
        {
            public NetBitStream msg;
            public float fTime;
            public bool bPop;
            public List<ReceiveMessageDelegate> arrSeen = new List<ReceiveMessageDelegate>();
        }

        /// <summary>
        /// 第一次连接过后为 true (登录界面只在第一次显示公告)
        /// </summary>
        public bool bFirst = false;

        bool bMain = true;
        string sIp;
        int iPort;

        TcpClient client;
        NetworkStream stream;
        bool bConnected;
        bool bDestroyed;
        int iConnectId;
        /// <summary>
        /// -1 means no reconnect is pending. Any value at or above 0 counts down in Update.
        /// </summary>
        float fReconnectWait = -1;
        /// <summary>
        /// Sums Time.deltaTime, so message ages follow scaled game time rather than wall time.
        /// </summary>
        float fClock;

        List<NetEvent> arrIncoming = new List<NetEvent>();
        List<MsgItem> arrMsg = new List<MsgItem>();
        MsgItem nowMsg;
        List<ReceiveMessageDelegate> arrDelegate = new List<ReceiveMessageDelegate>();

        /// <summary>
        /// true 为大厅连接, false 为战斗服连接
        /// </summary>
        public void init(bool bMain)
        {
            this.bMain = bMain;
        }

        /// <summary>
        /// 连接版本信息里的大厅地址 arrIpInfo[0]:arrIpInfo[1]
        /// </summary>
        public void doFirstConnect()
        {
            bFirst = true;
            string[] arrIpInfo = AppDelegate.sharedApplication().arrIpInfo;
            sIp = arrIpInfo[0];
            // Throws if the port text is not a number, before any connect attempt starts.
            iPort = int.Parse(arrIpInfo[1]);
            startConnect();
        }

        public void doConnect(string ip, ushort port)
        {
            sIp = ip;
            iPort = port;
            startConnect();
        }

        public void AddMessageDelegate(ReceiveMessageDelegate deleg)
        {
            // Delegates that compare equal are added only once, so the same handler cannot run
            // twice for one message.
            if (!arrDelegate.Contains(deleg))
            {
                arrDelegate.Add(deleg);
            }
        }

        public void DelMessageDelegate(ReceiveMessageDelegate deleg)
        {
            arrDelegate.Remove(deleg);
        }

        public void Send(NetBitStream bitStream)
        {
            if (!bConnected)
            {
                Debug.LogError("未连接, 丢弃消息 " + bitStream.MsgId);
                return;
            }
            // Any write error is handled like a lost connection: the socket is closed and a
            // reconnect is scheduled.
            byte[] frame = bitStream.ToFrame();
            try
            {
                stream.Write(frame, 0, frame.Length);
            }
            catch (Exception e)
            {
                Debug.LogError("发送失败 " + e.Message);
                onLost();
            }
        }

        /// <summary>
        /// 把消息移出队列. 正在分发的消息是这个号就移它 (其他监听者这一轮照样收到), 否则移队列里最早的一条.
        /// </summary>
        public void popMsg(int msgId)
        {
            // Example: with two 51008 replies queued, a pop made outside dispatch marks the older
            // one. A pop made inside a 51008 handler marks the reply being dispatched.
            if (nowMsg != null && nowMsg.msg.MsgId == msgId)
            {
                nowMsg.bPop = true;
                return;
            }
            for (int i = 0; i < arrMsg.Count; i++)
            {
                if (!arrMsg[i].bPop && arrMsg[i].msg.MsgId == msgId)
                {
                    arrMsg[i].bPop = true;
                    return;
                }
            }
        }

        /// <summary>
        /// 取出读线程收到的消息, 分发给监听者
        /// </summary>
        public void doMsgUpdate()
        {
            // Clearing this first means a pass that ended early through an exception cannot leave
            // popMsg aimed at a stale message.
            nowMsg = null;
            List<NetEvent> arrNew;
            lock (arrIncoming)
            {
                // The list is copied under the lock so reader threads can keep adding events while
                // handlers run.
                arrNew = new List<NetEvent>(arrIncoming);
                arrIncoming.Clear();
            }
            for (int i = 0; i < arrNew.Count; i++)
            {
                NetEvent ev = arrNew[i];
                if (ev.iConnectId != iConnectId)
                {
                    // 已经放弃的连接
                    if (ev.tcp != null)
                    {
                        ev.tcp.Close();
                    }
                    continue;
                }
                if (ev.iType == EVENT_MSG)
                {
                    addMsg(ev.msg);
                }
                else if (ev.iType == EVENT_CONNECTED)
                {
                    onConnected(ev.tcp);
                }
                else
                {
                    onLost();
                }
            }

            for (int i = 0; i < arrMsg.Count; i++)
            {
                MsgItem item = arrMsg[i];
                if (item.bPop)
                {
                    continue;
                }
                nowMsg = item;
                // The listener list is snapshotted per message so handlers may add or remove
                // listeners. One removed mid-pass is skipped by the Contains check, and one added
                // mid-pass gets later messages this pass and this one on a later frame if it is
                // still queued.
                ReceiveMessageDelegate[] arrNow = arrDelegate.ToArray();
                for (int j = 0; j < arrNow.Length; j++)
                {
                    ReceiveMessageDelegate deleg = arrNow[j];
                    if (item.arrSeen.Contains(deleg) || !arrDelegate.Contains(deleg))
                    {
                        continue;
                    }
                    item.arrSeen.Add(deleg);
                    // Each listener reads the same stream object, so the read position is rewound
                    // before every call.
                    item.msg.ResetRead();
                    deleg(item.msg);
                }
                nowMsg = null;
            }
            // Removal waits until after the loop, so a message popped mid-pass still reaches its
            // remaining listeners. Example: a message queued at fClock 3 is dropped at the end of
            // the first pass after fClock passes 13.
            arrMsg.RemoveAll(item => item.bPop || fClock - item.fTime > MSG_KEEP_TIME);
        }

        /// <summary>
        /// Discards queued messages and events not yet taken. The connection id does not change, so
        /// later events from the live reader thread are still processed.
        /// </summary>
        public void cleanMessage()
        {
            for (int i = 0; i < arrMsg.Count; i++)
            {
                arrMsg[i].bPop = true;
            }
            arrMsg.Clear();
            lock (arrIncoming)
            {
                arrIncoming.Clear();
            }
        }

        /// <summary>
        /// 断开连接, 之后自动重连
        /// </summary>
        public void disConnect()
        {
            // Goes through the loss path, so a reconnect follows after RECONNECT_WAIT unless
            // doDestory ran.
            onLost();
        }

        /// <summary>
        /// 断开连接, 不再重连
        /// </summary>
        public void doDestory()
        {
            // Nothing here sets bDestroyed back to false, so afterwards startConnect returns at
            // once and onLost only closes the socket.
            bDestroyed = true;
            closeSocket();
            fReconnectWait = -1;
            lock (arrIncoming)
            {
                // 刚连上还没交给主线程的连接也关掉
                for (int i = 0; i < arrIncoming.Count; i++)
                {
                    if (arrIncoming[i].tcp != null)
                    {
                        arrIncoming[i].tcp.Close();
                    }
                }
                arrIncoming.Clear();
            }
        }

        void Update()
        {
            fClock += Time.deltaTime;
            // Example: onLost sets 1. Once the frame times add up past 1 second, the value drops
            // below 0 and startConnect runs once, resetting it to -1. iSessionBug counts these
            // attempts until a connect zeroes it.
            if (fReconnectWait >= 0)
            {
                fReconnectWait -= Time.deltaTime;
                if (fReconnectWait < 0)
                {
                    AppDelegate.sharedApplication().iSessionBug++;
                    startConnect();
                }
            }
            doMsgUpdate();
        }

        void OnDestroy()
        {
            doDestory();
        }

        void addMsg(NetBitStream msg)
        {
            MsgItem item = new MsgItem();
            item.msg = msg;
            item.fTime = fClock;
            arrMsg.Add(item);
        }

        void startConnect()
        {
            closeSocket();
            fReconnectWait = -1;
            if (bDestroyed)
            {
                return;
            }
            // Captures this attempt's id and address so the thread is not affected by later
            // changes to the fields.
            int id = iConnectId;
            string ip = sIp;
            int port = iPort;
            Thread thread = new Thread(() => runSocket(id, ip, port));
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// 读线程: 连接, 然后一直读消息放进队列, 直到断开
        /// </summary>
        void runSocket(int id, string ip, int port)
        {
            TcpClient tcp = new TcpClient();
            try
            {
                tcp.NoDelay = true;
                tcp.Connect(ip, port);
                NetworkStream ns = tcp.GetStream();
                addEvent(id, EVENT_CONNECTED, null, tcp);
                while (true)
                {
                    // A null frame ends the loop the same way an exception does: the socket is
                    // closed and a loss event is queued.
                    NetBitStream msg = NetBitStream.ReadFrom(ns);
                    if (msg == null)
                    {
                        break;
                    }
                    addEvent(id, EVENT_MSG, msg, null);
                }
            }
            catch (Exception)
            {
            }
            tcp.Close();
            // A failed connect also posts a loss event, so it schedules the next attempt as long
            // as its id is still current.
            addEvent(id, EVENT_LOST, null, null);
        }

        void addEvent(int id, int type, NetBitStream msg, TcpClient tcp)
        {
            NetEvent ev = new NetEvent();
            ev.iConnectId = id;
            ev.iType = type;
            ev.msg = msg;
            ev.tcp = tcp;
            lock (arrIncoming)
            {
                arrIncoming.Add(ev);
            }
        }

        void onConnected(TcpClient tcp)
        {
            client = tcp;
            stream = tcp.GetStream();
            bConnected = true;
            AppDelegate app = AppDelegate.sharedApplication();
            app.iSessionBug = 0;
            app.bNetWorkError = false;
            if (!bMain)
            {
                // The empty 46111 goes through the normal queue, so battle listeners see the
                // connect like any reply and can pop it.
                addMsg(new NetBitStream(MSG_WAR_CONNECTED, new byte[0]));
                return;
            }
            // With the login scene active, LoginManager is told first. Otherwise login is sent
            // again only after a lost hall connection and when HomeManager exists. A connect that
            // matches neither case only clears the error flags.
            if (app.loginManager != null)
            {
                app.bReLoginByNetWork = false;
                app.loginManager.doConnectSuccess();
            }
            else if (app.bReLoginByNetWork && app.homeManager != null)
            {
                app.bReLoginByNetWork = false;
                app.homeManager.doSendLogin();
            }
        }

        void onLost()
        {
            closeSocket();
            if (bDestroyed)
            {
                return;
            }
            AppDelegate app = AppDelegate.sharedApplication();
            app.bNetWorkError = true;
            if (bMain)
            {
                // Only the hall connection asks for a new login. A lost battle connection just
                // reconnects.
                app.bReLoginByNetWork = true;
            }
            fReconnectWait = RECONNECT_WAIT;
        }

        /// <summary>
        /// 关掉当前连接; 它的读线程之后送来的事件都作废
        /// </summary>
        void closeSocket()
        {
            // The increment retires the running reader thread: doMsgUpdate discards its later
            // events because their id no longer matches.
            iConnectId++;
            bConnected = false;
            if (client != null)
            {
                client.Close();
                client = null;
                stream = null;
            }
        }
    }
}
