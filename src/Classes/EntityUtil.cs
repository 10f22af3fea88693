/*
 * Reads reference data from the Obnoza database through Entity Framework and turns media type
 * names into fixed GUID strings. The constructor sets the provider and model metadata once on a
 * shared connection-string builder. Each reader then puts the caller's database string into that
 * builder, opens a fresh entity context and copies the query results into a list or dictionary.
 * SaveLomStdToXml reuses GetLomNodesFromLomStdTable and writes its rows out as an XML file.
 * WriteErr and ClearErrInfo work through the single errMsg field, so ErrMsg describes only the
 * most recent call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Data.EntityClient;
using System.Xml.Linq;

using Obnoza.FC.Entities.Obnoza;

namespace Obnoza.FC.Classes
{
    /// <summary>
    /// Reads the Obnoza tables through Entity Framework. Each reader clears ErrMsg first. On an
    /// empty connection string or any exception, it logs ErrMsg and returns null instead of
    /// throwing, so callers must check for null and then read ErrMsg.
    /// </summary>
    public class EntityUtil
    {
        /// <summary>
        /// Only WriteErr uses this logger, and it writes one entry for each recorded failure.
        /// </summary>
        private Logger log = new Logger();
        /// <summary>
        /// Stays empty after a successful read, so callers can tell a null failure apart from a
        /// null "not found".
        /// </summary>
        private string errMsg = string.Empty;
        public string ErrMsg
        {
            get
            {
                return errMsg;
            }
        }

        /// <summary>
        /// Provider and Metadata are set only in the constructor. Every reader overwrites
        /// ProviderConnectionString, so the builder always holds the string passed to the latest
        /// call.
        /// </summary>
        EntityConnectionStringBuilder esb = new EntityConnectionStringBuilder();


        public EntityUtil()
        {
            esb.Provider = "System.Data.SqlClient";
            esb.Metadata = @"res://*/Entities.Obnoza.ObnozaModel.csdl|res://*/Entities.Obnoza.ObnozaModel.ssdl|res://*/Entities.Obnoza.ObnozaModel.msl";
        }

        /// <summary>
        /// 根据媒资类型的中文名称查询其ID字段,方便插入此表时的外键ID处理。
        /// </summary>
        /// <param name="mediaTypeName">媒资类型的名称</param>
        /// <returns>返回相应的媒资类型ID，格式为标准的带-格式的GUID字符串</returns>
        public string GetMediaTypeIDByName(string mediaTypeName)
        {
            string id = "";
            // The match is exact and case-sensitive against 23 fixed names, and the database is
            // never touched. A name that is not listed, including null, falls through and returns
            // id unchanged from its initial value.
            switch (mediaTypeName)
            {
                case "音频": id = "a66ce0eb-5f07-4c57-b0d0-802a14554103";
                    break;
                case "动画": id = "305da2ac-fb74-418c-97a9-5337bbcc77d6";
                    break;
                case "图形图像": id = "6ec8f2cf-c2f3-46ce-8813-74ec95a3a5ba";
                    break;
                case "文本": id = "dde16ae3-52c2-43ca-88e8-afd758fac5ee";
                    break;
                case "视频": id = "8f4e22d2-2e5b-4437-98a6-d906326d65d2";
                    break;
                case "学术论文": id = "945ca6af-0ce9-4003-987f-14792e479f64";
                    break;
                case "学位论文": id = "5285b081-2849-48d0-8755-68dbe2fbdf5a";
                    break;
                case "期刊": id = "75078910-66aa-41e1-8a06-7240691194ac";
                    break;
                case "会议录": id = "d7d264fb-f447-40ea-b1a5-6fa5919ebd88";
                    break;
                case "报告": id = "c7f8c335-70bd-4c32-98ca-d0e6e5efb9fb";
                    break;
                case "标准": id = "d905f331-d5bf-4db5-a817-5b6803f86bec";
                    break;
                case "产品样本": id = "eea11151-b585-4385-b90c-115f7f45b159";
                    break;
                case "专利": id = "e223fd70-e589-4fc1-ad09-e0685862de64";
                    break;
                case "档案": id = "8a5793bb-c2f0-49ea-a596-124635aee801";
                    break;
                case "政府文件": id = "da8ef299-0c52-490d-86da-361ffbe09ebc";
                    break;
                case "图书": id = "10423923-507e-4eec-ad17-2cee8740a766";
                    break;
                case "案例": id = "febc4f3c-8771-4072-a07d-fe82c506da2d";
                    break;
                case "课件": id = "f77731ea-465d-4bf4-9193-bc60efe25780";
                    break;
                case "常见问题解答集": id = "5c15e0a5-e78e-4446-a660-7afbe82be7f4";
                    break;
                case "资源目录索引": id = "c960bfd1-d13c-4c55-9cbe-d0e8197a6850";
                    break;
                case "试卷": id = "544fa878-4545-40e9-a874-c9eeb4532f93";
                    break;
                case "试题": id = "f9ddf93d-2eed-4abf-862e-2b338bbaf985";
                    break;
                case "网络课程": id = "98803bb7-4e20-43ed-af33-b9de5c5bde44";
                    break;
            }
            return id;

        }

        /// <summary>
        /// 将错误信息输出到LOG日志文件中。
        /// </summary>
        private void WriteErr()
        {
            // Each entry is prefixed with the runtime class name and the local time, as in
            // "Obnoza.FC.Classes.EntityUtil:<time>:<message>".
            log.WriteLog(GetType().ToString() + ":" + DateTime.Now.ToString() + ":" + errMsg);
        }

        /// <summary>
        /// 清空记录错误信息的errMsg变量。
        /// </summary>
        private void ClearErrInfo()
        {
            errMsg = string.Empty;
        }

        /// <summary>
        /// 从LOM标准表中读取其中的信息
        /// </summary>
        /// <param name="dbConnString">目标数据库的连接字符串</param>
        /// <returns>返回LOM标准表中的所有记录</returns>
        public List<COMM_RESOURCE_LOMSTANDARD> GetLomNodesFromLomStdTable(string dbConnString)
        {
            ClearErrInfo();
            // The check runs before any Entity Framework object is built, so a missing string
            // never reaches the context constructor.
            if (string.IsNullOrEmpty(dbConnString))
            {
                errMsg = "目标数据库连接字符串为空，无法连接目标库获取LOM标准信息。";
                WriteErr();
                return null;
            }

            List<COMM_RESOURCE_LOMSTANDARD> lomList = new List<COMM_RESOURCE_LOMSTANDARD>();

            try
            {
                // esb.ConnectionString then joins the provider, the metadata and this string into
                // the entity connection string the context needs.
                esb.ProviderConnectionString = dbConnString;
                ObnozaCenterEntities1 obnoza = new ObnozaCenterEntities1(esb.ConnectionString);
                // The query is deferred and only runs when the foreach enumerates it, so
                // connection and SQL errors are raised inside this try.
                var query = from tb in obnoza.COMM_RESOURCE_LOMSTANDARD
                            select tb;

                // Copies the whole table into memory. An empty table yields an empty list, not
                // null, so null always means failure here.
                foreach (COMM_RESOURCE_LOMSTANDARD item in query)
                {
                    lomList.Add(item);
                }
            }
            catch (Exception ex)
            {
                // Adds the inner exception's message when there is one, otherwise nothing, because
                // the outer message alone may not show the underlying cause.
                errMsg = "从LOM标准表读取数据失败，" + ex.Message + ";内部异常信息：" + (ex.InnerException != null ? ex.InnerException.Message : string.Empty);
                WriteErr();
                return null;
            }

            return lomList;
        }

        /// <summary>
        /// Returns the first user whose USER_NAME equals userName. It also returns null when no row
        /// matches, and in that case ErrMsg stays empty.
        /// </summary>
        public COMM_SYS_USER GetUserByName(string dbConnString, string userName)
        {
            ClearErrInfo();
            if (string.IsNullOrEmpty(dbConnString))
            {
                errMsg = "目标数据库连接字符串为空，无法连接目标库获取LOM标准信息。";
                WriteErr();
                return null;
            }

            try
            {
                esb.ProviderConnectionString = dbConnString;
                ObnozaCenterEntities1 obnoza = new ObnozaCenterEntities1(esb.ConnectionString);
                // Take(1) limits the result to one row. Count() and the foreach below each send
                // their own query to the database.
                var query = (from tb in obnoza.COMM_SYS_USER
                            where tb.USER_NAME == userName
                            select tb).Take(1);
                if (query.Count() > 0)
                {
                    foreach (COMM_SYS_USER item in query)
                    {
                        return item;
                    }
                }

            }
            catch (Exception ex)
            {
                errMsg = "从COMM_SYS_USER表读取数据失败，" + ex.Message + ";内部异常信息：" + ex.StackTrace;
                WriteErr();
                return null;
            }
            // Reached when Count() found no matching user.
            return null;
        }

        /// <summary>
        /// 从数据库中获取LOM标准的所有信息，并将这些信息生成LOM标准文件保存
        /// </summary>
        /// <param name="dbConnString">要访问的数据库连接字符串</param>
        /// <param name="xmlFilePath">生成的LOM标准保存的文件路径</param>
        public int SaveLomStdToXml(string dbConnString, string xmlFilePath)
        {
            // Returns -1 when the read failed, with ErrMsg giving the reason, and 1 after the file
            // is written. Exceptions thrown while building or saving the XML are not caught here.
            XElement lomStd = null;
            List<COMM_RESOURCE_LOMSTANDARD> lomList = GetLomNodesFromLomStdTable(dbConnString);
            if (lomList == null)
                return -1;

            // The root LomStandard gets one item child per row, with one sub-element per column in
            // the fixed order below.
            lomStd = new XElement("LomStandard");
            XElement item;
            foreach (var lomNode in lomList)
            {
                item = new XElement("item");
                // Non-string columns are converted with ToString. Null string columns become empty
                // elements because XElement ignores null content.
                item.Add(new XElement("LOMID", lomNode.LOMID.ToString()));
                item.Add(new XElement("NODEENNAME", lomNode.NODEENNAME));
                item.Add(new XElement("NODEZHNAME", lomNode.NODEZHNAME));
                item.Add(new XElement("XMLTAG", lomNode.XMLTAG));
                item.Add(new XElement("RESTRICTION", lomNode.RESTRICTION));
                item.Add(new XElement("SIZE", lomNode.SIZE.ToString()));
                item.Add(new XElement("DATATYPE", lomNode.DATATYPE));
                item.Add(new XElement("PLOMID", lomNode.PLOMID));
                item.Add(new XElement("ISDEFAULT", lomNode.ISDEFAULT.ToString()));
                item.Add(new XElement("DESCRIPTION", lomNode.DESCRIPTION));
                item.Add(new XElement("XMLTYPE", lomNode.XMLTYPE));
                lomStd.Add(item);
            }
            // XElement.Save creates the file or overwrites an existing one at this path.
            lomStd.Save(xmlFilePath);
            return 1;
        }

        /// <summary>
        /// Returns every COMM_RES_CLASS row without filtering.
        /// </summary>
        public List<COMM_RES_CLASS> GetCommResClass(string dbConnString)
        {
            ClearErrInfo();
            if (string.IsNullOrEmpty(dbConnString))
            {
                errMsg = "目标数据库连接字符串为空，无法连接目标库获取COMM_RES_CLASS表中的信息。";
                WriteErr();
                return null;
            }

            List<COMM_RES_CLASS> classList = new List<COMM_RES_CLASS>();

            try
            {
                esb.ProviderConnectionString = dbConnString;
                ObnozaCenterEntities1 obnoza = new ObnozaCenterEntities1(esb.ConnectionString);
                var query = from tb in obnoza.COMM_RES_CLASS
                            select tb;

                foreach (COMM_RES_CLASS item in query)
                {
                    classList.Add(item);
                }
            }
            catch (Exception ex)
            {
                errMsg = "从COMM_RES_CLASS表读取数据失败，" + ex.Message + System.Environment.NewLine + ex.StackTrace;
                WriteErr();
                return null;
            }

            return classList;

        }

        /// <summary>
        /// Returns only the classes whose CLASS_PID equals parentID, that is, the direct children
        /// of one parent class.
        /// </summary>
        public List<COMM_RES_CLASS> GetCommResClass(string dbConnString, string parentID)
        {
            ClearErrInfo();
            if (string.IsNullOrEmpty(dbConnString))
            {
                errMsg = "目标数据库连接字符串为空，无法连接目标库获取COMM_RES_CLASS表中的信息。";
                WriteErr();
                return null;
            }

            List<COMM_RES_CLASS> classList = new List<COMM_RES_CLASS>();

            try
            {
                esb.ProviderConnectionString = dbConnString;
                ObnozaCenterEntities1 obnoza = new ObnozaCenterEntities1(esb.ConnectionString);
                var query = from tb in obnoza.COMM_RES_CLASS
                            where tb.CLASS_PID == parentID
                            select tb;

                foreach (COMM_RES_CLASS item in query)
                {
                    classList.Add(item);
                }
            }
            catch (Exception ex)
            {
                errMsg = "从COMM_RES_CLASS表读取数据失败，" + ex.Message + System.Environment.NewLine + ex.StackTrace;
                WriteErr();
                return null;
            }

            return classList;

        }

        /// <summary>
        /// Returns the detail rows belonging to one coding sort, matched by CODING_SORT_ID.
        /// </summary>
        public List<COMM_CODING_SORT_DETAIL> GetCodingSortList(string dbConnString, string codingSortID)
        {
            ClearErrInfo();
            if (string.IsNullOrEmpty(dbConnString))
            {
                errMsg = "目标数据库连接字符串为空，无法连接目标库获取COMM_CODING_SORT_DETAIL表中的信息。";
                WriteErr();
                return null;
            }

            List<COMM_CODING_SORT_DETAIL> classList = new List<COMM_CODING_SORT_DETAIL>();

            try
            {
                esb.ProviderConnectionString = dbConnString;
                ObnozaCenterEntities1 obnoza = new ObnozaCenterEntities1(esb.ConnectionString);
                var query = from tb in obnoza.COMM_CODING_SORT_DETAIL
                            where tb.CODING_SORT_ID == codingSortID
                            select tb;

                foreach (COMM_CODING_SORT_DETAIL item in query)
                {
                    classList.Add(item);
                }
            }
            catch (Exception ex)
            {
                errMsg = "从COMM_RES_CLASS表读取数据失败，" + ex.Message + System.Environment.NewLine + ex.StackTrace;
                WriteErr();
                return null;
            }

            return classList;

        }

        /// <summary>
        /// Maps CLASS_NAME to CLASS_ID for the direct children of parentClassID, so a caller can
        /// look up an ID by its display name.
        /// </summary>
        public Dictionary<string, string> GetDicCourseClass(string dbConnString, string parentClassID)
        {
            ClearErrInfo();
            if (string.IsNullOrEmpty(dbConnString))
            {
                errMsg = "目标数据库连接字符串为空，无法连接目标库获取COMM_CODING_SORT_DETAIL表中的信息。";
                WriteErr();
                return null;
            }

            Dictionary<string, string> dic = new Dictionary<string, string>();

            try
            {
                esb.ProviderConnectionString = dbConnString;
                ObnozaCenterEntities1 obnoza = new ObnozaCenterEntities1(esb.ConnectionString);
                var query = from tb in obnoza.COMM_RES_CLASS
                            where tb.CLASS_PID == parentClassID
                            select tb;
                foreach (COMM_RES_CLASS item in query)
                {
                    // A duplicate or null CLASS_NAME makes Add throw. The catch then discards the
                    // whole dictionary and returns null.
                    dic.Add(item.CLASS_NAME, item.CLASS_ID);
                }
            }
            catch (Exception ex)
            {
                errMsg = "从COMM_RES_CLASS表读取数据失败，" + ex.Message + System.Environment.NewLine + ex.StackTrace;
                WriteErr();
                return null;
            }

            return dic;

        }

        /// <summary>
        /// Returns every COMM_ORG_NODE_INFO row without filtering.
        /// </summary>
        public List<COMM_ORG_NODE_INFO> QueryOrgNodeInfo(string dbConnString)
        {
            ClearErrInfo();
            if (string.IsNullOrEmpty(dbConnString))
            {
                errMsg = "目标数据库连接字符串为空，无法连接目标库获取COMM_RES_CLASS表中的信息。";
                WriteErr();
                return null;
            }

            List<COMM_ORG_NODE_INFO> nodeList = new List<COMM_ORG_NODE_INFO>();

            try
            {
                esb.ProviderConnectionString = dbConnString;
                ObnozaCenterEntities1 obnoza = new ObnozaCenterEntities1(esb.ConnectionString);
                var query = from tb in obnoza.COMM_ORG_NODE_INFO
                            select tb;

                foreach (COMM_ORG_NODE_INFO item in query)
                {
                    nodeList.Add(item);
                }
            }
            catch (Exception ex)
            {
                errMsg = "从COMM_RES_CLASS表读取数据失败，" + ex.Message + System.Environment.NewLine + ex.StackTrace;
                WriteErr();
                return null;
            }

            return nodeList;
        }
    }
}
