/*
 * Listens on a shared UDP port on a background thread and reassembles alert images that arrive as
 * numbered parts. Start binds the socket and starts Run, which blocks in Receive, drops datagrams
 * of the wrong size and hands the rest to Accept. Accept keeps one alert's parts at a time in
 * parts_ and received_, used only on that thread, and publishes the joined image through the
 * volatile imageData_ that ImageData reads. An end datagram clears both. Stop closes the socket to
 * end Run, then joins the thread.
 */
namespace EmergencyNotification {
    using System;
    using System.Net;
    using System.Net.Sockets;
    using System.Threading;

    /// <summary>
    /// 送信機の警報画像を受信する受信機
    /// </summary>
    public class Receiver {
        // 受信ソケット
        private UdpClient client_;
        // 受信タスク
        private Thread thread_;
        // 受信中の警報番号
        private int alertId_;
        // 受信済みの部分（null は受信中の警報なし）
        private byte[][] parts_;
        // 受信済みの部分の数
        private int received_;
        // 受信した画像
        private volatile byte[] imageData_;

        /// <summary>
        /// 受信中か
        /// </summary>
        public bool IsRunning { get; private set; }

        /// <summary>
        /// 受信した警報の画像（全部分がそろうまでと警報終了後は null）
        /// </summary>
        public byte[] ImageData {
            get {
                return imageData_;
            }
        }

        /// <summary>
        /// 受信タスクを開始する
        /// </summary>
        /// <param name="port">受信ポート</param>
        public void Start(int port) {
            client_ = new UdpClient();
            // The port is shared with other receivers and with the probe of Sender.CheckPort.
            client_.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            client_.Client.Bind(new IPEndPoint(IPAddress.Any, port));
            // The thread keeps its own reference, so reassigning client_ later does not change
            // which socket it reads.
            UdpClient client = client_;
            thread_ = new Thread(() => Run(client));
            thread_.IsBackground = true;
            thread_.Start();
            IsRunning = true;
        }

        /// <summary>
        /// 受信タスクを終了し、ソケットを解放する
        /// </summary>
        public void Stop() {
            client_.Close();
            // Joining after Close waits until Run has returned, so no Accept is still running when
            // IsRunning turns false.
            thread_.Join();
            IsRunning = false;
        }

        /// <summary>
        /// 受信タスク本体
        /// </summary>
        /// <param name="client">受信ソケット</param>
        private void Run(UdpClient client) {
            IPEndPoint remote = new IPEndPoint(IPAddress.Any, 0);
            while (true) {
                byte[] datagram;
                try {
                    datagram = client.Receive(ref remote);
                } catch (SocketException) {
                    // Stop closes the socket, which ends the wait here.
                    return;
                } catch (ObjectDisposedException) {
                    return;
                }
                // The lower bound keeps the three header reads in Accept inside the array; the
                // upper bound keeps each part within PartSize, which the assembly offsets rely on.
                if (datagram.Length >= Sender.HeaderSize && datagram.Length <= Sender.HeaderSize + Sender.PartSize) {
                    Accept(datagram);
                }
            }
        }

        /// <summary>
        /// 受信したデータグラムを画像に組み立てる
        /// </summary>
        /// <param name="datagram">データグラム</param>
        private void Accept(byte[] datagram) {
            int alertId = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(datagram, 1));
            int index = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(datagram, 5));
            int count = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(datagram, 9));
            // The end kind is checked before the index test because the sender writes index 0 and
            // count 0 into it, which would fail that test.
            if (datagram[0] == Sender.KindEnd) {
                parts_ = null;
                imageData_ = null;
                return;
            }
            if (datagram[0] != Sender.KindPart || index < 0 || index >= count) {
                return;
            }
            // A new alert number or part count discards any partial parts and starts a fresh
            // buffer.
            if (parts_ == null || alertId_ != alertId || parts_.Length != count) {
                alertId_ = alertId;
                parts_ = new byte[count][];
                received_ = 0;
                imageData_ = null;
            }
            // Duplicates are skipped so received_ counts distinct parts; once the image is
            // complete, the sender's repeated copies of the same alert leave ImageData unchanged.
            if (parts_[index] != null || imageData_ != null) {
                return;
            }
            byte[] part = new byte[datagram.Length - Sender.HeaderSize];
            Buffer.BlockCopy(datagram, Sender.HeaderSize, part, 0, part.Length);
            parts_[index] = part;
            received_++;
            if (received_ == count) {
                // Every part but the last is PartSize long: 3 parts with a 100-byte last part give
                // 2 * 8192 + 100 = 16484 bytes.
                byte[] image = new byte[(count - 1) * Sender.PartSize + parts_[count - 1].Length];
                for (int i = 0; i < count; i++) {
                    Buffer.BlockCopy(parts_[i], 0, image, i * Sender.PartSize, parts_[i].Length);
                }
                imageData_ = image;
            }
        }
    }
}
