/*
 * Constants for the Unicorn binary protocol: information element type tags, message type codes,
 * header and field lengths, buddy and call-direction operators, date-formatting pieces, the
 * keep-alive miss limit and disconnect reason codes. Each response code is its request code with
 * bit 7 set, so registration request 0x01 pairs with response 0x81. Notifications take low codes
 * of their own between the request codes. Every value is a compile-time constant, so other
 * assemblies embed the value itself, and changing one requires recompiling everything that reads
 * it.
 */
using System;

namespace LorveTroLibrary.Common
{
    /// <summary>
    /// 常量定义
    /// </summary>
    public class UniCornConst
    {
        #region 日志模块

        /// <summary>
        /// 日志名称
        /// </summary>
        public const String LOGGER_LORVETROLIB = "ImPersenceLib";

        #endregion

        #region Information Element Type 定义

        /// <summary>
        /// 应用类型
        /// </summary>
        public const Byte ET_APPLICATION_TYPE = 0x01;
        /// <summary>
        /// 用户id信令
        /// </summary>
        public const Byte ET_USER_ID = 0x02;
        /// <summary>
        /// Element tag 0x03, placed between the user ID and extension number tags.
        /// </summary>
        public const Byte ET_SYSTEM_ID = 0x03;
        /// <summary>
        /// 用户分机号
        /// </summary>
        public const Byte ET_EXTENSION_NUMBER = 0x04;
        /// <summary>
        /// 密码信令
        /// </summary>
        public const Byte ET_PASSWORD = 0x05;
        /// <summary>
        /// Element tag 0x06; like every tag here it fits the single-byte ElementID of
        /// UniCornInformationElementInfo.
        /// </summary>
        public const Byte ET_KEEP_ALIVE = 0x06;
        /// <summary>
        /// 在线状态与系统状态
        /// </summary>
        public const Byte ET_TELEPHONE_PRESENCE_NOTIFY = 0x07;
        /// <summary>
        /// 版本号
        /// </summary>
        public const Byte ET_INTERFACE_REVISION = 0x08;
        /// <summary>
        /// Tags 0x01 through 0x1A run without gaps; 0x1B–0x1E are not defined here, and the action
        /// type tag jumps to 0x1F.
        /// </summary>
        public const Byte ET_RESULT = 0x09;

        /// <summary>
        /// 连接断开原因
        /// </summary>
        public const Byte ET_REASON = 0x0A;
        /// <summary>
        /// 修改原因
        /// </summary>
        public const Byte ET_BUDDY_LIST_CHANGING = 0x0B;
        /// <summary>
        /// 联系人详细信息
        /// </summary>
        public const Byte ET_BUDDY_LIST_INFORMATION = 0x0C;
        /// <summary>
        /// Tags 0x0D and 0x0E; LENGTH_LISTENER_PORT below gives two bytes for a listener port.
        /// </summary>
        public const Byte ET_LOCATION_INFORMATION = 0x0D;
        public const Byte ET_LISTENER_PORT = 0x0E;
        /// <summary>
        /// 在线状态
        /// </summary>
        public const Byte ET_PRESENCE = 0x0F;
        /// <summary>
        /// Tag 0x10 follows ET_PRESENCE (0x0F), and the two are separate element types.
        /// </summary>
        public const Byte ET_PRESENCE_NOTIFY = 0x10;
        /// <summary>
        /// 历史来电记录
        /// </summary>
        public const Byte ET_CALL_HISTORY_CONTENT = 0x11;
        /// <summary>
        /// The incoming and outgoing history tags, 0x12 and 0x13, follow the history content tag
        /// 0x11.
        /// </summary>
        public const Byte ET_CALL_HISTORY_INCOMING = 0x12;
        public const Byte ET_CALL_HISTORY_OUTGOING = 0x13;
        /// <summary>
        /// The name is spelled ET_CLIENT_INFORMATIN, and references must use that exact spelling.
        /// </summary>
        public const Byte ET_CLIENT_INFORMATIN = 0x14;
        /// <summary>
        /// 系统版本信息
        /// </summary>
        public const Byte ET_SYSTEM_VERSION = 0x15;
        /// <summary>
        /// Tags 0x16 through 0x1A continue the sequence one by one.
        /// </summary>
        public const Byte ET_APPLICATION_VERSION_INFO = 0x16;
        public const Byte ET_REGION = 0x17;
        public const Byte ET_BUDDY_ACTION_INFORMATION = 0x18;
        public const Byte ET_BUDDYLIST_ACTION_FAILURE_LIST = 0x19;
        public const Byte ET_UNREGISTRATION_REASON = 0x1A;
        /// <summary>
        /// 联系人修改类型,添加or删除
        /// </summary>
        public const Byte ET_BUDDYLIST_ACTION_TYPE = 0x1F;
        #endregion

