/*
 * Saves and loads one object of type T as XML in a file whose path is resolved once at
 * construction; relative names are placed under the executable's folder, found in the static
 * constructor. Serialize and Deserialize use the path as given, while ExportXML and ImportXML
 * append ".xml". All four return 0 on success and -1 on failure, and the saved or loaded object is
 * kept in Instance. Reads go through an XmlReader that refuses DTDs and external resolution.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;
using LogLibrary;
namespace LorveTroLibrary.Common
{
    /// <summary>
    /// 配置文件管理
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class SerializeFileOperator<T>
    {
        public static readonly LogOperator Uc600Log = new LogOperator(Caller.UC600);

        /// <summary>
        /// 记录配置文件路径
        /// </summary>
        private string fileName;

        /// <summary>
        /// 配置文件主文件夹路径
        /// </summary>
        private static readonly string MainPath;

        static SerializeFileOperator()
        {
            // Application.ExecutablePath comes from Windows Forms, so the folder is that of the
            // running program.
            string filePath = Application.ExecutablePath;
            FileInfo fileInfo = new FileInfo(filePath);
            MainPath = fileInfo.DirectoryName;
        }

        public static string GetMainPath()
        {
            return MainPath;
        }

        /// <summary>
        /// Set before writing by ExportXML and Serialize, and after a successful read by ImportXML
        /// and Deserialize; a failed read leaves its previous value in place.
        /// </summary>
        public T Instance;

        /// <summary>
        /// Writes are serialized against each other and reads against each other, but the two locks
        /// are independent of one another.
        /// </summary>
        private object lockWrite = new object();

        private object lockRead = new object();

        public SerializeFileOperator(string filename)
        {
            Uc600Log.Info("SerializeFileOperator Begin");
            //绝对路径
            if (filename.Contains(@":\"))
            {
                this.fileName = filename;
            }
            else
            {
                this.fileName = string.Format(@"{0}\{1}", GetMainPath(), filename);
            }
            Uc600Log.Info("SerializeFileOperator End");
        }

        private static XmlReader CreateSafeReader(Stream stream)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            // Prohibit makes the reader throw on any DOCTYPE, and the null resolver keeps it from
            // loading external resources.
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;
            return XmlReader.Create(stream, settings);
        }

        public int ExportXML(T obj)
        {
            Uc600Log.Info("SerializeFileOperator-ExportXML Begin");
            int result = 0;
            try
            {
                Instance = obj;
                XmlSerializer SerializeFormatter = new XmlSerializer(typeof(T));
                lock (lockWrite)
                {
                    // FileMode.Create truncates an existing file before serialization begins.
                    using (Stream fstream = new FileStream(fileName + ".xml", FileMode.Create, FileAccess.Write, FileShare.Read))
                    {
                        SerializeFormatter.Serialize(fstream, obj);
                    }
                }
            }
            catch
            {
                result = -1;
            }
            Uc600Log.Info("SerializeFileOperator-ExportXML End");
            return result;
        }

        public int ImportXML()
        {
            Uc600Log.Info("SerializeFileOperator-ImportXML Begin");
            int result = 0;
            try
            {
                XmlSerializer SerializeFormatter = new XmlSerializer(typeof(T));
                lock (lockRead)
                {
                    using (Stream fstream = new FileStream(fileName + ".xml", FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        Instance = (T)SerializeFormatter.Deserialize(CreateSafeReader(fstream));
                    }
                }
            }
            catch
            {
                result = -1;
            }
            Uc600Log.Info("SerializeFileOperator-ImportXML End");
            return result;
        }

        public int Serialize(T obj)
        {
            Uc600Log.Info("SerializeFileOperator-Serialize Begin");
            int result = 0;
            try
            {
                Instance = obj;
                XmlSerializer SerializeFormatter = new XmlSerializer(typeof(T));
                lock (lockWrite)
                {
                    using (Stream fstream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.Read))
                    {
                        SerializeFormatter.Serialize(fstream, obj);
                    }
                }
            }
            catch
            {
                result = -1;
            }
            Uc600Log.Info("SerializeFileOperator-Serialize End");
            return result;
        }

        public int Deserialize()
        {
            Uc600Log.Info("SerializeFileOperator-Deserialize Begin");
            int result = 0;
            try
            {
                XmlSerializer SerializeFormatter = new XmlSerializer(typeof(T));
                lock (lockRead)
                {
                    using (Stream fstream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        Instance = (T)SerializeFormatter.Deserialize(CreateSafeReader(fstream));
                    }
                }
            }
            catch (FileNotFoundException)
            {
                // A missing file counts as success with Instance unchanged, whereas ImportXML
                // returns -1 for the same case.
                result = 0;
            }
            catch (Exception)
            {
                result = -1;
            }
            Uc600Log.Info("SerializeFileOperator-Deserialize End");
            return result;
        }
    }
}
