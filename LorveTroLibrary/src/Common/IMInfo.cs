using System;
using System.Xml.Serialization;

using LogLibrary;

namespace LorveTroLibrary.Common
{
	/// <summary>
	/// IMの情報を管理するエンティティクラスです。
	/// IMInfoテーブルの主キー( FromUser, ToUser )を全て保持します。
	/// テーブルに保存されたレコードを取得する場合は、
	/// ブランクで初期化してから主キーをセットして実行します。
	/// </summary>
	public class IMInfo : BaseEntity
	{

        #region フィールド
        /// <summary>
        /// 発信ユーザ
        /// </summary>
        private string fromUser = null;

        /// <summary>
        /// 着信ユーザ
        /// </summary>
        private string toUser = null;

        /// <summary>
        /// メッセージID
        /// </summary>
        private string messageID = null;

        /// <summary>
        /// メッセージ
        /// </summary>
        private string message = null;
        
        /// <summary>
        /// 送信日時
        /// </summary>
        private DateTime sendTime;

        /// <summary>
        /// 読込みフラグ
        /// </summary>
        private Byte readF = 0;

        /// <summary>
        /// IMGW-IP
        /// </summary>
        private string imIP = null;

        /// <summary>
        /// 待受ポート
        /// </summary>
        private int imPort = 0;

        #endregion

        #region プロパティ

        /// <summary>
        /// 発信ユーザ取得／設定
        /// </summary>
        public string FromUser
        {
            get { return this.fromUser; }
            // String fields start null, not empty, so a freshly created record has null FromUser
            // and ToUser until both key parts are set.
            set { this.fromUser = value; OnPropertyChanged(this, "FromUser");}
        }

        /// <summary>
        /// 着信ユーザ取得／設定
        /// </summary>
        public string ToUser
        {
            get { return this.toUser; }
            set { this.toUser = value; OnPropertyChanged(this, "ToUser"); }
        }

        /// <summary>
        /// メッセージID取得／設定
        /// </summary>
        public string MessageID
        {
            get { return this.messageID; }
            set { this.messageID = value; OnPropertyChanged(this, "MessageID"); }
        }

        /// <summary>
        /// メッセージ取得／設定
        /// </summary>
        public string Message
        {
            get { return this.message; }
            set { this.message = value; OnPropertyChanged(this, "Message"); }
        }

        /// <summary>
        /// 送信日時取得／設定
        /// </summary>
        public DateTime SendTime
        {
            // Never set, SendTime is default(DateTime), equal to DateTime.MinValue; being a value
            // type it cannot be null, so unset and minimum look the same.
            get { return this.sendTime; }
            set { this.sendTime = value; OnPropertyChanged(this, "SendTime"); }
        }

        /// <summary>
        /// 読込みフラグ取得／設定
        /// </summary>
        public Byte ReadF
        {
            get { return this.readF; }
            // Any Byte is accepted; 0 is the starting value and no other flag values are defined
            // in this class.
            set { this.readF = value; OnPropertyChanged(this, "ReadF"); }
        }

        /// <summary>
        /// IMGW-IP取得／設定
        /// </summary>
        public string IMIP
        {
            get { return this.imIP; }
            set { this.imIP = value; OnPropertyChanged(this, "IMIP"); }
        }

        /// <summary>
        /// 待受ポート取得／設定
        /// </summary>
        public int IMPort
        {
            get { return this.imPort; }
            // Stored as an int with no range check, so values outside 0 to 65535 are kept as
            // given; 0 is the starting value.
            set { this.imPort = value; OnPropertyChanged(this, "IMPort"); }
        }


		#endregion
	}
}
