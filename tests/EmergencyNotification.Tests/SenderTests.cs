/*
 * Runs the sender against a real Receiver over loopback UDP, checking large-image reassembly, end
 * notices, the port check and error reporting. FreePort finds an unused port, and WaitFor polls
 * because both sides work on background threads. Each test stops what it started in a finally
 * block so its sockets are released.
 */
namespace EmergencyNotification.Tests {
    using System;
    using System.Diagnostics;
    using System.Net;
    using System.Net.Sockets;
    using System.Threading;
    using Xunit;

    /// <summary>
    /// 送信機のテスト（127.0.0.1 のみに送る）
    /// </summary>
    public class SenderTests {
        /// <summary>
        /// 空いているUDPポートを得る
        /// </summary>
        private static int FreePort() {
            // Binding to port 0 lets the system choose a free port; disposing the client releases
            // it for the test to use.
            using (UdpClient client = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0))) {
                return ((IPEndPoint)client.Client.LocalEndPoint).Port;
            }
        }

        /// <summary>
        /// 条件が成り立つまで最大10秒待つ
        /// </summary>
        private static bool WaitFor(Func<bool> condition) {
            Stopwatch watch = Stopwatch.StartNew();
            while (condition() == false) {
                if (watch.ElapsedMilliseconds > 10000) {
                    return false;
                }
                // Polling every 20 ms for up to 10 s leaves room for the sender's one-second
                // resend.
                Thread.Sleep(20);
            }
            return true;
        }

        /// <summary>
        /// 大きな画像が全部そろって届き、警報終了で消える
        /// </summary>
        [Fact]
        public void ReceiverGetsLargeImageWholeAndClearsItAfterEndNotice() {
            int port = FreePort();
            // 204800 bytes split into 25 full parts, so reassembly across many datagrams is
            // exercised; seed 1 keeps the content repeatable.
            byte[] image = new byte[200 * 1024];
            new Random(1).NextBytes(image);
            Receiver receiver = new Receiver();
            receiver.Start(port);
            Sender sender = new Sender();
            sender.Destination = IPAddress.Loopback;
            sender.Start(port);
            try {
                sender.SetImageData(image);
                Assert.True(WaitFor(() => receiver.ImageData != null));
                Assert.Equal(image, receiver.ImageData);
                sender.SetImageData(null);
                Assert.True(WaitFor(() => receiver.ImageData == null));
            } finally {
                sender.Stop();
                receiver.Stop();
            }
        }

        /// <summary>
        /// 0 と他のプログラムが占有するポートは使えず、空きポートと受信機のポートは使える
        /// </summary>
        [Fact]
        public void CheckPortRefusesZeroAndHeldPortsAndAcceptsFreeAndReceiverPorts() {
            Assert.False(Sender.CheckPort(0));
            // This socket binds without ReuseAddress, standing for a program that holds the port
            // for itself.
            using (UdpClient other = new UdpClient(new IPEndPoint(IPAddress.Any, 0))) {
                Assert.False(Sender.CheckPort(((IPEndPoint)other.Client.LocalEndPoint).Port));
            }
            int port = FreePort();
            Assert.True(Sender.CheckPort(port));
            Receiver receiver = new Receiver();
            receiver.Start(port);
            try {
                // The receiver's shared bind lets the probe bind beside it.
                Assert.True(Sender.CheckPort(port));
            } finally {
                receiver.Stop();
            }
        }

        /// <summary>
        /// 送信失敗でエラーが一度だけ通知され、次の警報は届く
        /// </summary>
        [Fact]
        public void FailedSendRaisesTaskErrorOnceAndNextAlertStillArrives() {
            int port = FreePort();
            Receiver receiver = new Receiver();
            receiver.Start(port);
            Sender sender = new Sender();
            int errors = 0;
            sender.TaskError += (s, e) => Interlocked.Increment(ref errors);
            // An IPv6 destination cannot be sent to from the sender's IPv4 socket.
            sender.Destination = IPAddress.IPv6Loopback;
            sender.Start(port);
            try {
                sender.SetImageData(new byte[] { 1, 2, 3 });
                Assert.True(WaitFor(() => errors > 0));
                // Waiting 2.5 s spans more than two resend intervals; a second error would show
                // that the failed alert was still being sent.
                Thread.Sleep(2500);
                Assert.Equal(1, errors);
                // Destination is read on every send, so switching it now routes the next alert to
                // the receiver.
                sender.Destination = IPAddress.Loopback;
                sender.SetImageData(new byte[] { 4, 5, 6 });
                Assert.True(WaitFor(() => receiver.ImageData != null));
                Assert.Equal(new byte[] { 4, 5, 6 }, receiver.ImageData);
            } finally {
                sender.Stop();
                receiver.Stop();
            }
        }
    }
}
