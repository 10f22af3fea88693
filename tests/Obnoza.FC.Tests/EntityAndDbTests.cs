/*
 * Checks EntityUtil's fixed name-to-ID lookup and its guard against an empty connection string.
 * Also checks DBMgr.GetAge given an explicit today, which needs no database, so Conn.Instance is
 * cleared first.
 */
using System;
using Obnoza.FC.Classes;
using Obnoza.FC.DB;
using Xunit;

namespace Obnoza.FC.Tests
{
    public class EntityUtilTests
    {
        [Fact]
        public void GetMediaTypeIDByNameKnowsTheChineseNames()
        {
            EntityUtil util = new EntityUtil();
            Assert.Equal("8f4e22d2-2e5b-4437-98a6-d906326d65d2", util.GetMediaTypeIDByName("视频"));
            Assert.Equal("98803bb7-4e20-43ed-af33-b9de5c5bde44", util.GetMediaTypeIDByName("网络课程"));
            // Only an exact name matches: a trailing space or null gives an empty string, not an
            // exception.
            Assert.Equal(string.Empty, util.GetMediaTypeIDByName("视频 "));
            Assert.Equal(string.Empty, util.GetMediaTypeIDByName(null));
        }

        [Fact]
        public void ReadersReturnNullWithAReasonForAnEmptyConnectionString()
        {
            EntityUtil util = new EntityUtil();
            // Both readers fail fast, with null or -1, and put the reason in ErrMsg.
            // SaveLomStdToXml fails on the same check despite its null argument.
            Assert.Null(util.GetCommResClass(""));
            Assert.Contains("连接字符串为空", util.ErrMsg);
            Assert.Equal(-1, util.SaveLomStdToXml(null, "unused.xml"));
            Assert.Contains("连接字符串为空", util.ErrMsg);
        }
    }

    public class DbGetAgeTests
    {
        [Fact]
        public void GetAgeCountsYearsMonthsOrDays()
        {
            Conn.Instance = null;
            DBMgr db = new DBMgr();
            DateTime today = new DateTime(2020, 6, 15);
            // Year differences drop by one before the birthday, so 2010-6-16 gives 9. A one-year
            // difference stays 1岁 even one day short. Within a calendar year the age is in months
            // (March 10 to June 15 is 3), and within a month in inclusive days (June 1 to 15 is
            // 15).
            Assert.Equal("10岁", db.GetAge(new DateTime(2010, 6, 15), today));
            Assert.Equal("10岁", db.GetAge(new DateTime(2010, 3, 20), today));
            Assert.Equal("9岁", db.GetAge(new DateTime(2010, 6, 16), today));
            Assert.Equal("9岁", db.GetAge(new DateTime(2010, 9, 1), today));
            Assert.Equal("1岁", db.GetAge(new DateTime(2019, 6, 16), today));
            Assert.Equal("3月", db.GetAge(new DateTime(2020, 3, 10), today));
            Assert.Equal("15天", db.GetAge(new DateTime(2020, 6, 1), today));
        }
    }
}
