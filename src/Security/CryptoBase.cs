/*
 * Base for algorithms that encrypt and decrypt bytes with a password; subclasses share Encode,
 * UTF-8, to turn that password into bytes.
 */
using System.Text;

namespace Obnoza.FC.Security
{
    /// <summary>
    /// 以密码加解密字节数据的算法基类
    /// </summary>
    public abstract class CryptoBase
    {
        /// <summary>
        /// 密码转为字节时使用的编码
        /// </summary>
        protected static readonly Encoding Encode = Encoding.UTF8;

        public abstract byte[] Encrypt(byte[] data, string pass);

        public abstract byte[] Decrypt(byte[] data, string pass);
    }
}
