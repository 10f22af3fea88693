namespace Obnoza.FC.Net.Http
{
    /// <summary>
    /// 下载异常的处理方式
    /// </summary>
    public enum ExceptionActions
    {
    }
}
