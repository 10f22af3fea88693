namespace Obnoza.FC.Pattern.Behavior
{
    /// <summary>
    /// Has no members or state, and the constructor does nothing.
    /// </summary>
    internal class Command
    {
        // // Summary:
        // // 初始化 Obnoza.FC.Pattern.Behavior.Command 类的新实例。
        public Command()
        { }
    }
}
