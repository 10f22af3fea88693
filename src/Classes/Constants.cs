namespace Obnoza.FC.Classes
{
    /// <summary>
    /// 常量
    /// </summary>
    public sealed class Constants
    {
        /// <summary>
        /// 1MB的字节数
        /// </summary>
        public const long SIZE_MB = 1024 * 1024;

        /// <summary>
        /// 正则表达式
        /// </summary>
        public sealed class RegExpression
        {
            /// <summary>
            /// windows目录路径，如 C:\dir\sub
            /// </summary>
            public const string WIN_PATH_NAME = @"^[a-zA-Z]:(\\[^\\/:*?""<>|\r\n]+)*\\?$";
        }
    }
}
