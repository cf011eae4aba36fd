/*
 * Saves an object of type T to one file path and loads it back as XML, and keeps the last object
 * written or read in Instance. Write puts obj into Instance before it serializes, so Instance is
 * replaced even if writing then fails. Read needs the file to exist and replaces Instance with the
 * deserialized object. Both methods log Begin and End through a static log operator, print
 * failures to the console and rethrow them.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

using LogLibrary;

namespace LorveTroLibrary.Common
{
    /// <summary>
    /// ファイルオペレータクラス（ファイルの読み・書き）
    /// <typeparam name="[T]">ファイルに対して読み書きする情報型</typeparam>
    /// </summary>
    public class FileOperator<T>
    {
        #region フィールド
        /// <summary>
        /// Each closed type FileOperator&lt;T&gt; has one instance of this static field, shared by
        /// all of its objects.
        /// </summary>
        public static readonly LogOperator Uc600Log = new LogOperator(Caller.Uc600PersnalDataBase);

        /// <summary>
        /// ファイル名（フルパス）
        /// </summary>
        private string fileName;

        /// <summary>
        /// ファイルに対して読み書きする情報型オブジェクト
        /// </summary>
        public T Instance;
        #endregion

        #region public メソッド
        /// <summary>
        /// 指定のファイル名でファイルオペレータを初期化します
        /// </summary>
        /// <param name="filename"></param>
        public FileOperator(string filename)
        {
            this.fileName = filename;
        }
        #endregion

        #region public メソッド
        /// <summary>
        /// 指定のオブジェクトをファイルに書き込みます
        /// </summary>
        /// <param name="obj">ファイルへ書き込む情報型オブジェクト</param>
        /// <exception cref="System.NullReferenceException">
        /// obj が NULL の場合
        /// </exception>
        public void Write(T obj)
        {
            Uc600Log.Info("FileOperator-Write Begin");

            //NULLの場合は例外
            if (obj == null)
            {
                System.Console.WriteLine("File cannot be writed, because of object is null.{0}", this.fileName);
                // Thrown before Instance is assigned, so a null obj leaves the previous Instance
                // in place.
                throw new NullReferenceException();
            }

            try
            {
                //ファイルに書き込むオブジェクトを保持
                this.Instance = obj;

                //指定のファイルに書き込み
                System.Xml.Serialization.XmlSerializer xsl =
                    new System.Xml.Serialization.XmlSerializer(typeof(T));
                System.Xml.Serialization.XmlSerializerNamespaces xsn =
                    new System.Xml.Serialization.XmlSerializerNamespaces();
                // Mapping the empty prefix to the empty namespace stops XmlSerializer from adding
                // its default xsi and xsd declarations to the root element.
                xsn.Add("", "");
                // FileMode.Create truncates an existing file, so a failing Serialize can leave a
                // short or empty file. FileShare.Read still lets other readers open it.
                using (System.IO.Stream streamm = new FileStream(this.fileName, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.Read))
                {
                    xsl.Serialize(streamm, obj, xsn);
                    streamm.Close();
                    streamm.Dispose();
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("File cannot be writed, because of Exception.{0}", ex.Message);
                throw ex;
            }
            // Reached only on success, so a failing call logs Begin without End.
            Uc600Log.Info("FileOperator-Write End");
        }

        /// <summary>
        /// 指定のファイルを読み込んで
        /// プロパティ <see cref="FileOperator<T>.Instance"/> にデシリアライズして情報を保持します
        /// </summary>
        /// <exception cref="System.IO.FileNotFoundException">
        /// 指定のファイルがない場合
        /// </exception>
        public void Read()
        {
            Uc600Log.Info("FileOperator-Read Begin");
            if (File.Exists(this.fileName) == false)
            {
                System.Console.WriteLine("File is not exists.{0}", this.fileName);
                // Thrown outside the try, so the catch's console message is not printed for a
                // missing file.
                throw new FileNotFoundException();
            }

            try
            {
                //指定のファイルからのデシリアライズを実行し情報取得
                System.Xml.Serialization.XmlSerializer xsl =
                    new System.Xml.Serialization.XmlSerializer(typeof(T));
                using (System.IO.Stream streamm = new FileStream(this.fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
                {
                    // Instance is assigned only after Deserialize returns, so malformed XML throws
                    // first and the earlier Instance is kept.
                    this.Instance = (T)xsl.Deserialize(streamm);
                    streamm.Close();
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("File cannot be read, because of Exception.{0}", ex.Message);
                throw ex;
            }
            Uc600Log.Info("FileOperator-Read End");
        }
        #endregion
    }
}