        #region Message Type Define

        /// <summary>
        /// 注册请求
        /// </summary>
        public const Byte MT_REQUEST_REGISTRATION = 0x01;
        /// <summary>
        /// 消息请求注销
        /// </summary>
        public const Byte MT_REQUEST_UNREGISTRATION = 0x02;

        /// <summary>
        /// Request code 0x03 is skipped here because the unregistration notification below uses it;
        /// 0x07 and 0x0A are likewise taken by notifications.
        /// </summary>
        public const Byte MT_REQUEST_BUDDY_LIST_UPDATE = 0x04;
        /// <summary>
        /// 请求好友列表信息
        /// </summary>
        public const Byte MT_REQUEST_BUDDY_LIST_INFORMATION = 0x05;
        /// <summary>
        /// 请求修改在线状态
        /// </summary>
        public const Byte MT_REQUEST_PRESENCE_CHANGE = 0x06;
        /// <summary>
        /// 历史来电记录
        /// </summary>
        public const Byte MT_REQUEST_CALL_HISTORY_LIST = 0x08;
        /// <summary>
        /// 保活消息
        /// </summary>
        public const Byte MT_REQUEST_KEEPALIVE = 0x09;

        /// <summary>
        /// 应答-注册请求
        /// </summary>
        public const Byte MT_RESPONSE_REGISTRATION = 0x81;
        /// <summary>
        /// 应答-消息请求注销
        /// </summary>
        public const Byte MT_RESPONSE_UNREGISTRATION = 0x82;

        /// <summary>
        /// Equals request 0x04 with bit 7 set, like every other response code in this block.
        /// </summary>
        public const Byte MT_RESPONSE_BUDDY_LIST_UPDATE = 0x84;
        /// <summary>
        /// 应答-请求好友列表信息
        /// </summary>
        public const Byte MT_RESPONSE_BUDDY_LIST_INFORMATION = 0x85;
        /// <summary>
        /// 应答请求修改在线状态
        /// </summary>
        public const Byte MT_RESPONSE_PRESENCE_CHANGE = 0x86;
        /// <summary>
        /// 应答-历史来电记录
        /// </summary>
        public const Byte MT_RESPONSE_CALL_HISTORY_LIST = 0x88;
        /// <summary>
        /// 应答-保活消息
        /// </summary>
        public const Byte MT_RESPONSE_KEEPALIVE = 0x89;

        /// <summary>
        /// Notifications share the request code space, so the message type byte alone distinguishes
        /// 0x03 from requests 0x01, 0x02 and 0x04.
        /// </summary>
        public const Byte MT_NOTIFICATION_UNREGISTRATION_INDICATION = 0x03;
        /// <summary>
        /// 好友列表修改指示消息
        /// </summary>
        public const Byte MT_NOTIFICATION_BUDDY_LIST_UPDATE = 0x0A;
        /// <summary>
        /// 在线状态更新指示消息
        /// </summary>
        public const Byte MT_NOTIFICATION_PRESENCE_UPDATE = 0x07;

