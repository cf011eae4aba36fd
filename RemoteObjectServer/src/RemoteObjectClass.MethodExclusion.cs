/*
 * Fills ten lookup tables held as fields of RemoteObjectClass, one table for each IsState method
 * named in the summaries, with one two-element int row per index. Each initializer is private,
 * takes no arguments, reads nothing and writes to exactly one table, so the ten can run in any
 * order relative to each other. Each one does need its table to exist already and to be long
 * enough for its highest index. Every row written in this file holds the same pair 0, 0, so
 * nothing here sets one index apart from another. Because the class derives from
 * MarshalByRefObject, an instance can be called across remoting or application-domain boundaries,
 * and these tables live on that instance.
 */
using System;

namespace RemoteObject
{
    public partial class RemoteObjectClass : System.MarshalByRefObject
    {
        #region ========== 1.交換系メソッド ==========

        /// <summary>
        /// IsStateCygCmnメソッドの除外対象を設定する.
        /// </summary>
        private void InitializeMethodExclusionCygCmn()
        {
            // Each index gets its own new int array rather than one shared row. Changing
            // methodsIsStateCygCmn[0][1] later therefore leaves every other row untouched, and a
            // second call to this method replaces each row with a fresh pair of zeros.
            methodsIsStateCygCmn[0] = new int[2] { 0, 0 };
            methodsIsStateCygCmn[1] = new int[2] { 0, 0 };
            methodsIsStateCygCmn[2] = new int[2] { 0, 0 };
            methodsIsStateCygCmn[3] = new int[2] { 0, 0 };
            // Indices 17 and 18 are written before 4, which changes nothing. Every assignment goes
            // to a different slot and no step reads a slot, so the final table is the same
            // whatever the order of these lines.
            methodsIsStateCygCmn[17] = new int[2] { 0, 0 };
            methodsIsStateCygCmn[18] = new int[2] { 0, 0 };
            // Indices 4 to 16 continue the run. Combined with 0 to 3 and 17 to 18 above and 19 to
            // 24 below, the method writes 25 rows covering 0 through 24 with no gaps and no
            // duplicates.
            methodsIsStateCygCmn[4] = new int[2] { 0, 0 };
            methodsIsStateCygCmn[5] = new int[2] { 0, 0 };
            methodsIsStateCygCmn[6] = new int[2] { 0, 0 };
            methodsIsStateCygCmn[7] = new int[2] { 0, 0 };
            methodsIsStateCygCmn[8] = new int[2] { 0, 0 };
            methodsIsStateCygCmn[9] = new int[2] { 0, 0 };
            methodsIsStateCygCmn[10] = new int[2] { 0, 0 };
            methodsIsStateCygCmn[11] = new int[2] { 0, 0 };
            methodsIsStateCygCmn[12] = new int[2] { 0, 0 };
            methodsIsStateCygCmn[13] = new int[2] { 0, 0 };
            methodsIsStateCygCmn[14] = new int[2] { 0, 0 };
            methodsIsStateCygCmn[15] = new int[2] { 0, 0 };
            methodsIsStateCygCmn[16] = new int[2] { 0, 0 };
            // Indices 19 to 24 finish the table. A slot past 24 that this method never writes
            // keeps whatever value it had before the call. That is null if the field is a freshly
            // allocated array of arrays.
            methodsIsStateCygCmn[19] = new int[2] { 0, 0 };
            methodsIsStateCygCmn[20] = new int[2] { 0, 0 };
            methodsIsStateCygCmn[21] = new int[2] { 0, 0 };
            methodsIsStateCygCmn[22] = new int[2] { 0, 0 };
            methodsIsStateCygCmn[23] = new int[2] { 0, 0 };
            // 24 is the highest index written, so methodsIsStateCygCmn needs a length of at least
            // 25. If the field is null, the first assignment throws NullReferenceException. If it
            // is too short, index 17 is the first to overflow for any length from 4 to 17, because
            // 17 comes before 4 here. Rows already assigned before the throw stay in place, since
            // nothing rolls them back.
            methodsIsStateCygCmn[24] = new int[2] { 0, 0 };
        }

