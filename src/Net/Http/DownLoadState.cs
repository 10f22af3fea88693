namespace Obnoza.FC.Net.Http
{
    /// <summary>
    /// 下载状态
    /// </summary>
    public enum DownLoadState
    {
    }
}
