namespace CALTETIX.Softphone.DataMeeting.Whiteboard.Properties {
    using System.Reflection;
    
    
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder
    // (StronglyTypedResourceBuilder という名前のツールを使用) のように、ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CALTETIX.Softphone.DataMeeting.Whiteboard.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての検索リソースの現在のスレッドの CurrentUICulture
        ///   プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap Ani_register {
            get {
                object obj = ResourceManager.GetObject("Ani_register", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap Ani_save {
            get {
                object obj = ResourceManager.GetObject("Ani_save", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_ToolOpen_O {
            get {
                object obj = ResourceManager.GetObject("B_ToolOpen_O", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_ToolOpen_R {
            get {
                object obj = ResourceManager.GetObject("B_ToolOpen_R", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_ToolOpen_S {
            get {
                object obj = ResourceManager.GetObject("B_ToolOpen_S", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_ToolOpen_U {
            get {
                object obj = ResourceManager.GetObject("B_ToolOpen_U", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_circle_O {
            get {
                object obj = ResourceManager.GetObject("B_W_circle_O", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_circle_R {
            get {
                object obj = ResourceManager.GetObject("B_W_circle_R", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_circle_S {
            get {
                object obj = ResourceManager.GetObject("B_W_circle_S", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_circle_U {
            get {
                object obj = ResourceManager.GetObject("B_W_circle_U", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Color_D {
            get {
                object obj = ResourceManager.GetObject("B_W_Color_D", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Color_O {
            get {
                object obj = ResourceManager.GetObject("B_W_Color_O", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Color_R {
            get {
                object obj = ResourceManager.GetObject("B_W_Color_R", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Color_S {
            get {
                object obj = ResourceManager.GetObject("B_W_Color_S", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Color_U {
            get {
                object obj = ResourceManager.GetObject("B_W_Color_U", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Delete_D {
            get {
                object obj = ResourceManager.GetObject("B_W_Delete_D", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Delete_O {
            get {
                object obj = ResourceManager.GetObject("B_W_Delete_O", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Delete_R {
            get {
                object obj = ResourceManager.GetObject("B_W_Delete_R", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Delete_S {
            get {
                object obj = ResourceManager.GetObject("B_W_Delete_S", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Delete_U {
            get {
                object obj = ResourceManager.GetObject("B_W_Delete_U", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_DeleteAll_D {
            get {
                object obj = ResourceManager.GetObject("B_W_DeleteAll_D", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_DeleteAll_O {
            get {
                object obj = ResourceManager.GetObject("B_W_DeleteAll_O", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_DeleteAll_R {
            get {
                object obj = ResourceManager.GetObject("B_W_DeleteAll_R", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_DeleteAll_S {
            get {
                object obj = ResourceManager.GetObject("B_W_DeleteAll_S", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_DeleteAll_U {
            get {
                object obj = ResourceManager.GetObject("B_W_DeleteAll_U", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_FirstPage_D {
            get {
                object obj = ResourceManager.GetObject("B_W_FirstPage_D", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_FirstPage_O {
            get {
                object obj = ResourceManager.GetObject("B_W_FirstPage_O", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_FirstPage_R {
            get {
                object obj = ResourceManager.GetObject("B_W_FirstPage_R", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_FirstPage_S {
            get {
                object obj = ResourceManager.GetObject("B_W_FirstPage_S", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_FirstPage_U {
            get {
                object obj = ResourceManager.GetObject("B_W_FirstPage_U", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Font_D {
            get {
                object obj = ResourceManager.GetObject("B_W_Font_D", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Font_O {
            get {
                object obj = ResourceManager.GetObject("B_W_Font_O", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Font_R {
            get {
                object obj = ResourceManager.GetObject("B_W_Font_R", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Font_S {
            get {
                object obj = ResourceManager.GetObject("B_W_Font_S", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Font_U {
            get {
                object obj = ResourceManager.GetObject("B_W_Font_U", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_LastPage_D {
            get {
                object obj = ResourceManager.GetObject("B_W_LastPage_D", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_LastPage_O {
            get {
                object obj = ResourceManager.GetObject("B_W_LastPage_O", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_LastPage_R {
            get {
                object obj = ResourceManager.GetObject("B_W_LastPage_R", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_LastPage_S {
            get {
                object obj = ResourceManager.GetObject("B_W_LastPage_S", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_LastPage_U {
            get {
                object obj = ResourceManager.GetObject("B_W_LastPage_U", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_line_O {
            get {
                object obj = ResourceManager.GetObject("B_W_line_O", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_line_R {
            get {
                object obj = ResourceManager.GetObject("B_W_line_R", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_line_S {
            get {
                object obj = ResourceManager.GetObject("B_W_line_S", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_line_U {
            get {
                object obj = ResourceManager.GetObject("B_W_line_U", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_lock_D {
            get {
                object obj = ResourceManager.GetObject("B_W_lock_D", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_lock_O {
            get {
                object obj = ResourceManager.GetObject("B_W_lock_O", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_lock_R {
            get {
                object obj = ResourceManager.GetObject("B_W_lock_R", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_lock_S {
            get {
                object obj = ResourceManager.GetObject("B_W_lock_S", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_lock_U {
            get {
                object obj = ResourceManager.GetObject("B_W_lock_U", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Maker_D {
            get {
                object obj = ResourceManager.GetObject("B_W_Maker_D", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Maker_O {
            get {
                object obj = ResourceManager.GetObject("B_W_Maker_O", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Maker_R {
            get {
                object obj = ResourceManager.GetObject("B_W_Maker_R", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Maker_S {
            get {
                object obj = ResourceManager.GetObject("B_W_Maker_S", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Maker_U {
            get {
                object obj = ResourceManager.GetObject("B_W_Maker_U", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_NewPage_D {
            get {
                object obj = ResourceManager.GetObject("B_W_NewPage_D", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_NewPage_O {
            get {
                object obj = ResourceManager.GetObject("B_W_NewPage_O", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_NewPage_R {
            get {
                object obj = ResourceManager.GetObject("B_W_NewPage_R", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_NewPage_S {
            get {
                object obj = ResourceManager.GetObject("B_W_NewPage_S", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_NewPage_U {
            get {
                object obj = ResourceManager.GetObject("B_W_NewPage_U", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Next_D {
            get {
                object obj = ResourceManager.GetObject("B_W_Next_D", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Next_O {
            get {
                object obj = ResourceManager.GetObject("B_W_Next_O", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Next_R {
            get {
                object obj = ResourceManager.GetObject("B_W_Next_R", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Next_S {
            get {
                object obj = ResourceManager.GetObject("B_W_Next_S", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Next_U {
            get {
                object obj = ResourceManager.GetObject("B_W_Next_U", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Palm_D {
            get {
                object obj = ResourceManager.GetObject("B_W_Palm_D", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Palm_O {
            get {
                object obj = ResourceManager.GetObject("B_W_Palm_O", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Palm_R {
            get {
                object obj = ResourceManager.GetObject("B_W_Palm_R", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Palm_S {
            get {
                object obj = ResourceManager.GetObject("B_W_Palm_S", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Palm_U {
            get {
                object obj = ResourceManager.GetObject("B_W_Palm_U", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Paste_D {
            get {
                object obj = ResourceManager.GetObject("B_W_Paste_D", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Paste_O {
            get {
                object obj = ResourceManager.GetObject("B_W_Paste_O", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Paste_R {
            get {
                object obj = ResourceManager.GetObject("B_W_Paste_R", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Paste_S {
            get {
                object obj = ResourceManager.GetObject("B_W_Paste_S", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Paste_U {
            get {
                object obj = ResourceManager.GetObject("B_W_Paste_U", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Pen_D {
            get {
                object obj = ResourceManager.GetObject("B_W_Pen_D", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Pen_O {
            get {
                object obj = ResourceManager.GetObject("B_W_Pen_O", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Pen_R {
            get {
                object obj = ResourceManager.GetObject("B_W_Pen_R", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Pen_S {
            get {
                object obj = ResourceManager.GetObject("B_W_Pen_S", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Pen_U {
            get {
                object obj = ResourceManager.GetObject("B_W_Pen_U", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Previous_D {
            get {
                object obj = ResourceManager.GetObject("B_W_Previous_D", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Previous_O {
            get {
                object obj = ResourceManager.GetObject("B_W_Previous_O", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Previous_R {
            get {
                object obj = ResourceManager.GetObject("B_W_Previous_R", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Previous_S {
            get {
                object obj = ResourceManager.GetObject("B_W_Previous_S", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Previous_U {
            get {
                object obj = ResourceManager.GetObject("B_W_Previous_U", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Save_D {
            get {
                object obj = ResourceManager.GetObject("B_W_Save_D", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Save_O {
            get {
                object obj = ResourceManager.GetObject("B_W_Save_O", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Save_R {
            get {
                object obj = ResourceManager.GetObject("B_W_Save_R", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Save_S {
            get {
                object obj = ResourceManager.GetObject("B_W_Save_S", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Save_U {
            get {
                object obj = ResourceManager.GetObject("B_W_Save_U", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Select_D {
            get {
                object obj = ResourceManager.GetObject("B_W_Select_D", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Select_O {
            get {
                object obj = ResourceManager.GetObject("B_W_Select_O", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Select_R {
            get {
                object obj = ResourceManager.GetObject("B_W_Select_R", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Select_S {
            get {
                object obj = ResourceManager.GetObject("B_W_Select_S", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Select_U {
            get {
                object obj = ResourceManager.GetObject("B_W_Select_U", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Shape_D {
            get {
                object obj = ResourceManager.GetObject("B_W_Shape_D", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Shape_O {
            get {
                object obj = ResourceManager.GetObject("B_W_Shape_O", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Shape_R {
            get {
                object obj = ResourceManager.GetObject("B_W_Shape_R", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Shape_S {
            get {
                object obj = ResourceManager.GetObject("B_W_Shape_S", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Shape_U {
            get {
                object obj = ResourceManager.GetObject("B_W_Shape_U", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_square_O {
            get {
                object obj = ResourceManager.GetObject("B_W_square_O", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_square_R {
            get {
                object obj = ResourceManager.GetObject("B_W_square_R", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_square_S {
            get {
                object obj = ResourceManager.GetObject("B_W_square_S", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_square_U {
            get {
                object obj = ResourceManager.GetObject("B_W_square_U", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Sｙncｈro_O {
            get {
                object obj = ResourceManager.GetObject("B_W_Sｙncｈro_O", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Sｙncｈro_R {
            get {
                object obj = ResourceManager.GetObject("B_W_Sｙncｈro_R", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Sｙncｈro_U {
            get {
                object obj = ResourceManager.GetObject("B_W_Sｙncｈro_U", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Syncro_D {
            get {
                object obj = ResourceManager.GetObject("B_W_Syncro_D", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Syncro_S {
            get {
                object obj = ResourceManager.GetObject("B_W_Syncro_S", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Text_D {
            get {
                object obj = ResourceManager.GetObject("B_W_Text_D", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Text_O {
            get {
                object obj = ResourceManager.GetObject("B_W_Text_O", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Text_R {
            get {
                object obj = ResourceManager.GetObject("B_W_Text_R", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Text_S {
            get {
                object obj = ResourceManager.GetObject("B_W_Text_S", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_Text_U {
            get {
                object obj = ResourceManager.GetObject("B_W_Text_U", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_ToolClose_O {
            get {
                object obj = ResourceManager.GetObject("B_W_ToolClose_O", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_ToolClose_R {
            get {
                object obj = ResourceManager.GetObject("B_W_ToolClose_R", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_ToolClose_S {
            get {
                object obj = ResourceManager.GetObject("B_W_ToolClose_S", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap B_W_ToolClose_U {
            get {
                object obj = ResourceManager.GetObject("B_W_ToolClose_U", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap Header1 {
            get {
                object obj = ResourceManager.GetObject("Header1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap Header2 {
            get {
                object obj = ResourceManager.GetObject("Header2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap Header3 {
            get {
                object obj = ResourceManager.GetObject("Header3", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap I_midasi {
            get {
                object obj = ResourceManager.GetObject("I_midasi", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap separater2 {
            get {
                object obj = ResourceManager.GetObject("separater2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap W_T_base1 {
            get {
                object obj = ResourceManager.GetObject("W_T_base1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap W_T_base2 {
            get {
                object obj = ResourceManager.GetObject("W_T_base2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定された、ローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap W_T_base3 {
            get {
                object obj = ResourceManager.GetObject("W_T_base3", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
