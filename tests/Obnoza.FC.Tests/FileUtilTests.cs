/*
 * Exercises FileUtil on real files under a TempDir that each using block removes. It covers MIME
 * lookup, GZip round trips, deletion, folder creation, copying, sorting by write time, sizes and
 * their formatting, listings, and read-only, lock and path checks. Most failures come back as -1,
 * an empty string, false or a message rather than an exception. The GZip pair lets
 * FileNotFoundException through.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Obnoza.FC.Classes;
using Xunit;

namespace Obnoza.FC.Tests
{
    public class FileUtilTests
    {
        [Fact]
        public void GetMimeTypeReadsTheEmbeddedList()
        {
            // The extension is matched without regard to case, and a bare ".png" works; an unknown
            // extension gives an empty string.
            Assert.Equal("application/pdf", FileUtil.GetMimeType("report.PDF"));
            Assert.Equal("image/png", FileUtil.GetMimeType(".png"));
            Assert.Equal(string.Empty, FileUtil.GetMimeType("file.nosuchext"));
        }

        [Fact]
        public void GZipRoundTripRestoresTheFile()
        {
            using (TempDir dir = new TempDir())
            {
                string text = string.Concat(Enumerable.Repeat("Obnoza 压缩测试 ", 500));
                string source = dir.File("a.txt", text);
                // The 40000-character filler is larger than the source, so the size check passes
                // only if the target is replaced rather than overwritten in place.
                dir.File("a.gz", new string('x', 40000));
                new FileUtil().CompressFileZip(source, dir["a.gz"]);
                Assert.True(new FileInfo(dir["a.gz"]).Length < new FileInfo(source).Length);

                new FileUtil().DecompressFileZip(dir["a.gz"], dir["b.txt"]);
                Assert.Equal(text, File.ReadAllText(dir["b.txt"]));

                Assert.Throws<FileNotFoundException>(() => new FileUtil().CompressFileZip(dir["none"], dir["x.gz"]));
                Assert.Throws<FileNotFoundException>(() => new FileUtil().DecompressFileZip(dir["none"], dir["x"]));
            }
        }

        [Fact]
        public void DelDirOrFileRemovesFoldersAndFilesButNotShortPaths()
        {
            using (TempDir dir = new TempDir())
            {
                dir.File("sub/deep/a.txt");
                string file = dir.File("b.txt");
                FileUtil.DelDirOrFile(dir["sub"]);
                FileUtil.DelDirOrFile(file);
                Assert.False(Directory.Exists(dir["sub"]));
                Assert.False(File.Exists(file));

                // A two-letter relative path is refused and left in place. The test deletes it
                // itself because it lies in the working directory, outside the TempDir.
                Directory.CreateDirectory("zq");
                FileUtil.DelDirOrFile("zq");
                Assert.True(Directory.Exists("zq"));
                Directory.Delete("zq");
            }
        }

        [Fact]
        public void EnsurePathReportsOrCreatesMissingFolders()
        {
            using (TempDir dir = new TempDir())
            {
                string parent = dir["p"];
                // Without create, EnsurePath returns a message naming the first missing path and
                // makes nothing.
                Assert.Equal("路径" + parent + "不存在。", FileUtil.EnsurePath(parent, false, "a"));
                Assert.False(Directory.Exists(parent));

                // With create it returns "1". It accepts a trailing slash and builds nested
                // folders such as b/c.
                Assert.Equal("1", FileUtil.EnsurePath(parent + "/", true, "a", "b/c"));
                Assert.True(Directory.Exists(Path.Combine(parent, "a")));
                Assert.True(Directory.Exists(Path.Combine(parent, "b", "c")));

                // "a" now exists, so the message names x, joined to the parent with "/".
                Assert.Equal("路径" + parent + "/x不存在。", FileUtil.EnsurePath(parent, false, "a", "x"));
            }
        }

        [Fact]
        public void CopyDirCopiesTheWholeTree()
        {
            using (TempDir dir = new TempDir())
            {
                dir.File("src/a.txt", "A");
                dir.File("src/sub/b.txt", "B");
                FileUtil.CopyDir(dir["src"], dir["dst"]);
                Assert.Equal("A", File.ReadAllText(dir["dst/a.txt"]));
                Assert.Equal("B", File.ReadAllText(dir["dst/sub/b.txt"]));
            }
        }

        [Fact]
        public void QuickSortPutsNewestFirst()
        {
            using (TempDir dir = new TempDir())
            {
                int[] years = { 2005, 2010, 2001, 2008 };
                FileInfo[] files = years.Select(y =>
                {
                    string f = dir.File(y + ".txt");
                    File.SetLastWriteTime(f, new DateTime(y, 1, 1));
                    return new FileInfo(f);
                }).ToArray();

                // QuickSort sorts in place by last write time, newest first, and takes inclusive
                // bounds 0 and Length - 1.
                FileUtil.QuickSort(files, 0, files.Length - 1);

                Assert.Equal(new[] { "2010.txt", "2008.txt", "2005.txt", "2001.txt" }, files.Select(f => f.Name));
            }
        }

        [Fact]
        public void GetDirectorySizeSumsEveryFileBelow()
        {
            using (TempDir dir = new TempDir())
            {
                dir.File("a.txt", "12345");
                dir.File("sub/b.txt", "123");
                // The size sums every file below: 5 + 3 = 8 bytes. A missing folder gives -1.
                Assert.Equal(8, FileUtil.GetDirectorySize(dir.Path));
                Assert.Equal(-1, FileUtil.GetDirectorySize(dir["missing"]));
            }
        }

        [Fact]
        public void ListingsGiveFoldersBeforeFilesAndRecurse()
        {
            using (TempDir dir = new TempDir())
            {
                dir.File("a.txt");
                dir.File("d/b.txt");
                List<string> all = new List<string>();
                FileUtil.GetDirAndFiles(dir.Path, ref all);
                // Each level lists its folders, then its files, then recurses, hence d, a.txt,
                // d/b.txt. GetFiles keeps the same order but lists files only.
                Assert.Equal(new[] { dir["d"], dir["a.txt"], dir["d/b.txt"] }, all);

                List<string> files = new List<string>();
                FileUtil.GetFiles(dir.Path, ref files);
                Assert.Equal(new[] { dir["a.txt"], dir["d/b.txt"] }, files);
            }
        }

        [Fact]
        public void GetFileExtensionDropsTheDot()
        {
            // Only the last extension is returned, without its dot.
            Assert.Equal("txt", FileUtil.GetFileExtension("a.b.txt"));
            Assert.Equal(string.Empty, FileUtil.GetFileExtension("noext"));
            Assert.Equal(string.Empty, FileUtil.GetFileExtension("  "));
        }

        [Fact]
        public void ReadOnlyIsDetectedAndCleared()
        {
            using (TempDir dir = new TempDir())
            {
                string file = dir.File("a.txt");
                Assert.False(FileUtil.IsFileReadOnly(file));
                File.SetAttributes(file, FileAttributes.ReadOnly);
                Assert.True(FileUtil.IsFileReadOnly(file));
                FileUtil.ChangeFileAttrToWritable(file);
                Assert.False(FileUtil.IsFileReadOnly(file));
                // A missing file reports false rather than throwing.
                Assert.False(FileUtil.IsFileReadOnly(dir["missing"]));
            }
        }

        [Fact]
        public void IsUsedIsTrueWhileTheFileIsLocked()
        {
            using (TempDir dir = new TempDir())
            {
                string file = dir.File("a.txt");
                using (new FileStream(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    Assert.True(new FileUtil().IsUsed(file));
                }
                Assert.False(new FileUtil().IsUsed(file));
                // Any failure to open the file counts as in use, so a path under missing folders
                // reports true.
                Assert.True(new FileUtil().IsUsed(dir["no/such/folder/a.txt"]));
            }
        }

        [Fact]
        public void CopyFileToAndCopyFileOverwriteReadOnlyTargets()
        {
            using (TempDir dir = new TempDir())
            {
                string source = dir.File("a.txt", "new");
                string target = dir.File("out/a.txt", "old");
                File.SetAttributes(target, FileAttributes.ReadOnly);

                // CopyFileTo creates the missing target folders.
                Assert.True(FileUtil.CopyFileTo(source, dir["made/here/a.txt"]));
                Assert.Equal("new", File.ReadAllText(dir["made/here/a.txt"]));

                // CopyFile takes a target folder, keeps the file name and overwrites even the
                // read-only a.txt there.
                Assert.True(FileUtil.CopyFile(source, dir["out"]));
                Assert.Equal("new", File.ReadAllText(target));

                Assert.False(FileUtil.CopyFile(source, dir["missing"]));
                Assert.False(FileUtil.CopyFileTo(dir["none.txt"], dir["b.txt"]));
            }
        }

        [Fact]
        public void FileSizesAreFormattedAtBinaryThresholds()
        {
            using (TempDir dir = new TempDir())
            {
                // 1536 / 1024 gives "1.5 KB", and a size far below a megabyte shows as "0" MB.
                string file = dir.File("a.txt", new string('x', 1536));
                Assert.Equal(1536, FileUtil.GetFileSize(file));
                Assert.Equal("1.5 KB", FileUtil.GetFormatFileSize(file));
                Assert.Equal("0", FileUtil.GetFileSizeMB(file));
                Assert.Equal(-1, FileUtil.GetFileSize(dir["none"]));
                Assert.Equal("", FileUtil.GetFileSizeMB(dir["none"]));
                Assert.Equal("无", FileUtil.GetFormatFileSize(dir["none"]));
            }
            // Units change at powers of 1024. 1572864 is 1.5 × 1048576, giving "1.5 M", and
            // 2147483648 is 2 × 1073741824, giving "2 G", a value that needs a parameter wider
            // than int.
            Assert.Equal("1023 Bytes", FileUtil.GetFormatFileLengthString(1023));
            Assert.Equal("1 KB", FileUtil.GetFormatFileLengthString(1024));
            Assert.Equal("1.5 M", FileUtil.GetFormatFileLengthString(1572864));
            Assert.Equal("2 G", FileUtil.GetFormatFileLengthString(2147483648));
        }

        [Fact]
        public void GetDriveGivesTheRootOfThePath()
        {
            // This assumes a Unix machine, where the drive root is "/".
            Assert.Equal("/", FileUtil.GetDrive("/tmp/some/file.txt").Name);
        }

        [Fact]
        public void GetSubPathCutsLevelsFromEitherEnd()
        {
            // A positive count drops leading levels and a negative one drops trailing levels.
            // Dropping all 3 levels, or passing null, gives an empty string.
            Assert.Equal("b\\c", FileUtil.GetSubPath("a\\b\\c", 1, '\\'));
            Assert.Equal("a\\b", FileUtil.GetSubPath("a\\b\\c", -1, '\\'));
            Assert.Equal("a\\b\\c", FileUtil.GetSubPath("a\\b\\c", 0, '\\'));
            Assert.Equal(string.Empty, FileUtil.GetSubPath("a\\b\\c", 3, '\\'));
            Assert.Equal(string.Empty, FileUtil.GetSubPath(null, 1, '\\'));
        }

        [Fact]
        public void ValidPathChecksExistingAndWouldBePaths()
        {
            using (TempDir dir = new TempDir())
            {
                string file = dir.File("a.txt");
                Assert.True(FileUtil.IsValidFilePath(file, false));
                Assert.False(FileUtil.IsValidFilePath(dir["b.txt"], false));
                // With true, the file may not exist yet: b.txt is accepted and not created, but
                // its folder must exist.
                Assert.True(FileUtil.IsValidFilePath(dir["b.txt"], true));
                Assert.False(File.Exists(dir["b.txt"]));
                Assert.False(FileUtil.IsValidFilePath(dir["no/such/b.txt"], true));

                Assert.True(FileUtil.IsValidDirPath(dir.Path, false));
                // With true, only the form is checked, so a path that does not exist passes and
                // one containing '*' fails.
                Assert.True(FileUtil.IsValidDirPath("D:\\data\\sub", true));
                Assert.False(FileUtil.IsValidDirPath("D:\\da*ta", true));
                Assert.False(FileUtil.IsValidDirPath("D:\\data\\sub", false));

                Assert.True(FileUtil.IsValidPath(file, false));
                Assert.True(FileUtil.IsValidPath(dir.Path, false));
                Assert.False(FileUtil.IsValidPath(dir["none"], false));
            }
        }
    }
}