        /// <summary>
        /// 0xFE sits outside both the request range and the 0x8x response range used above.
        /// </summary>
        public const Byte MT_RESPONSE_BUDDY_LIST_UPDATE_ADD = 0xFE;
        /// <summary>
        /// Paired with 0xFE above as the add and delete variants of the buddy list update.
        /// </summary>
        public const Byte MT_RESPONSE_BUDDY_LIST_UPDATE_DELETE = 0xFF;
        #endregion

        #region 长度定义

        /// <summary>
        /// UniMessage消息头1长度
        /// </summary>
        public const Int32 LENGTH_MESSAGE_HEAD1 = 5;

        /// <summary>
        /// UniMessage消息头2长度
        /// </summary>
        public const Int32 LENGTH_MESSAGE_HEAD2 = 9;

        /// <summary>
        /// IE头长度
        /// </summary>
        public const Int32 LENGTH_IE_HEAD = 5;

        /// <summary>
        /// 用户ID长度
        /// </summary>
        public const Int32 LENGTH_USER_ID = 16;

        /// <summary>
        /// 密码长度
        /// </summary>
        public const Int32 LENGTH_PASSWORD = 16;

        /// <summary>
        /// 断开原因长度
        /// </summary>
        public const Int32 LENGTH_SHORT_TEXT = 255;

        /// <summary>
        /// 版本长度
        /// </summary>
        public const Int32 LENGTH_APP_VERSION_INFO = 16;
        
        /// <summary>
        /// 长度端口
        /// </summary>
        public const Int32 LENGTH_LISTENER_PORT = 2;


        /// <summary>
        /// 8位内容
        /// </summary>
        public const Int32 LENGTH_EXTENSION_LENGTH = 8;

        #endregion

        /// <summary>
        /// 联系人操作类型-添加
        /// </summary>
        public const Byte OPERATOR_BUDDYLIST_ADD = 0x01;
        /// <summary>
        /// 联系人操作-移除
        /// </summary>
        public const Byte OPERATOR_BUDDYLIST_REMOVE = 0x02;

        /// <summary>
        /// 来电
        /// </summary>
        public const Byte OPERATOR_CALL_INCOMING = 0x00;
        /// <summary>
        /// 去电
        /// </summary>
        public const Byte OPERATOR_CALL_OUTGOING = 0x01;

        /// <summary>
        /// 时间转化为字符串的20前缀
        /// </summary>
        public const string OPERATOR_PREFIX_YEAR = "20";

        /// <summary>
        /// 年月日的split
        /// </summary>
        public const string OPERATOR_DATETIME_SPLIT_DAY = "-";

        /// <summary>
        /// 时间分割符号
        /// </summary>
        public const string OPEAATOR_DATETIME_SPLIT_TIME = ":";

        /// <summary>
        /// 时间的分隔符号
        /// </summary>
        public const string OPEAATOR_DATETIME_SPLIT = " ";

        /// <summary>
        /// 保活超时次数
        /// </summary>
        public const Int32 OPERATOR_KEEPALIVE_TIMEOUT_COUNT = 3;

        /// <summary>
        /// 连接断开原因-保活超时
        /// </summary>
        public const Int32 OPERATOR_DISCONNECT_REASON_KEEPALIVE = 0;

        /// <summary>
        /// 连接断开原因-网络连接断开
        /// </summary>
        public const Int32 OPERATOR_DISCONNECT_REASON_NETWORK = 1;

        /// <summary>
        /// 连接断开原因-收到另一个地方上线通知
        /// </summary>
        public const Int32 OPERATOR_DISCONNECT_REASON_INDICATION_DIFF_IP = 21;

        /// <summary>
        /// 连接断开原因-收到ID变更通知
        /// </summary>
        public const Int32 OPERATOR_DISCONNECT_REASON_INDICATION_USERID_CHANGE = 22;
    }
}
