/*
 * Collects log messages in a shared static buffer and writes them to a text file under
 * persistentDataPath. Before the first message is added, an existing log file is read into the
 * buffer, so earlier lines come before new ones. Each message goes to the Unity console and onto
 * the buffer, and the buffer reaches disk only when WriteLogToFile is called.
 */
using UnityEngine;
using System.IO;
using System.Linq;
using System.Text;
using Debug = UnityEngine.Debug;

namespace belvolor.LogSystem
{
    public class LogManager
    {
        /// <summary>
        /// 开启日志log
        /// </summary>
        static bool m_IsLog = true;

        static bool isAndroid = false;
        public static string logFile = "log.txt";

        /// <summary>
        /// Built once at static initialization, so changing logFile later does not change path.
        /// </summary>
        public static string path = Application.persistentDataPath + "/" + logFile;
        public static StringBuilder sb = new StringBuilder();

        /// <summary>
        /// 初始化log
        /// </summary>
        public static void InitLog()
        {

            if (File.Exists(path))
            {
                // A non-empty buffer means the file was already read or messages already added, so
                // it is not read again.
                if (sb.Length > 0)
                {

                    return;
                }

                StreamReader sr = new StreamReader(path, Encoding.Default);
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    sb.Append(line + "\r\n");
                }
                sr.Close();
                sr.Dispose();
            }
        }

        /// <summary>
        /// 输出log信息
        /// </summary>
        public static void OnLog(string msg, bool savelog = true)
        {
            if (m_IsLog == false)
                return;

            InitLog();
            Debug.Log(msg);
            sb.Append(msg + "\r\n");            
                                        
        }

        /// <summary>
        /// 写入txt文件
        /// </summary>
        public static void WriteLogToFile()
        {
            // FileMode.Create replaces any existing file, so its earlier lines survive only if
            // InitLog loaded them into sb first.
            FileStream fs = new FileStream(path, FileMode.Create);
            StreamWriter UpdatelogWrite = new StreamWriter(fs, Encoding.Default);
            UpdatelogWrite.WriteLine(sb.ToString());
            UpdatelogWrite.Flush();
            UpdatelogWrite.Close();
            fs.Close();
        }

        /// <summary>
        /// 输出警告信息
        /// </summary>
        public static void OnLogWarning(string msg, bool savelog = true)
        {
            if (m_IsLog == false)
                return;

            InitLog();
            Debug.LogWarning(msg);
            sb.Append(msg + "\r\n");
        }

        /// <summary>
        /// 输出错误信息
        /// </summary>
        public static void OnLogError(string msg, bool savelog = true)
        {
            if (m_IsLog == false)
                return;

            InitLog();
            Debug.LogError(msg);
            sb.Append(msg + "\r\n");

        }
    }
}