        /// <summary>
        /// IsStateTellaViaBasicメソッドの除外対象を設定する.
        /// </summary>
        private void InitializeMethodExclusionTellaViaBasic()
        {
            // その他型は全てisStateに依らず除外する
            methodsIsStateTellaViaBasic[0] = new int[2] { 0, 0 };         // 返却値はOK（なくてもよいがログ見やすくするために）
            // Each row is a new two-element array, so only indices 0 and 1 of any row can be read.
            // Reading index 2 of a row throws IndexOutOfRangeException.
            methodsIsStateTellaViaBasic[1] = new int[2] { 0, 0 };         // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateTellaViaBasic[2] = new int[2] { 0, 0 };         // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateTellaViaBasic[3] = new int[2] { 0, 0 };         // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateTellaViaBasic[4] = new int[2] { 0, 0 };         // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateTellaViaBasic[5] = new int[2] { 0, 0 };         // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateTellaViaBasic[6] = new int[2] { 0, 0 };         // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateTellaViaBasic[7] = new int[2] { 0, 0 };         // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateTellaViaBasic[8] = new int[2] { 0, 0 };         // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateTellaViaBasic[9] = new int[2] { 0, 0 };         // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateTellaViaBasic[10] = new int[2] { 0, 0 };        // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateTellaViaBasic[11] = new int[2] { 0, 0 };        // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateTellaViaBasic[12] = new int[2] { 0, 0 };        // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateTellaViaBasic[13] = new int[2] { 0, 0 };        // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateTellaViaBasic[14] = new int[2] { 0, 0 };        // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateTellaViaBasic[15] = new int[2] { 0, 0 };        // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateTellaViaBasic[16] = new int[2] { 0, 0 };        // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateTellaViaBasic[17] = new int[2] { 0, 0 };        // 返却値はOK（なくてもよいがログ見やすくするために）
            // From index 18 onward the rows get the same pair 0, 0 as rows 0 to 17. The table
            // itself gives no way to tell the two ranges apart.
            methodsIsStateTellaViaBasic[18] = new int[2] { 0, 0 };
            methodsIsStateTellaViaBasic[19] = new int[2] { 0, 0 };
            methodsIsStateTellaViaBasic[20] = new int[2] { 0, 0 };
            methodsIsStateTellaViaBasic[21] = new int[2] { 0, 0 };
            methodsIsStateTellaViaBasic[22] = new int[2] { 0, 0 };
            methodsIsStateTellaViaBasic[23] = new int[2] { 0, 0 };
            methodsIsStateTellaViaBasic[24] = new int[2] { 0, 0 };
            methodsIsStateTellaViaBasic[25] = new int[2] { 0, 0 };
            methodsIsStateTellaViaBasic[26] = new int[2] { 0, 0 };
            methodsIsStateTellaViaBasic[27] = new int[2] { 0, 0 };
            methodsIsStateTellaViaBasic[28] = new int[2] { 0, 0 };
            methodsIsStateTellaViaBasic[29] = new int[2] { 0, 0 };
            methodsIsStateTellaViaBasic[30] = new int[2] { 0, 0 };
            methodsIsStateTellaViaBasic[31] = new int[2] { 0, 0 };
            // Indices run upward one at a time without gaps, so for any length from 1 to 45 the
            // first failing index equals the table length. For example, a table of length 40 fails
            // at index 40, and rows 0 to 39 are already set.
            methodsIsStateTellaViaBasic[32] = new int[2] { 0, 0 };
            methodsIsStateTellaViaBasic[33] = new int[2] { 0, 0 };
            methodsIsStateTellaViaBasic[34] = new int[2] { 0, 0 };
            methodsIsStateTellaViaBasic[35] = new int[2] { 0, 0 };
            methodsIsStateTellaViaBasic[36] = new int[2] { 0, 0 };
            methodsIsStateTellaViaBasic[37] = new int[2] { 0, 0 };
            methodsIsStateTellaViaBasic[38] = new int[2] { 0, 0 };
            methodsIsStateTellaViaBasic[39] = new int[2] { 0, 0 };
            methodsIsStateTellaViaBasic[40] = new int[2] { 0, 0 };
            methodsIsStateTellaViaBasic[41] = new int[2] { 0, 0 };
            methodsIsStateTellaViaBasic[42] = new int[2] { 0, 0 };
            methodsIsStateTellaViaBasic[43] = new int[2] { 0, 0 };
            // 46 rows are written in total, indices 0 through 45. This is the largest of the ten
            // tables filled in this file.
            methodsIsStateTellaViaBasic[44] = new int[2] { 0, 0 };
            // 45 is the highest index here, so methodsIsStateTellaViaBasic needs a length of at
            // least 46. A shorter table throws IndexOutOfRangeException at the first index that
            // does not fit.
            methodsIsStateTellaViaBasic[45] = new int[2] { 0, 0 };
        }

