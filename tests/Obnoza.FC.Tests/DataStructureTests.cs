/*
 * Pins down ListDS.BinarySearch and StringDS by example. The search returns the first index of a
 * repeated value, or -1. Each StringDS is built from a char array and read back through its
 * indexer and GetLength. SubString, Concat, Insert and Delete each return a StringDS whose text
 * the tests compare.
 */
using System;
using Obnoza.FC.DS;
using Xunit;

namespace Obnoza.FC.Tests
{
    public class ListDSTests
    {
        [Fact]
        public void BinarySearchFindsTheFirstOfEqualValues()
        {
            // Index 3, the first midpoint of 0..6, already holds a 3, so expecting 1 means the
            // search keeps narrowing left after a match instead of returning it.
            int[] sorted = { 1, 3, 3, 3, 3, 8, 9 };
            Assert.Equal(1, ListDS.BinarySearch(sorted, 3));
            Assert.Equal(6, ListDS.BinarySearch(sorted, 9));
            Assert.Equal(-1, ListDS.BinarySearch(sorted, 4));
            Assert.Equal(-1, ListDS.BinarySearch(new int[0], 4));
        }
    }

    public class StringDSTests
    {
        private static StringDS S(string s)
        {
            return new StringDS(s.ToCharArray());
        }

        /// <summary>
        /// Copies the value out one char at a time through the indexer, so every text assertion
        /// also relies on GetLength and indexer reads.
        /// </summary>
        private static string Text(StringDS s)
        {
            char[] chars = new char[s.GetLength()];
            for (int i = 0; i < chars.Length; i++)
            {
                chars[i] = s[i];
            }
            return new string(chars);
        }

        [Fact]
        public void IndexerReadsAndWritesInBounds()
        {
            StringDS s = S("abc");
            s[1] = 'y';
            Assert.Equal('y', s[1]);
            Assert.Equal("ayc", Text(s));
            // Index 3 equals the length of "abc", the first position past the end.
            Assert.Throws<IndexOutOfRangeException>(() => s[3]);
        }

        [Fact]
        public void CompareOrdersByCharacterThenLength()
        {
            Assert.Equal(0, S("abc").Compare(S("abc")));
            Assert.Equal(-1, S("abc").Compare(S("abd")));
            Assert.Equal(1, S("abd").Compare(S("abc")));
            // A prefix ranks before the longer string, and the results are exactly -1, 0 or 1, not
            // just any sign.
            Assert.Equal(-1, S("ab").Compare(S("abc")));
            Assert.Equal(1, S("abc").Compare(S("ab")));
        }

        [Fact]
        public void SubStringConcatAndInsertBuildNewStrings()
        {
            Assert.Equal("cde", Text(S("abcde").SubString(2, 3)));
            // Start 4 with length 0 is accepted but start 5 (the length) is not, so the start must
            // be a real index even for an empty result; 2 + 4 runs past the 5 characters.
            Assert.Equal("", Text(S("abcde").SubString(4, 0)));
            Assert.Throws<IndexOutOfRangeException>(() => S("abcde").SubString(5, 0));
            Assert.Throws<IndexOutOfRangeException>(() => S("abcde").SubString(2, 4));

            Assert.Equal("abcde", Text(S("ab").Concat(S("cde"))));

            // Insert puts the text after the given character: at 0, "abc" becomes "aXYbc"; at 2,
            // the last index, it appends; at 3 it throws.
            Assert.Equal("aXYbc", Text(S("abc").Insert(0, S("XY"))));
            Assert.Equal("abcXY", Text(S("abc").Insert(2, S("XY"))));
            Assert.Throws<IndexOutOfRangeException>(() => S("abc").Insert(3, S("XY")));
        }

        [Fact]
        public void DeleteRemovesARunWithSubStringsBounds()
        {
            Assert.Equal("ae", Text(S("abcde").Delete(1, 3)));
            Assert.Equal("abc", Text(S("abcde").Delete(3, 2)));
            Assert.Equal("abcde", Text(S("abcde").Delete(0, 0)));
            Assert.Equal("", Text(S("abcde").Delete(0, 5)));
            // The start and the length checks fail with two different messages, and the tests pin
            // both.
            Exception idx = Assert.Throws<IndexOutOfRangeException>(() => S("abcde").Delete(5, 0));
            Assert.Equal("索引超出范围。", idx.Message);
            Exception len = Assert.Throws<IndexOutOfRangeException>(() => S("abcde").Delete(2, 4));
            Assert.Equal("字串长度超出范围。", len.Message);
            // A negative length is refused like an overlong one.
            Assert.Throws<IndexOutOfRangeException>(() => S("abcde").Delete(1, -1));
        }

        [Fact]
        public void IndexOfFindsTheFirstOccurrence()
        {
            // The match at 1 overlaps a failed attempt at 0, where "aa" breaks on the second
            // character, so the search must restart from the next start. A pattern longer than the
            // text gives -1.
            Assert.Equal(1, S("aababc").IndexOf(S("abab")));
            Assert.Equal(4, S("aababc").IndexOf(S("bc")));
            Assert.Equal(0, S("abc").IndexOf(S("abc")));
            Assert.Equal(-1, S("abc").IndexOf(S("abcd")));
            Assert.Equal(-1, S("abc").IndexOf(S("x")));
        }
    }
}
