/*
 * Drives an alert sender through three modes: Initial before any image is registered, Registered
 * once a loadable image path is saved in user settings, and Alerting while image bytes are handed
 * to the Sender. The constructor starts the Sender on the saved port, and buttonPort_Click
 * restarts it when the port changes. Alerting is turned on and off only by passing bytes or null
 * to SetImageData. mode_ is the shared state that the button, error and closing handlers check and
 * change, and each change is followed by UpdateUI so the title, background and buttons match it. A
 * separate Receiver on the saved port is toggled by its own button.
 */
namespace EmergencyNotificationSender {
    using System;
    using System.IO;
    using System.Windows;
    using System.Threading;
    using System.Windows.Media;
    using System.Windows.Input;
    using System.Windows.Media.Imaging;
    using System.ComponentModel;
    using Microsoft.Win32;

    using EmergencyNotification;

    using EmergencyNotificationSender.Properties;

    /// <summary>
    /// 送信機のセットアップと送信
    /// </summary>
    public partial class MainWindow : Window {
        // 画面モード
        private enum Mode {
            /// <summary>
            /// Initial is the enum's zero value, so mode_ stays here when no image path is saved,
            /// and UpdateUI has no branch for it.
            /// </summary>
            Initial,
            Registered,
            Alerting
        }

        // ユーザアクションの状態
        private Mode mode_;
        // 識別子
        private Guid guid_ = Guid.Empty;
        // 受信機
        private Receiver receiver_ = new Receiver();
        // 送信機
        private Sender sender_ = new Sender();

        /// <summary>
        /// MainWindow　コンストラクタ
        /// </summary>
        public MainWindow() {
            InitializeComponent();
            labelPort.Content = Properties.Resources.TitlePortLabel + Settings.Default.Port;
            string filepath = Settings.Default.ImagePath;
            // When no image path is saved, loading is skipped and buttonSend keeps whatever state
            // the XAML gives it.
            if (filepath.Length > 0) {
                // A saved path that no longer loads shows LoadImageFile's error box and keeps
                // sending disabled until a new image is registered.
                if (LoadImageFile(filepath) == false) {
                    mode_ = Mode.Initial;
                    this.buttonSend.IsEnabled = false;
                } else {
                    mode_ = Mode.Registered;
                    this.buttonSend.IsEnabled = true;
                }
            }
            // The handler is attached before Start, so errors raised once the sender runs reach
            // OnTaskError.
            sender_.TaskError += new EventHandler<Sender.TaskErrorEventArgs>(this.OnTaskError);
            sender_.Start(Settings.Default.Port);
        }

        /// <summary>
        /// 指定したメソッドをUIスレッドで呼び出す
        /// </summary>
        /// <param name="method">呼び出すメソッド</param>
        private void InvokeOnUI(Action method) {
            // BeginInvoke queues the action and returns at once, and the action runs later on the
            // dispatcher thread.
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, method);
        }

        /// <summary>
        /// エラー発生
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="args">イベント引数</param>
        private void OnTaskError(object sender, Sender.TaskErrorEventArgs args) {
            // Queued to the dispatcher so the mode change, UI update and message box run on the UI
            // thread, whatever thread raises TaskError; alerting is cleared and the window falls
            // back to Registered.
            InvokeOnUI(() => {
                sender_.SetImageData(null);
                mode_ = Mode.Registered;
                UpdateUI();
                MessageBox.Show(Properties.Resources.MsgNetworkError, Properties.Resources.TitleNetworkError, MessageBoxButton.OK, MessageBoxImage.Error);
            });
        }

