/*
 * Plain holder for one disk's host address, name and four int space figures; it computes and
 * checks nothing, so callers keep them consistent.
 */
namespace Obnoza.FC.Classes
{
    /// <summary>
    /// 磁盘信息，空间单位为MB
    /// </summary>
    public class DiskInfo
    {
        public string IP { get; set; }
        public string DiskName { get; set; }
        public int ActualSpace { get; set; }
        public int RemainSpace { get; set; }
        public int UsedSpace { get; set; }
        public int AllowSpace { get; set; }
    }
}
