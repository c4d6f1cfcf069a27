/*
 * Holds one process-wide table of display strings, filled once from an embedded XML resource by
 * the private constructor while the type initializes. GetString looks keys up in that table and
 * never changes it.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace MultiLanguge
{
    /// <summary>
    /// 多语言字符串管理：按键取显示文本，文本表随程序集嵌入（Strings.xml）
    /// </summary>
    public class StringManager
    {
        private static readonly StringManager instance = new StringManager();
        private readonly Dictionary<string, string> strings = new Dictionary<string, string>();

        public static StringManager Instance { get { return instance; } }

        private StringManager()
        {
            // If the resource is missing, the stream is null and loading throws inside the static
            // initializer, so the first use of Instance fails with a TypeInitializationException.
            using (var stream = typeof(StringManager).Assembly.GetManifestResourceStream("MultiLanguge.Strings.xml"))
            {
                foreach (var item in XDocument.Load(stream).Root.Elements("string"))
                {
                    // The indexer assignment means a duplicate key keeps its last value instead of
                    // throwing; an element without a key attribute gives a null key, which throws.
                    strings[(string)item.Attribute("key")] = item.Value;
                }
            }
        }

        /// <summary>
        /// 获取键对应的显示文本；表中没有的键原样返回
        /// </summary>
        public string GetString(string key)
        {
            string text;
            // A null key is returned as null without touching the dictionary.
            if (key != null && strings.TryGetValue(key, out text))
            {
                return text;
            }
            return key;
        }
    }
}
