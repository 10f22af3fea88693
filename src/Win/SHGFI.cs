namespace Obnoza.FC.Win
{
    /// <summary>
    /// SHGetFileInfo的uFlags标志
    /// </summary>
    [System.Flags]
    public enum SHGFI : uint
    {
    }
}
