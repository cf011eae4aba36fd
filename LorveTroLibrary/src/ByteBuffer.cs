/*
 * Collects received bytes in a fixed 1 MB array, with Length counting how many bytes at the front
 * are valid. Put appends data at Length, RemoveLeft drops bytes from the front by shifting the
 * rest down, and Clear zeroes the whole array and sets Length to 0. Put uses a strict <, so it
 * refuses any append that would exactly fill the buffer: with Length 1048570 and length 6, the sum
 * is 1048576, which is not < 1048576, so Put returns false.
 */
using System;

namespace LorveTroLibrary
{
    /// <summary>
    /// 受信データ用バッファ
    /// </summary>
    internal class ByteBuffer
    {
        /// <summary>バッファサイズ</summary>
        public const int BUFFER_SIZE = 1048576; // 1MB

        /// <summary>バッファ</summary>
        public byte[] Buffer = new byte[BUFFER_SIZE];

        /// <summary>文字列長</summary>
        public int Length = 0;

        /// <summary>
        /// データの追加
        /// </summary>
        /// <param name="data">受信データ</param>
        /// <param name="length">受信データサイズ</param>
        public Boolean Put(byte[] data, int length)
        {
            //バッファオーバフローチェック
            if (length + this.Length < BUFFER_SIZE)
            {
                //正常時：受信データの追加
                Array.Copy(data, 0, this.Buffer, this.Length, length);
                this.Length += length;
                return true;
            }
            // On rejection neither Buffer nor Length changes.
            return false;
        }

        /// <summary>
        /// データの全削除
        /// </summary>
        public void Clear()
        {
            Array.Clear(this.Buffer, 0, BUFFER_SIZE);
            this.Length = 0;
        }

        /// <summary>
        /// 指定分のデータ削除
        /// </summary>
        /// <param name="length">削除するデータサイズ</param>
        public void RemoveLeft(int length)
        {
            if (this.Length == length)
            {
                Array.Copy(this.Buffer, length, this.Buffer, 0, this.Length - length);
            }
            else if (this.Length < length)
            {
                // Asking to remove more than is stored empties the buffer, so Length cannot go
                // negative.
                this.Clear();
                return;
            }
            else
            {
                Array.Copy(this.Buffer, length, this.Buffer, 0, this.Length - length);

            }

            // Example: with Length 10, RemoveLeft(4) copies bytes 4..9 to 0..5 and leaves Length
            // 6; the old bytes beyond Length are not zeroed.
            this.Length -= length;
        }
    }
}
