namespace EmergencyNotificationSender.Properties {
    
    
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("EmergencyNotificationSender.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密な型指定を使用して、現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Illegal file error に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MsgIllegalFileError {
            get {
                return ResourceManager.GetString("MsgIllegalFileError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Illegal number error に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MsgIllegalNumberError {
            get {
                return ResourceManager.GetString("MsgIllegalNumberError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Server network error に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MsgNetworkError {
            get {
                return ResourceManager.GetString("MsgNetworkError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   No file error に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MsgNoFileError {
            get {
                return ResourceManager.GetString("MsgNoFileError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Port error に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MsgPortError {
            get {
                return ResourceManager.GetString("MsgPortError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Start alert Yes or No? に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MsgStartConfirmation {
            get {
                return ResourceManager.GetString("MsgStartConfirmation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Stop alert Yes or No? に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MsgStopConfirmation {
            get {
                return ResourceManager.GetString("MsgStopConfirmation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Error に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TitleIllegalFileError {
            get {
                return ResourceManager.GetString("TitleIllegalFileError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Error に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TitleIllegalNumberError {
            get {
                return ResourceManager.GetString("TitleIllegalNumberError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Error に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TitleNetworkError {
            get {
                return ResourceManager.GetString("TitleNetworkError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Error に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TitleNoFileError {
            get {
                return ResourceManager.GetString("TitleNoFileError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Change port に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TitlePortChangeButton {
            get {
                return ResourceManager.GetString("TitlePortChangeButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Error に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TitlePortError {
            get {
                return ResourceManager.GetString("TitlePortError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Port number : に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TitlePortLabel {
            get {
                return ResourceManager.GetString("TitlePortLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Receiver に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TitleReceiveButton {
            get {
                return ResourceManager.GetString("TitleReceiveButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Register image に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TitleRegistButton {
            get {
                return ResourceManager.GetString("TitleRegistButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Send alert に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TitleSendButton {
            get {
                return ResourceManager.GetString("TitleSendButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Stop alert に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TitleSendStopButton {
            get {
                return ResourceManager.GetString("TitleSendStopButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Alert に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TitleStartConfirmation {
            get {
                return ResourceManager.GetString("TitleStartConfirmation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Stop に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TitleStopConfirmation {
            get {
                return ResourceManager.GetString("TitleStopConfirmation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Alert に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string WindowTitleAlert {
            get {
                return ResourceManager.GetString("WindowTitleAlert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Idle に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string WindowTitleIdle {
            get {
                return ResourceManager.GetString("WindowTitleIdle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Port に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string WindowTitlePort {
            get {
                return ResourceManager.GetString("WindowTitlePort", resourceCulture);
            }
        }
    }
}