        /// <summary>
        /// IsStateTellaViaExpandメソッドの除外対象を設定する.
        /// </summary>
        private void InitializeMethodExclusionTellaViaExpand()
        {
            // その他型は全てisStateに依らず除外する
            methodsIsStateTellaViaExpand[0] = new int[2] { 0, 0 };        // 返却値はOK（なくてもよいがログ見やすくするために）
            // The rows of methodsIsStateTellaViaExpand are separate from those of the other
            // tables. Even when two tables have the same length, no row array is shared between
            // them.
            methodsIsStateTellaViaExpand[1] = new int[2] { 0, 0 };        // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateTellaViaExpand[2] = new int[2] { 0, 0 };        // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateTellaViaExpand[3] = new int[2] { 0, 0 };        // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateTellaViaExpand[4] = new int[2] { 0, 0 };        // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateTellaViaExpand[5] = new int[2] { 0, 0 };        // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateTellaViaExpand[6] = new int[2] { 0, 0 };        // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateTellaViaExpand[7] = new int[2] { 0, 0 };        // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateTellaViaExpand[8] = new int[2] { 0, 0 };        // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateTellaViaExpand[9] = new int[2] { 0, 0 };        // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateTellaViaExpand[10] = new int[2] { 0, 0 };       // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateTellaViaExpand[11] = new int[2] { 0, 0 };       // 返却値はOK（なくてもよいがログ見やすくするために）
            // Rows from 12 onward get the same pair 0, 0 as rows 0 to 11, so the value stored does
            // not differ between the two runs.
            methodsIsStateTellaViaExpand[12] = new int[2] { 0, 0 };
            methodsIsStateTellaViaExpand[13] = new int[2] { 0, 0 };
            methodsIsStateTellaViaExpand[14] = new int[2] { 0, 0 };
            methodsIsStateTellaViaExpand[15] = new int[2] { 0, 0 };
            methodsIsStateTellaViaExpand[16] = new int[2] { 0, 0 };
            methodsIsStateTellaViaExpand[17] = new int[2] { 0, 0 };
            methodsIsStateTellaViaExpand[18] = new int[2] { 0, 0 };
            methodsIsStateTellaViaExpand[19] = new int[2] { 0, 0 };
            methodsIsStateTellaViaExpand[20] = new int[2] { 0, 0 };
            methodsIsStateTellaViaExpand[21] = new int[2] { 0, 0 };
            methodsIsStateTellaViaExpand[22] = new int[2] { 0, 0 };
            methodsIsStateTellaViaExpand[23] = new int[2] { 0, 0 };
            methodsIsStateTellaViaExpand[24] = new int[2] { 0, 0 };
            // Running this method again replaces all 38 row references. Any values written into
            // the old row arrays after the previous call are then gone from the table.
            methodsIsStateTellaViaExpand[25] = new int[2] { 0, 0 };
            methodsIsStateTellaViaExpand[26] = new int[2] { 0, 0 };
            methodsIsStateTellaViaExpand[27] = new int[2] { 0, 0 };
            methodsIsStateTellaViaExpand[28] = new int[2] { 0, 0 };
            methodsIsStateTellaViaExpand[29] = new int[2] { 0, 0 };
            methodsIsStateTellaViaExpand[30] = new int[2] { 0, 0 };
            methodsIsStateTellaViaExpand[31] = new int[2] { 0, 0 };
            methodsIsStateTellaViaExpand[32] = new int[2] { 0, 0 };
            methodsIsStateTellaViaExpand[33] = new int[2] { 0, 0 };
            methodsIsStateTellaViaExpand[34] = new int[2] { 0, 0 };
            methodsIsStateTellaViaExpand[35] = new int[2] { 0, 0 };
            methodsIsStateTellaViaExpand[36] = new int[2] { 0, 0 };
            // 37 is the highest index here, so methodsIsStateTellaViaExpand needs a length of at
            // least 38. If it is shorter, the first index that does not fit throws and the later
            // rows stay unset.
            methodsIsStateTellaViaExpand[37] = new int[2] { 0, 0 };
        }

