/*
 * Turns objects into UTF-8 XML strings and back with XmlSerializer, and reads and writes those
 * strings as files. The instance holds no state, and callers must pass the same Type to serialize
 * and to deserialize.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace LFramework
{
    /// <summary>
    /// 用XML保存和读取对象
    /// </summary>
    public class XmlSaver
    {
        /// <summary> 对象序列化为XML字符串（UTF-8） </summary>
        public string SerializeObject(object pObject, Type ty)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                XmlSerializer xs = new XmlSerializer(ty);
                // UTF8Encoding(false) writes no byte-order mark, so the returned string does not
                // start with one. Disposing the writer flushes its buffer into the stream, and
                // ToArray still works after the stream is closed.
                using (StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false)))
                {
                    xs.Serialize(writer, pObject);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        /// <summary> XML字符串反序列化为对象 </summary>
        public object DeserializeObject(string pXmlizedString, Type ty)
        {
            XmlSerializer xs = new XmlSerializer(ty);
            using (StringReader reader = new StringReader(pXmlizedString))
            {
                return xs.Deserialize(reader);
            }
        }

        /// <summary> 写入XML文件（没有文件夹就创建） </summary>
        public void CreateXML(string fileName, string thisData)
        {
            string dir = Path.GetDirectoryName(fileName);
            // A bare file name has an empty directory part, and CreateDirectory throws on an empty
            // path, so that case is skipped.
            if (!string.IsNullOrEmpty(dir))
            {
                Directory.CreateDirectory(dir);
            }
            File.WriteAllText(fileName, thisData, new UTF8Encoding(false));
        }

        /// <summary> 读取XML文件 </summary>
        public string LoadXML(string fileName)
        {
            return File.ReadAllText(fileName, Encoding.UTF8);
        }

        /// <summary> 文件是否存在 </summary>
        public bool hasFile(string fileName)
        {
            return File.Exists(fileName);
        }
    }
}
