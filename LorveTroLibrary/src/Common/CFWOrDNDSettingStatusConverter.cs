/*
 * Translates between a one-byte presence value and the two-byte call-forward/do-not-disturb field
 * of a contact information element. CFWDNDSettingStatusEncode copies two bytes from an element's
 * content at a given index and reverses them. It then hands one of those bytes, with the presence
 * value, to the private merge routine, which folds three forward flags and four DND flags into a
 * single combined status. TelPresenceConvertToCFWOrDNDSettingStatus goes the other way, mapping a
 * combined status to a two-byte pair whose first byte is always zero. Apart from the shared
 * logger, no state is kept between calls.
 */
using System;
using System.Linq;

namespace LorveTroLibrary.Common
{
    /// <summary>
    /// CFWOrDNDSettingStatus和TelPresence转换类
    /// </summary>
    class CFWOrDNDSettingStatusConverter
    {
        /// <summary>
        /// Static and shared by all instances; each public method writes a Begin entry on entry and
        /// an End entry just before it returns.
        /// </summary>
        public static readonly LogLibrary.LogOperator Uc100Log = new LogLibrary.LogOperator(LogLibrary.Caller.UC100);

        /// <summary>
        /// TelPresence状态，CFWOrDNDSettingStatus两状态做“位”合并运算
        /// </summary>
        /// <param name="telPresence">联系人状态</param>
        /// <param name="cfwOrDndSettingStatus">联系人状态</param>
        private byte CFWOrDNDSettingStatusConvertToTelPresence(byte telPresence, byte cfwOrDndSettingStatus)
        {
            // Stays 0 for any telPresence outside 0–3, so unknown presence values produce a
            // combined status of 0.
            byte ret = 0;
            bool state = false;
            bool dnd = false;

            // Bits 0–2 of the setting byte are forward flags and bits 3–6 are DND flags; bit 7 is
            // never read. Each bit is reduced to 0 or 1 here and then OR-ed into state and dnd
            // below.
            int gateCfw = ((cfwOrDndSettingStatus & 0x01) == 0x01) ? 1 : 0;
            int portCfw = ((cfwOrDndSettingStatus & 0x02) == 0x02) ? 1 : 0;
            int nullCfw = ((cfwOrDndSettingStatus & 0x04) == 0x04) ? 1 : 0;
            int gateDnd = ((cfwOrDndSettingStatus & 0x08) == 0x08) ? 1 : 0;
            int portDnd = ((cfwOrDndSettingStatus & 0x10) == 0x10) ? 1 : 0;
            int nullDnd = ((cfwOrDndSettingStatus & 0x20) == 0x20) ? 1 : 0;
            int ipDnd = ((cfwOrDndSettingStatus & 0x40) == 0x40) ? 1 : 0;

            if ((gateCfw == 1) || (portCfw == 1 )|| (nullCfw == 1))
            {
                state = true;
            }

            if ((gateDnd == 1) || (portDnd == 1) || (nullDnd == 1) || (ipDnd == 1))
            {
                dnd = true;
            }

            // Only presence 0 and 1 combine with the flags: the result is telPresence, plus 2 when
            // any forward bit is set, plus 4 when any DND bit is set. So presence 1 with both
            // kinds set gives 1 + 2 + 4 = 7.
            switch (telPresence)
            {
                // The four conditions in this case are mutually exclusive, so exactly one
                // assignment runs; for example, setting byte 0x09 has bit 0 and bit 3 set, making
                // state and dnd both true and the result 6.
                case 0:
                    //bit0:在线OR离开
                    if (!state && !dnd)
                    {
                        ret = 0;
                    }

                    //bit1：Call FWD : on ->onCall
                    if (state && !dnd)
                    {
                        ret = 2;
                    }


                    //bit2:DND on -> 勿扰
                    if (!state)
                    {
                        if (dnd)
                        {
                            ret = 4;
                        }
                    }

                    //bit0,bit1,bit2:combination both -> dnd
                    if (state)
                    {
                        if (dnd)
                        {
                            ret = 6;
                        }
                    }
                    break;

                // Same four-way choice as case 0 but starting from 1, giving 1, 3, 5 or 7.
                case 1:
                    //low bit0: Off->Away
                    if (!state && !dnd)
                    {
                        ret = 1;
                    }

                    //bit1:callFwd -> always busy
                    if (state && !dnd)
                    {
                        ret = 3;
                    }

                    //bit2:DND on -> 勿扰
                    if (!state)
                    {
                        if (dnd)
                        {
                            ret = 5;
                        }
                    }


                    //bit3:combination both/dnd on
                    if (state)
                    {
                        if (dnd)
                        {
                            ret = 7;
                        }
                    }
                    break;

                // Presence 2 and 3 ignore the flags entirely and map to the fixed values 8 and 16.
                case 2:

                    ret = 8;
                    break;

                case 3:
                    ret = 16;
                    break;
            }

            return ret;
        }