        /// <summary>
        /// IsStateCygUsbDevCtrlメソッドの除外対象を設定する.
        /// </summary>
        private void InitializeMethodExclusionCygUsbDevCtrl()
        {
            // その他型は全てisStateに依らず除外する
            methodsIsStateCygUsbDevCtrl[0] = new int[2] { 0, 0 };       // 返却値はOK（なくてもよいがログ見やすくするために）
            // methodsIsStateCygUsbDevCtrl gets six rows, indices 0 through 5, so its length must
            // be at least 6. A null or shorter table throws at the first index that cannot be
            // stored, and the rows set before that point remain.
            methodsIsStateCygUsbDevCtrl[1] = new int[2] { 0, 0 };       // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygUsbDevCtrl[2] = new int[2] { 0, 0 };       // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygUsbDevCtrl[3] = new int[2] { 0, 0 };       // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygUsbDevCtrl[4] = new int[2] { 0, 0 };       // 返却値はOK（なくてもよいがログ見やすくするために）
            // 5 is the last index written. Any slot from 6 upward is left as it was before the
            // call.
            methodsIsStateCygUsbDevCtrl[5] = new int[2] { 0, 0 };       // 返却値はOK（なくてもよいがログ見やすくするために）
        }

        /// <summary>
        /// IsStateTellaViaExpSystemVmメソッドの除外対象を設定する.
        /// </summary>
        private void InitializeMethodExclusionTellaViaExpSystemVm()
        {
            // その他型は全てisStateに依らず除外する
            methodsIsStateTellaViaExpSystemVm[0] = new int[2] { 0, 0 };   // 返却値はOK（なくてもよいがログ見やすくするために）
            // methodsIsStateTellaViaExpSystemVm receives 27 rows, 0 through 26, written in
            // ascending order with no gaps. Each row is its own new array holding 0 and 0.
            methodsIsStateTellaViaExpSystemVm[1] = new int[2] { 0, 0 };   // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateTellaViaExpSystemVm[2] = new int[2] { 0, 0 };   // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateTellaViaExpSystemVm[3] = new int[2] { 0, 0 };   // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateTellaViaExpSystemVm[4] = new int[2] { 0, 0 };   // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateTellaViaExpSystemVm[5] = new int[2] { 0, 0 };   // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateTellaViaExpSystemVm[6] = new int[2] { 0, 0 };   // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateTellaViaExpSystemVm[7] = new int[2] { 0, 0 };   // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateTellaViaExpSystemVm[8] = new int[2] { 0, 0 };   // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateTellaViaExpSystemVm[9] = new int[2] { 0, 0 };   // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateTellaViaExpSystemVm[10] = new int[2] { 0, 0 };  // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateTellaViaExpSystemVm[11] = new int[2] { 0, 0 };  // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateTellaViaExpSystemVm[12] = new int[2] { 0, 0 };  // 返却値はOK（なくてもよいがログ見やすくするために）
            // Because the writes only store values and never read back, indices 0 to 12 already
            // written are kept even if a later index throws.
            methodsIsStateTellaViaExpSystemVm[13] = new int[2] { 0, 0 };  // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateTellaViaExpSystemVm[14] = new int[2] { 0, 0 };  // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateTellaViaExpSystemVm[15] = new int[2] { 0, 0 };  // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateTellaViaExpSystemVm[16] = new int[2] { 0, 0 };  // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateTellaViaExpSystemVm[17] = new int[2] { 0, 0 };  // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateTellaViaExpSystemVm[18] = new int[2] { 0, 0 };  // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateTellaViaExpSystemVm[19] = new int[2] { 0, 0 };  // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateTellaViaExpSystemVm[20] = new int[2] { 0, 0 };  // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateTellaViaExpSystemVm[21] = new int[2] { 0, 0 };  // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateTellaViaExpSystemVm[22] = new int[2] { 0, 0 };  // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateTellaViaExpSystemVm[23] = new int[2] { 0, 0 };  // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateTellaViaExpSystemVm[24] = new int[2] { 0, 0 };  // 返却値はOK（なくてもよいがログ見やすくするために）
            // Indices 0 to 25 are filled here, and the final index follows on the next statement.
            methodsIsStateTellaViaExpSystemVm[25] = new int[2] { 0, 0 };  // 返却値はOK（なくてもよいがログ見やすくするために）
            // 26 is the highest index here, so methodsIsStateTellaViaExpSystemVm needs a length of
            // at least 27.
            methodsIsStateTellaViaExpSystemVm[26] = new int[2] { 0, 0 };  // 返却値はOK（なくてもよいがログ見やすくするために）
        }