        /// <summary>
        /// 画像ファイルを読み込む
        /// </summary>
        /// <param name="filepath">画像ファイル名</param>
        private bool LoadImageFile(string filepath) {
            // Returns true only when the image is decoded and shown; a missing file gets its own
            // message, and any other failure, such as a relative path that new Uri rejects, gets
            // the illegal-file message.
            BitmapImage bmp = new BitmapImage();
            try {
                bmp.BeginInit();
                bmp.UriSource = new Uri(filepath);
                bmp.EndInit();
                // The image is replaced only after EndInit succeeds, so a failed load leaves the
                // earlier picture on screen.
                this.image.Source = bmp;
            } catch (FileNotFoundException) {
                MessageBox.Show(Properties.Resources.MsgNoFileError, Properties.Resources.TitleNoFileError, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            } catch (Exception) {
                MessageBox.Show(Properties.Resources.MsgIllegalFileError, Properties.Resources.TitleIllegalFileError, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }

        #region Event_Handler
        /// <summary>
        /// 登録ボタンが押下された
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">イベント引数</param>
        private void buttonRegister_Click(object sender, RoutedEventArgs e) {
            OpenFileDialog dialog = new OpenFileDialog();
            // ダイアログのタイトルを設定する
            dialog.Title = "ファイルを開く";
            // [ファイルの種類] ボックスの選択肢を設定する
            dialog.Filter = "画像ファイル(*.bmp;*.jpg;*.jpeg;*.png)|*.bmp;*.jpg;*.jpeg;*.png";

            // ダイアログを表示する
            if (dialog.ShowDialog() == true) {
                // On a failed load the method returns before saving, so ImagePath and mode_ keep
                // their earlier values.
                if (LoadImageFile(dialog.FileName) == false) {
                    return; // 読み込み失敗
                }
                // ユーザ設定に保存
                Settings.Default.ImagePath = dialog.FileName;
                // Saving to user settings lets the constructor load this image again at the next
                // start.
                Settings.Default.Save();
                mode_ = Mode.Registered;
                UpdateUI();
            }
        }

        /// <summary>
        /// 接続ポート変更ボタンが押下された
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">イベント引数</param>
        private void buttonPort_Click(object sender, RoutedEventArgs e) {
            PortWindow dialog = new PortWindow(Settings.Default.Port);
            // ダイアログを表示する
            if (dialog.ShowDialog() == true) {
                // Parsing cannot fail here, because PortWindow only returns true after the text
                // parsed and passed its range and CheckPort tests.
                int port = int.Parse(dialog.textBoxPort.Text);
                // Choosing the current port again saves nothing and leaves the sender running.
                if (port != Settings.Default.Port) {
                    // ユーザ設定に保存
                    Settings.Default.Port = port;
                    Settings.Default.Save();
                    labelPort.Content = Properties.Resources.TitlePortLabel + port;
                    // Alerting cannot reach this point, because buttonPort is disabled in that
                    // mode, so the sender restarts on the new port in every mode that gets here.
                    // 送信機の再起動
                    sender_.Stop();
                    sender_.Start(port);
                }
            }
        }

        /// <summary>
        /// 受信機起動ボタンが押下された
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">イベント引数</param>
        private void buttonReceive_Click(object sender, RoutedEventArgs e) {
            // The receiver takes the port saved at the moment it starts, and buttonPort_Click
            // never restarts it.
            if (receiver_.IsRunning == false) {
                receiver_.Start(Settings.Default.Port);
            } else {
                receiver_.Stop();
            }
        }

        /// <summary>
        /// 送信ボタンが押下された
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">イベント引数</param>
        private void buttonSend_Click(object sender, RoutedEventArgs e) {
            // In Initial mode neither branch runs, so a click does nothing.
            if (mode_ == Mode.Registered) {
                MessageBoxResult ret = MessageBox.Show(Properties.Resources.MsgStartConfirmation, Properties.Resources.TitleStartConfirmation, MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (ret == MessageBoxResult.No) {
                    return ;
                }
                // A failed port check returns before any file is read, so the window stays in
                // Registered.
                if (Sender.CheckPort(Settings.Default.Port) == false) {
                    MessageBox.Show(Properties.Resources.MsgPortError, Properties.Resources.TitlePortError, MessageBoxButton.OK, MessageBoxImage.Error);
                    return ;
                }
                byte[] buffer = null;
                try {
                    // The file is read again when sending starts, so its current contents are sent
                    // rather than the picture loaded at registration, and a file removed since
                    // then shows the no-file message.
                    FileStream stream = new FileStream(Settings.Default.ImagePath, FileMode.Open, FileAccess.Read);
                    buffer = new byte[stream.Length];
                    stream.Read(buffer, 0, buffer.Length);
                    stream.Close();
                } catch (Exception) {
                    MessageBox.Show(Properties.Resources.MsgNoFileError, Properties.Resources.TitleNoFileError, MessageBoxButton.OK, MessageBoxImage.Error);
                    return ;
                }
                sender_.SetImageData(buffer);
                // The mode switches only after the bytes are handed over, and UpdateUI then turns
                // the window red and locks the port and register buttons.
                mode_ = Mode.Alerting;
                UpdateUI();
            } else if (mode_ == Mode.Alerting) {
                MessageBoxResult ret = MessageBox.Show(Properties.Resources.MsgStopConfirmation, Properties.Resources.TitleStopConfirmation, MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (ret == MessageBoxResult.No) {
                    return ;
                }
                // Passing null is how each path in this class leaves Alerting: here, in
                // OnTaskError and in Window_Closing.
                sender_.SetImageData(null);
                mode_ = Mode.Registered;
                UpdateUI();
            }
        }
        #endregion

        /// <summary>
        /// ウィンドウのuiを変更
        /// </summary>
        private void UpdateUI() {
            // Alerting leaves buttonSend enabled so the same button can stop the alert.
            if (mode_ == Mode.Alerting) {
                Title = Properties.Resources.WindowTitleAlert;
                Background = new SolidColorBrush(Colors.Red);
                buttonSend.Content = Properties.Resources.TitleSendStopButton;
                buttonPort.IsEnabled = false;
                buttonRegister.IsEnabled = false;
            } else if (mode_ == Mode.Registered) {
                Title = Properties.Resources.WindowTitleIdle;
                Background = new SolidColorBrush(Colors.White);
                buttonSend.Content = Properties.Resources.TitleSendButton;
                // This re-enables buttonSend, which the constructor leaves disabled after a failed
                // image load.
                buttonSend.IsEnabled = true;
                buttonPort.IsEnabled = true;
                buttonRegister.IsEnabled = true;
            }
        }

        /// <summary>
        /// ウィンドウを閉じる前に呼ばれるイベント
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">イベント引数</param>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
            // Confirmation is asked for only while alerting; in any other mode the window closes
            // at once.
            if (mode_ == Mode.Alerting) {
                MessageBoxResult ret = MessageBox.Show(Properties.Resources.MsgStopConfirmation, Properties.Resources.TitleStopConfirmation, MessageBoxButton.YesNo, MessageBoxImage.Warning);
                if (ret == MessageBoxResult.No) {
                    // Cancelling keeps the window open, and alerting goes on.
                    e.Cancel = true;
                } else {
                    Mouse.OverrideCursor = Cursors.Wait;
                    sender_.SetImageData(null);
                    // After the image data is cleared, the UI thread is held for 5000 ms under a
                    // wait cursor before the close goes ahead.
                    Thread.Sleep(5000);
                    Mouse.OverrideCursor = Cursors.Arrow;
                }
            }
        }
    }
}
