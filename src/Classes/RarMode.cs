namespace Obnoza.FC.Classes
{
    /// <summary>
    /// Rar压缩方式，数值即rar.exe的-m参数(0存储 至 5最好)
    /// </summary>
    public enum RarMode
    {
        Store = 0,
        Fastest = 1,
        Fast = 2,
        Normal = 3,
        Good = 4,
        Best = 5
    }
}