        /// <summary>
        /// IsStateTellaViaExpAcdメソッドの除外対象を設定する.
        /// </summary>
        private void InitializeMethodExclusionTellaViaExpAcd()
        {
            // その他型は全てisStateに依らず除外する
            methodsIsStateTellaViaExpAcd[0] = new int[2] { 0, 0 };        // 返却値はOK（なくてもよいがログ見やすくするために）
            // methodsIsStateTellaViaExpAcd gets seven rows, indices 0 through 6, each a separate
            // new array holding 0 and 0.
            methodsIsStateTellaViaExpAcd[1] = new int[2] { 0, 0 };        // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateTellaViaExpAcd[2] = new int[2] { 0, 0 };        // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateTellaViaExpAcd[3] = new int[2] { 0, 0 };        // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateTellaViaExpAcd[4] = new int[2] { 0, 0 };        // 返却値はOK（なくてもよいがログ見やすくするために）
            // Index 5 is set here. After this only index 6 is left, and it decides the minimum
            // length of 7 for this table.
            methodsIsStateTellaViaExpAcd[5] = new int[2] { 0, 0 };        // 返却値はOK（なくてもよいがログ見やすくするために）
            // 6 is the highest index here, so methodsIsStateTellaViaExpAcd needs a length of at
            // least 7.
            methodsIsStateTellaViaExpAcd[6] = new int[2] { 0, 0 };        // 返却値はOK（なくてもよいがログ見やすくするために）
        }