        /// <summary>
        /// TelPresence状态到CFWOrDNDSettingStatus两状态做“位”拆分运算
        /// </summary>
        /// <param name="telPresence">联系人状态</param>
        /// <returns>联系人CFWOrDNDSettingStatus状态</returns>
        public byte[] TelPresenceConvertToCFWOrDNDSettingStatus(byte telPresence)
        {
            Uc100Log.Info("TelPresenceConvertToCFWOrDNDSettingStatus Begin");
            // first is zero on every path. second becomes 0 for inputs 0, 2, 4 and 6, 1 for 1, 3,
            // 5 and 7, 2 for 8 and 3 for 16, and stays 0 for any other value.
            byte first = 0;
            byte second = 0;
            // Returned in the order [first, second].
            byte[] ret = new byte[2];

            switch (telPresence)
            {
                case 0:
                    //bit0:在线OR离开
                    first = 0;
                    //bit2~0:call disable dnd disable
                    second = 0;
                    break;
                case 1:
                    //bit0:在线OR离开
                    first = 0;
                    //bit2~0:call disable，dnd enable
                    second = 1;
                    break;
                case 2:
                    //bit0:在线OR离开
                    first = 0;
                    //bit2~0:call enable dnd disable
                    second = 0;
                    break;
                case 3:
                    //bit0:在线OR离开
                    first = 0;
                    //bit2~0:callfwd:-1 dnd disable
                    second = 1;
                    break;
                case 4:
                    //bit0:在线OR离开
                    first = 0;
                    //bit2~0:callfwd:enable dnd disable
                    second = 0;
                    break;
                case 5:
                    //bit0:在线OR离开
                    first = 0;
                    //bit2~0:callfwd:-1 dnd disable
                    second = 1;
                    break;
                case 6:
                    //bit0:在线OR离开
                    first = 0;
                    //bit2~0:callfwd:enable dnd disable
                    second = 0;
                    break;
                case 7:
                    //bit0:在线OR离开
                    first = 0;
                    //bit2~0:callfwd:-1 dnd enable 
                    second = 1;
                    break;
                case 8:
                    //bit0:在线OR离开
                    first = 0;
                    //bit2~0:callfwd: enable dnd disable 
                    second = 2;
                    break;
                case 16:
                    //bit0:在线OR离开
                    first = 0;
                    //bit2~0:callfwd: enable dnd disable 
                    second = 3;
                    break;
            }
            ret[0] = first;
            ret[1] = second;
            Uc100Log.Info("TelPresenceConvertToCFWOrDNDSettingStatus End");
            return ret;
        }

        /// <summary>
        /// CFWOrDNDSettingStatus两状态字段解码后二次处理
        /// </summary>
        /// <param name="indexElement">元素在包中的索引</param>
        /// <param name="telPresence">第一字段联系人状态</param>
        /// <param name="data">联系人信息元素</param>
        public byte CFWDNDSettingStatusEncode(int indexElement, byte telPresence, UniCornInformationElementInfo data)
        {
            Uc100Log.Info("CFWDNDSettingStatusEncode Begin");
            byte resultStatus = 0;

            // data.content must hold at least indexElement + 2 bytes, otherwise Array.Copy throws
            // an ArgumentException.
            int length = 2;//两个数据字段长度
            byte[] dataArr = new byte[length];
            Array.Copy(data.content, indexElement, dataArr, 0, length);
            // After the reversal, the byte at indexElement + 1 sits in dataArr[0] and the byte at
            // indexElement sits in dataArr[1], so the value merged below is the first byte of the
            // pair in the element content.
            Array.Reverse(dataArr);
            
            byte location = dataArr[0];
            byte second = dataArr[1];

            // For example, telPresence 1 with a setting byte of 0x10, a DND bit, returns 5.
            resultStatus = CFWOrDNDSettingStatusConvertToTelPresence(telPresence, second);

            Uc100Log.Info("CFWDNDSettingStatusEncode End");
            return resultStatus;
        }
    }
}
