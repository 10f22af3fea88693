/*
 * Stores a string as a private char array and returns every edited result (substring,
 * concatenation, insertion, deletion) as a new StringDS, leaving both the receiver and the
 * argument unchanged. Each editing method first sizes its result with the length constructor and
 * then fills it through the indexer. Compare and IndexOf only read through the indexer and
 * GetLength. The indexer setter is the only way an existing instance changes.
 */
using System;

namespace Obnoza.FC.DS
{
    public sealed class StringDS
    {
        /// <summary>
        /// Reads and writes data directly, so an index outside 0..GetLength()-1 throws the array's
        /// IndexOutOfRangeException.
        /// </summary>
        public char this[int idx]
        {
            get
            {
                return this.data[idx];
            }
            set
            {
                this.data[idx] = value;
            }
        }

        private char[] data = null;

        public StringDS(char[] arr)
        {
            // Copies element by element, so later changes to arr do not reach this instance.
            this.data = new char[arr.Length];
            for (int i = 0; i < arr.Length; i++)
            {
                this.data[i] = arr[i];
            }
        }

        public StringDS(StringDS s)
        {
            // A null s, or one whose data is null, leaves data as null rather than as an empty
            // array.
            if (s != null && s.data != null)
            {
                this.data = new char[s.data.Length];
                for (int i = 0; i < s.data.Length; i++)
                {
                    this.data[i] = s.data[i];
                }
            }
        }

        public StringDS(int len)
        {
            // Every slot starts as '\0' until the indexer fills it. A negative len throws
            // OverflowException when the array is created.
            this.data = new char[len];
        }

        /// <summary>
        /// 获取串的长度
        /// </summary>
        /// <returns></returns>
        public int GetLength()
        {
            return this.data.Length;
        }

        /// <summary>
        /// 串的比较,以编码的ASCII值的大小进行的，如果this>s返回正数，等于返回0，小于返回负数
        /// </summary>
        /// <param name="s"></param>
        public int Compare(StringDS s)
        {
            // Example, "abc" against "abd": min is 3, the loop stops at i = 2, and 'c' < 'd' gives
            // -1. Characters are compared by char code, and the results are only -1, 0 or 1.
            int min = (this.GetLength() <= s.GetLength()) ? this.GetLength() : s.GetLength();
            int i;
            for (i = 0; i < min; i++)
            {
                if (this[i] != s[i])
                {
                    break;
                }
            }
            if (i < min)
            {
                if (this[i] < s[i])
                    return -1;
                else if (this[i] > s[i])
                    return 1;
            }
            else
            {
                // All of the shorter string matched. Equal lengths give 0, a shorter this gives
                // -1, and a longer this falls through to the final return 1, so "abc" against "ab"
                // gives 1.
                if (this.GetLength() == s.GetLength())
                    return 0;
                else if (this.GetLength() < s.GetLength())
                    return -1;
            }
            return 1;
        }

        /// <summary>
        /// 获取长度为 len 的子串，其在原串中的位置为 idx 
        /// </summary>
        /// <param name="idx"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public StringDS SubString(int idx, int len)
        {
            // An empty string has no valid idx, so every call on an empty string throws, even with
            // len 0.
            if (idx < 0 || idx > this.GetLength() - 1)
            {
                throw new System.IndexOutOfRangeException("索引超出范围。");
            }

            // len may be 0, which gives an empty result, and idx + len may reach the end. For
            // example, "hello".SubString(1, 3) copies indices 1..3 and gives "ell".
            if (len < 0 || len > this.GetLength() - idx)
            {
                throw new System.IndexOutOfRangeException("字串长度超出范围。");
            }


            StringDS newString = new StringDS(len);

            for (int i = 0; i < len; i++)
            {
                newString[i] = this[idx + i];
            }

            return newString;
        }

        /// <summary>
        /// 将 s 连接到 this 的结尾，返回新串。
        /// </summary>
        /// <param name="s"></param>
        public StringDS Concat(StringDS s)
        {
            StringDS returns = new StringDS(this.GetLength() + s.GetLength());
            for (int i = 0; i < this.GetLength(); i++)
            {
                returns[i] = this[i];
            }

            for (int i = 0; i < s.GetLength(); i++)
            {
                returns[this.GetLength() + i] = s[i];
            }

            return returns;
        }

        /// <summary>
        /// 在原串 this 中的 idx 位置之后插入字串 s 
        /// </summary>
        /// <param name="idx"></param>
        /// <param name="s"></param>
        public StringDS Insert(int idx, StringDS s)
        {
            // s goes after this[idx], so idx = 0 inserts after the first char. No idx places s
            // before this[0].
            if (idx < 0 || idx > this.GetLength() - 1)
            {
                throw new System.IndexOutOfRangeException("索引超出范围。");
            }

            int constStrLen = s.GetLength();
            int tarLen = this.GetLength() + constStrLen;

            StringDS returns = new StringDS(tarLen);

            // Example, "abc".Insert(0, "XY"): tarLen is 5. This loop copies 'a', the next loop
            // fills slots 1..2 with X and Y, and the last loop copies this[1..2] into slots 3..4,
            // giving "aXYbc".
            for (int i = 0; i <= idx; i++)
            {
                returns[i] = this[i];
            }

            for (int i = idx + 1; i <= idx + constStrLen; i++)
            {
                returns[i] = s[i - idx - 1];
            }


            for (int i = idx + constStrLen + 1; i < tarLen; i++)
            {
                returns[i] = this[i - constStrLen];
            }

            return returns;
        }

        /// <summary>
        /// 删除从 idx 位置开始、长度为 len 的字串，返回新串。
        /// </summary>
        /// <param name="idx"></param>
        /// <param name="len"></param>
        public StringDS Delete(int idx, int len)
        {
            if (idx < 0 || idx > this.GetLength() - 1)
            {
                throw new System.IndexOutOfRangeException("索引超出范围。");
            }

            if (len < 0 || len > this.GetLength() - idx)
            {
                throw new System.IndexOutOfRangeException("字串长度超出范围。");
            }

            StringDS returns = new StringDS(this.GetLength() - len);

            // Example, "hello".Delete(1, 2): the result has length 3. This loop copies 'h', and
            // the next loop moves this[3..4] down by 2, giving "hlo".
            for (int i = 0; i < idx; i++)
            {
                returns[i] = this[i];
            }

            for (int i = idx + len; i < this.GetLength(); i++)
            {
                returns[i - len] = this[i];
            }

            return returns;
        }

        /// <summary>
        /// 返回串 s 在 this 中第一次出现的位置，不存在时返回 -1。
        /// </summary>
        /// <param name="s"></param>
        public int IndexOf(StringDS s)
        {
            // Tries each start index where s still fits. An s longer than this skips the loop and
            // returns -1, and an empty s matches at 0.
            for (int i = 0; i <= this.GetLength() - s.GetLength(); i++)
            {
                int j = 0;
                while (j < s.GetLength() && this[i + j] == s[j])
                {
                    j++;
                }
                if (j == s.GetLength())
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