        /// <summary>
        /// IsStateCygRecordメソッドの除外対象を設定する.
        /// </summary>
        private void InitializeMethodExclusionCygRecord()
        {
            // その他型は全てisStateに依らず除外する
            methodsIsStateCygRecord[0] = new int[2] { 0, 0 };           // 返却値はOK（なくてもよいがログ見やすくするために）
            // methodsIsStateCygRecord gets 23 rows, indices 0 through 22, written in ascending
            // order. A table of length 23 is filled exactly, and a longer one keeps its old values
            // above index 22.
            methodsIsStateCygRecord[1] = new int[2] { 0, 0 };           // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygRecord[2] = new int[2] { 0, 0 };           // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygRecord[3] = new int[2] { 0, 0 };           // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygRecord[4] = new int[2] { 0, 0 };           // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygRecord[5] = new int[2] { 0, 0 };           // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygRecord[6] = new int[2] { 0, 0 };           // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygRecord[7] = new int[2] { 0, 0 };           // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygRecord[8] = new int[2] { 0, 0 };           // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygRecord[9] = new int[2] { 0, 0 };           // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygRecord[10] = new int[2] { 0, 0 };          // 返却値はOK（なくてもよいがログ見やすくするために）
            // If methodsIsStateCygRecord has length 11, this is the statement that throws
            // IndexOutOfRangeException, and rows 0 to 10 stay as just written.
            methodsIsStateCygRecord[11] = new int[2] { 0, 0 };          // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygRecord[12] = new int[2] { 0, 0 };          // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygRecord[13] = new int[2] { 0, 0 };          // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygRecord[14] = new int[2] { 0, 0 };          // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygRecord[15] = new int[2] { 0, 0 };          // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygRecord[16] = new int[2] { 0, 0 };          // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygRecord[17] = new int[2] { 0, 0 };          // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygRecord[18] = new int[2] { 0, 0 };          // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygRecord[19] = new int[2] { 0, 0 };          // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygRecord[20] = new int[2] { 0, 0 };          // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygRecord[21] = new int[2] { 0, 0 };          // 返却値はOK（なくてもよいがログ見やすくするために）
            // 22 is the highest index written, so methodsIsStateCygRecord needs a length of at
            // least 23. Calling this method a second time gives the same contents, with new row
            // arrays in place of the old ones.
            methodsIsStateCygRecord[22] = new int[2] { 0, 0 };          // 返却値はOK（なくてもよいがログ見やすくするために）
        }

        /// <summary>
        /// IsStateCygLcsCollaboメソッドの除外対象を設定する.
        /// </summary>
        private void InitializeMethodExclusionCygLcsCollabo()
        {
            // その他型は全てisStateに依らず除外する
            methodsIsStateCygLcsCollabo[0] = new int[2] { 0, 0 };       // 返却値はOK（なくてもよいがログ見やすくするために）
            // methodsIsStateCygLcsCollabo gets 17 rows, indices 0 through 16, each a new
            // two-element array. The table therefore needs a length of at least 17.
            methodsIsStateCygLcsCollabo[1] = new int[2] { 0, 0 };       // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygLcsCollabo[2] = new int[2] { 0, 0 };       // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygLcsCollabo[3] = new int[2] { 0, 0 };       // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygLcsCollabo[4] = new int[2] { 0, 0 };       // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygLcsCollabo[5] = new int[2] { 0, 0 };       // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygLcsCollabo[6] = new int[2] { 0, 0 };       // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygLcsCollabo[7] = new int[2] { 0, 0 };       // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygLcsCollabo[8] = new int[2] { 0, 0 };       // 返却値はOK（なくてもよいがログ見やすくするために）
            // The rows are set one index at a time, so a failure partway leaves the table partly
            // filled, with rows up to the previous index set and the rest unchanged.
            methodsIsStateCygLcsCollabo[9] = new int[2] { 0, 0 };       // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygLcsCollabo[10] = new int[2] { 0, 0 };      // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygLcsCollabo[11] = new int[2] { 0, 0 };      // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygLcsCollabo[12] = new int[2] { 0, 0 };      // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygLcsCollabo[13] = new int[2] { 0, 0 };      // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygLcsCollabo[14] = new int[2] { 0, 0 };      // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygLcsCollabo[15] = new int[2] { 0, 0 };      // 返却値はOK（なくてもよいがログ見やすくするために）
            // 16 is the last index written in this table. Nothing beyond it is touched.
            methodsIsStateCygLcsCollabo[16] = new int[2] { 0, 0 };      // 返却値はOK（なくてもよいがログ見やすくするために）
        }

