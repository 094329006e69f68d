/*
 * Keeps one running copy of the program: at startup it looks for another process started from the
 * same executable, and if one exists it brings that process's window to the front and shuts this
 * one down.
 */
namespace EmergencyNotificationSender {
    using System;
    using System.Windows;
    using System.Diagnostics;
    using System.Runtime.InteropServices;

    /// <summary>
    /// App.xaml の相互作用ロジック
    /// </summary>
    public partial class App : Application {
        /// <summary>
        /// Win32 show command that restores a minimized window to its earlier size and position.
        /// </summary>
        private const int SW_RESTORE = 9;
        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);
        [DllImport("user32.dll")]
        private static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);
        [DllImport("user32.dll")]
        private static extern bool IsIconic(IntPtr hWnd);

        /// <summary>
        /// ウィンドウを元に戻して前面に表示する
        /// </summary>
        /// <param name="hWnd">window handle</param>
        public static void WakeupWindow(IntPtr hWnd) {
            // The window is restored only when minimized, so a window that is already open keeps
            // its size and is just raised.
            if (IsIconic(hWnd)) {
                ShowWindowAsync(hWnd, SW_RESTORE);
            }
            SetForegroundWindow(hWnd);
        }

        /// <summary>
        /// ２重起動チェック
        /// </summary>
        /// <returns>起動済みのプロセス</returns>
        public static Process GetPreviousProcess() {
            Process current = Process.GetCurrentProcess();
            foreach (Process process in Process.GetProcessesByName(current.ProcessName)) {
                if (process.Id != current.Id) {
                    // Processes with the same name but started from another path are skipped, and
                    // the path comparison ignores case.
                    if (String.Compare(process.MainModule.FileName, current.MainModule.FileName, true) == 0) {
                        return process;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// アプリケーションの起動時に行う処理
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">イベント引数</param>
        void Application_Startup(object sender, StartupEventArgs e) {
            Process process = GetPreviousProcess();
            if (process != null) {
                WakeupWindow(process.MainWindowHandle);
                Shutdown();
            }
        }
    }
}
