/*
 * Entity Framework ObjectContext over the Obnoza model: it is built from an EntityConnection
 * string with default container "ObnozaCenterEntities1", and each property gives a query set for
 * one entity type. Each get calls CreateObjectSet anew, so repeated reads give separate ObjectSet
 * objects over the same context and its tracked entities.
 */
using System.Data.Objects;
using System.Data.Objects.DataClasses;

[assembly: EdmSchemaAttribute()]

namespace Obnoza.FC.Entities.Obnoza
{
    /// <summary>
    /// Obnoza库的对象上下文，模型见同目录的ObnozaModel.csdl/.ssdl/.msl(嵌入资源)
    /// </summary>
    public class ObnozaCenterEntities1 : ObjectContext
    {
        /// <summary>
        /// 用EntityConnection连接串创建上下文
        /// </summary>
        public ObnozaCenterEntities1(string connectionString)
            : base(connectionString, "ObnozaCenterEntities1")
        {
        }

        public ObjectSet<COMM_RESOURCE_LOMSTANDARD> COMM_RESOURCE_LOMSTANDARD
        {
            // The string must match an entity set name in the container, otherwise reading the
            // property throws.
            get { return CreateObjectSet<COMM_RESOURCE_LOMSTANDARD>("COMM_RESOURCE_LOMSTANDARD"); }
        }

        public ObjectSet<COMM_SYS_USER> COMM_SYS_USER
        {
            get { return CreateObjectSet<COMM_SYS_USER>("COMM_SYS_USER"); }
        }

        public ObjectSet<COMM_RES_CLASS> COMM_RES_CLASS
        {
            get { return CreateObjectSet<COMM_RES_CLASS>("COMM_RES_CLASS"); }
        }

        public ObjectSet<COMM_CODING_SORT_DETAIL> COMM_CODING_SORT_DETAIL
        {
            get { return CreateObjectSet<COMM_CODING_SORT_DETAIL>("COMM_CODING_SORT_DETAIL"); }
        }

        public ObjectSet<COMM_ORG_NODE_INFO> COMM_ORG_NODE_INFO
        {
            get { return CreateObjectSet<COMM_ORG_NODE_INFO>("COMM_ORG_NODE_INFO"); }
        }
    }
}
