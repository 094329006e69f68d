/*
 * Repeatedly sends the current alert image as UDP datagrams until it is cleared, then sends one
 * end notice. SetImageData stores the image under lock_, gives each new image a fresh alert number
 * and sets wakeup_; Run, on a background thread, snapshots data_, alertId_ and endOwed_ under the
 * same lock, sends, then waits up to Interval or until woken or cancelled. Each datagram is a
 * 13-byte header built by MakeHeader followed by at most PartSize image bytes, the layout Receiver
 * parses. Start must precede Stop, which cancels and joins the thread before closing the socket.
 */
namespace EmergencyNotification {
    using System;
    using System.Net;
    using System.Net.Sockets;
    using System.Threading;

    /// <summary>
    /// 警報画像をUDPでブロードキャストする送信機
    /// </summary>
    public class Sender {
        /// <summary>
        /// 送信タスクのエラー通知のイベント引数
        /// </summary>
        public class TaskErrorEventArgs : EventArgs {
        }

        /// <summary>
        /// 画像の一部を運ぶデータグラムの種別
        /// </summary>
        internal const byte KindPart = 1;
        /// <summary>
        /// 警報終了を知らせるデータグラムの種別
        /// </summary>
        internal const byte KindEnd = 2;
        /// <summary>
        /// ヘッダの長さ（種別、警報番号、部分の番号、部分の数）
        /// </summary>
        internal const int HeaderSize = 13;
        /// <summary>
        /// １データグラムで送る画像の最大バイト数
        /// </summary>
        internal const int PartSize = 8192;
        /// <summary>
        /// 警報を送る間隔（ミリ秒）
        /// </summary>
        private const int Interval = 1000;

        // 排他用オブジェクト
        private readonly object lock_ = new object();
        // 送信タスクを起こすイベント
        private readonly AutoResetEvent wakeup_ = new AutoResetEvent(false);
        // 送信する画像（null は警報なし）
        private byte[] data_;
        // 警報番号
        private int alertId_ = new Random().Next();
        // 警報終了の通知が未送信か
        private bool endOwed_;
        // 送信ソケット
        private UdpClient client_;
        // 送信タスク
        private Thread thread_;
        // 送信タスクの停止要求
        private CancellationTokenSource cancel_;

        /// <summary>
        /// 送信でエラーが発生した（UIスレッド以外から呼ばれる）
        /// </summary>
        public event EventHandler<TaskErrorEventArgs> TaskError;

        /// <summary>
        /// 送信先アドレス（既定はブロードキャスト）
        /// </summary>
        public IPAddress Destination { get; set; } = IPAddress.Broadcast;

        /// <summary>
        /// 送信タスクを開始する
        /// </summary>
        /// <param name="port">送信先ポート</param>
        public void Start(int port) {
            client_ = new UdpClient();
            client_.EnableBroadcast = true;
            cancel_ = new CancellationTokenSource();
            UdpClient client = client_;
            CancellationToken token = cancel_.Token;
            thread_ = new Thread(() => Run(client, port, token));
            thread_.IsBackground = true;
            thread_.Start();
        }

        /// <summary>
        /// 送信タスクを終了し、ソケットを解放する
        /// </summary>
        public void Stop() {
            // Closing only after Join means Run has finished every send before the socket goes
            // away.
            cancel_.Cancel();
            thread_.Join();
            client_.Close();
        }

        /// <summary>
        /// 送信する画像を設定する
        /// </summary>
        /// <param name="data">画像ファイルの内容（null は警報なし）</param>
        public void SetImageData(byte[] data) {
            lock (lock_) {
                if (data != null) {
                    // A new number makes receivers discard parts of the previous image even when
                    // the part count matches.
                    alertId_++;
                    endOwed_ = false;
                } else if (data_ != null) {
                    endOwed_ = true;
                }
                data_ = data;
            }
            // Waking the thread sends the change at once instead of after the rest of the current
            // Interval.
            wakeup_.Set();
        }

