/*
 * Asks for a new port number: OK closes the dialog with DialogResult true only when the text is an
 * integer from 0 to 65535 that Sender.CheckPort accepts, and the caller then reads textBoxPort
 * itself.
 */
namespace EmergencyNotificationSender {
    using System;
    using System.Windows;
    using System.Text.RegularExpressions;
    using System.Windows.Input;

    using EmergencyNotification;

    using EmergencyNotificationSender.Properties;

    /// <summary>
    /// 接続ポート変更ダイアログ
    /// </summary>
    public partial class PortWindow : Window {
        /// <summary>
        /// PortWindowのコンストラクタ
        /// </summary>
        /// <param name="port">ポートの初期値</param>
        public PortWindow(int port) {
            this.InitializeComponent();
            this.textBoxPort.Text = port.ToString();
        }

        /// <summary>
        /// OKボタンが押された
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">イベント引数</param>
        private void buttonOk_Click(object sender, RoutedEventArgs e) {
            bool check = true;
            try {
                // A parse failure, such as empty text or a number too large for an int, counts the
                // same as an out-of-range value; for example, 70000 parses but fails the range
                // test.
                int port = int.Parse(this.textBoxPort.Text);
                if (port < 0 || port > 65535) {
                    check = false;
                }
            } catch (Exception) {
                check = false;
            }
            if (check == false) {
                MessageBox.Show(Properties.Resources.MsgIllegalNumberError, Properties.Resources.TitleIllegalNumberError, MessageBoxButton.OK, MessageBoxImage.Error);
            } else {
                if (Sender.CheckPort(int.Parse(this.textBoxPort.Text)) == false) {
                    MessageBox.Show(Properties.Resources.MsgPortError, Properties.Resources.TitlePortError, MessageBoxButton.OK, MessageBoxImage.Error);
                    return ;
                }
                // Setting DialogResult closes the dialog and makes ShowDialog return true; after
                // either error box the dialog stays open for another try.
                this.DialogResult = true;
            }
        }

        /// <summary>
        /// 数字以外が入っていないか調べる
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">イベント引数</param>
        private void buttonOk_PreviewTextInput(object sender, TextCompositionEventArgs e) {
            // Typed text is dropped unless it holds at least one digit, so typing 'a' is ignored
            // while '5' goes through.
            e.Handled = !new Regex("[0-9]").IsMatch(e.Text);
        }
    }
}