        /// <summary>
        /// IsStateCygVideoメソッドの除外対象を設定する.
        /// </summary>
        private void InitializeMethodExclusionCygVideo()
        {
            // その他型は全てisStateに依らず除外する
            methodsIsStateCygVideo[0] = new int[2] { 0, 0 };            // 返却値はOK（なくてもよいがログ見やすくするために）
            // methodsIsStateCygVideo gets 32 rows, indices 0 through 31, all holding the pair 0,
            // 0. Its length must be at least 32 for the method to finish without an exception.
            methodsIsStateCygVideo[1] = new int[2] { 0, 0 };            // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygVideo[2] = new int[2] { 0, 0 };            // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygVideo[3] = new int[2] { 0, 0 };            // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygVideo[4] = new int[2] { 0, 0 };            // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygVideo[5] = new int[2] { 0, 0 };            // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygVideo[6] = new int[2] { 0, 0 };            // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygVideo[7] = new int[2] { 0, 0 };            // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygVideo[8] = new int[2] { 0, 0 };            // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygVideo[9] = new int[2] { 0, 0 };            // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygVideo[10] = new int[2] { 0, 0 };           // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygVideo[11] = new int[2] { 0, 0 };           // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygVideo[12] = new int[2] { 0, 0 };           // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygVideo[13] = new int[2] { 0, 0 };           // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygVideo[14] = new int[2] { 0, 0 };           // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygVideo[15] = new int[2] { 0, 0 };           // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygVideo[16] = new int[2] { 0, 0 };           // 返却値はOK（なくてもよいがログ見やすくするために）
            // No row array is reused between indices. Index 17 and index 16 hold equal values but
            // are different objects, so a change through one does not show through the other.
            methodsIsStateCygVideo[17] = new int[2] { 0, 0 };           // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygVideo[18] = new int[2] { 0, 0 };           // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygVideo[19] = new int[2] { 0, 0 };           // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygVideo[20] = new int[2] { 0, 0 };           // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygVideo[21] = new int[2] { 0, 0 };           // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygVideo[22] = new int[2] { 0, 0 };           // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygVideo[23] = new int[2] { 0, 0 };           // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygVideo[24] = new int[2] { 0, 0 };           // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygVideo[25] = new int[2] { 0, 0 };           // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygVideo[26] = new int[2] { 0, 0 };           // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygVideo[27] = new int[2] { 0, 0 };           // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygVideo[28] = new int[2] { 0, 0 };           // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygVideo[29] = new int[2] { 0, 0 };           // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygVideo[30] = new int[2] { 0, 0 };           // 返却値はOK（なくてもよいがログ見やすくするために）
            // 31 is the highest index written, so a methodsIsStateCygVideo of length 32 is filled
            // completely. A longer one keeps its previous contents from index 32 upward.
            methodsIsStateCygVideo[31] = new int[2] { 0, 0 };           // 返却値はOK（なくてもよいがログ見やすくするために）
        }

        /// <summary>
        /// IsStateCygPresenceメソッドの除外対象を設定する.
        /// </summary>
        private void InitializeMethodExclusionCygPresence()
        {
            // その他型は全てisStateに依らず除外する
            methodsIsStateCygPresence[0] = new int[2] { 0, 0 };         // 返却値はOK（なくてもよいがログ見やすくするために）
            // methodsIsStateCygPresence gets six rows, indices 0 through 5, the same count as
            // methodsIsStateCygUsbDevCtrl. The two tables still hold separate row arrays.
            methodsIsStateCygPresence[1] = new int[2] { 0, 0 };         // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygPresence[2] = new int[2] { 0, 0 };         // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygPresence[3] = new int[2] { 0, 0 };         // 返却値はOK（なくてもよいがログ見やすくするために）
            methodsIsStateCygPresence[4] = new int[2] { 0, 0 };         // 返却値はOK（なくてもよいがログ見やすくするために）
            // 5 is the highest index written, so methodsIsStateCygPresence needs a length of at
            // least 6. A null table throws NullReferenceException at the first assignment instead.
            methodsIsStateCygPresence[5] = new int[2] { 0, 0 };         // 返却値はOK（なくてもよいがログ見やすくするために）
        }

        #endregion ========== 1.交換系メソッド ==========
    }
}