        /// <summary>
        /// ポートに送信できるか調べる
        /// </summary>
        /// <param name="port">ポート番号</param>
        /// <returns>送信できれば true</returns>
        public static bool CheckPort(int port) {
            // Valid ports are 1 through IPEndPoint.MaxPort (65535); 0 would let the system pick a
            // port.
            if (port <= 0 || port > IPEndPoint.MaxPort) {
                return false;
            }
            // Receivers share their port, so a shared bind succeeds beside them and fails only
            // where another program holds the port for itself.
            using (UdpClient probe = new UdpClient()) {
                try {
                    probe.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                    probe.Client.Bind(new IPEndPoint(IPAddress.Any, port));
                } catch (SocketException) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 送信タスク本体
        /// </summary>
        /// <param name="client">送信ソケット</param>
        /// <param name="port">送信先ポート</param>
        /// <param name="token">停止要求</param>
        private void Run(UdpClient client, int port, CancellationToken token) {
            WaitHandle[] handles = new WaitHandle[] { wakeup_, token.WaitHandle };
            while (token.IsCancellationRequested == false) {
                byte[] data;
                int alertId;
                bool endOwed;
                lock (lock_) {
                    data = data_;
                    alertId = alertId_;
                    endOwed = endOwed_;
                    // Resetting the flag inside the same lock means the end notice goes out in one
                    // pass only.
                    endOwed_ = false;
                }
                try {
                    // Destination is read on every pass, so a change takes effect at the next
                    // send.
                    IPEndPoint endPoint = new IPEndPoint(Destination, port);
                    if (data != null) {
                        // Parts round up: 204800 bytes give (204800 + 8191) / 8192 = 25 parts, and
                        // empty data still gives one empty part.
                        int count = Math.Max(1, (data.Length + PartSize - 1) / PartSize);
                        for (int index = 0; index < count; index++) {
                            int offset = index * PartSize;
                            int length = Math.Min(PartSize, data.Length - offset);
                            byte[] datagram = MakeHeader(KindPart, alertId, index, count, length);
                            Buffer.BlockCopy(data, offset, datagram, HeaderSize, length);
                            client.Send(datagram, datagram.Length, endPoint);
                        }
                    } else if (endOwed) {
                        // The end notice carries the last alert number with zero index and count
                        // and no body.
                        byte[] datagram = MakeHeader(KindEnd, alertId, 0, 0, 0);
                        client.Send(datagram, datagram.Length, endPoint);
                    }
                } catch (Exception) {
                    // The failed alert is dropped, so the error is raised once and no end notice
                    // is owed for it.
                    lock (lock_) {
                        // If SetImageData replaced the alert meanwhile, the newer alert is kept
                        // and still sent.
                        if (alertId_ == alertId) {
                            data_ = null;
                            endOwed_ = false;
                        }
                    }
                    TaskError?.Invoke(this, new TaskErrorEventArgs());
                }
                // WaitAny returns early on a SetImageData call or on Stop's cancellation,
                // otherwise after Interval, which sets the resend rate.
                WaitHandle.WaitAny(handles, Interval);
            }
        }

        /// <summary>
        /// ヘッダを書き込んだデータグラムを作る
        /// </summary>
        /// <param name="kind">種別</param>
        /// <param name="alertId">警報番号</param>
        /// <param name="index">部分の番号</param>
        /// <param name="count">部分の数</param>
        /// <param name="length">画像のバイト数</param>
        /// <returns>データグラム</returns>
        private static byte[] MakeHeader(byte kind, int alertId, int index, int count, int length) {
            // The length parameter only sizes the body; fields are written big-endian at offsets
            // 1, 5 and 9, matching Accept's reads.
            byte[] datagram = new byte[HeaderSize + length];
            datagram[0] = kind;
            Buffer.BlockCopy(BitConverter.GetBytes(IPAddress.HostToNetworkOrder(alertId)), 0, datagram, 1, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(IPAddress.HostToNetworkOrder(index)), 0, datagram, 5, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(IPAddress.HostToNetworkOrder(count)), 0, datagram, 9, 4);
            return datagram;
        }
    }
}
