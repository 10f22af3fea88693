/*
 * Loads statements from an XML file once, keyed by each child element's index attribute, and hands
 * them out by key; the text is returned as stored, so {0} placeholders are filled later by the
 * caller. Child nodes without attributes, such as comments or text, are skipped.
 */
using System.Collections.Generic;
using System.Xml;

namespace Obnoza.FC.DB
{
    /// <summary>
    /// 按索引保存的SQL语句，从XML文件载入，每个元素一条语句，索引在index属性中：
    /// &lt;SQL&gt;&lt;Sql index="user.get"&gt;select * from users where id={0}&lt;/Sql&gt;&lt;/SQL&gt;
    /// </summary>
    public class SQL
    {
        private Dictionary<string, string> sqls = new Dictionary<string, string>();

        /// <summary>
        /// 错误描述
        /// </summary>
        public string Err { get; set; }

        /// <summary>
        /// 从XML文件载入SQL语句
        /// </summary>
        /// <param name="fileName">SQL文件名</param>
        public SQL(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, Load does not fetch external DTDs or entities the file refers to.
            doc.XmlResolver = null;
            doc.Load(fileName);
            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                XmlAttribute index = node.Attributes == null ? null : node.Attributes["index"];
                if (index != null)
                {
                    // A repeated index keeps the last element's text instead of throwing.
                    sqls[index.Value] = node.InnerText;
                }
            }
        }

        /// <summary>
        /// 取得索引对应的SQL语句
        /// </summary>
        /// <param name="index">Sql索引</param>
        /// <param name="sql">找到的语句</param>
        /// <returns>找到：0 没有找到：-1</returns>
        public int GetSql(string index, ref string sql)
        {
            string found;
            // A null or unknown index sets Err and leaves sql unchanged.
            if (index == null || !sqls.TryGetValue(index, out found))
            {
                Err = "没有找到索引为" + index + "的SQL语句！";
                return -1;
            }
            sql = found;
            return 0;
        }
    }
}
