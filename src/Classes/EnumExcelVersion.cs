/*
 * Two Excel file versions: Excel97_2003 is 0 and Excel2007 is 1.
 */
namespace Obnoza.FC.Classes
{
    /// <summary>
    /// Excel文件版本
    /// </summary>
    public enum EnumExcelVersion
    {
        Excel97_2003,
        Excel2007
    }
}
