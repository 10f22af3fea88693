/*
 * Exercises NetUtil and SysUtil on this machine: URL and address checks, local name recognition,
 * registry values under HKEY_CURRENT_USER and an HTTP download. The registry tests first write
 * their own keys with SysUtil.SetRegistryKey, so every read is checked against a value this code
 * created. The download test serves one response from an HttpListener on its own thread and
 * compares the saved file with the bytes it sent.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Microsoft.Win32;
using Obnoza.FC.Classes;
using Xunit;

namespace Obnoza.FC.Tests
{
    public class NetUtilLocalTests
    {
        [Fact]
        public void IsValidURLNeedsSchemeAndHost()
        {
            Assert.True(NetUtil.IsValidURL("http://www.example.com/a/b.aspx?x=1"));
            Assert.True(NetUtil.IsValidURL("https://host.local"));
            // Only http and https count: an ftp scheme fails, and so does a bare host with no
            // scheme.
            Assert.False(NetUtil.IsValidURL("ftp://host.local"));
            Assert.False(NetUtil.IsValidURL("www.example.com"));
        }

        [Fact]
        public void IsValidIPAcceptsLocalNamesAndFourParts()
        {
            NetUtil net = new NetUtil();
            // IsValidIP is an instance method, and it accepts the local aliases ".", "LocalHost"
            // and "(local)" as well as dotted quads.
            Assert.True(net.IsValidIP("."));
            Assert.True(net.IsValidIP("LocalHost"));
            Assert.True(net.IsValidIP("(local)"));
            Assert.True(net.IsValidIP("192.168.0.255"));
            // A part above 255, a fifth part, a plain host name or an instance suffix after a
            // backslash each make the value invalid.
            Assert.False(net.IsValidIP("192.168.0.256"));
            Assert.False(net.IsValidIP("1.2.3.4.5"));
            Assert.False(net.IsValidIP("server01"));
            Assert.False(net.IsValidIP("192.168.0.1\\SQLEXPRESS"));
        }

        [Fact]
        public void LocalAddressAndLocalServerNames()
        {
            NetUtil net = new NetUtil();
            string local = NetUtil.GetLocalIP();
            Assert.Contains(IPAddress.Parse(local), Dns.GetHostAddresses(Dns.GetHostName()));
            Assert.True(NetUtil.IsSiteLocal(Dns.GetHostName()));
            Assert.False(NetUtil.IsSiteLocal("10.20.30.40"));

            // A server counts as local when it is ".", "(LOCAL)" or this machine's address, with
            // or without an instance after a backslash; another host name does not.
            Assert.True(net.IsLocalSqlServer(".\\SQLEXPRESS"));
            Assert.True(net.IsLocalSqlServer("(LOCAL)"));
            Assert.True(net.IsLocalSqlServer(local + "\\INST"));
            Assert.False(net.IsLocalSqlServer("dbhost\\INST"));
        }

        [Fact]
        public void GetOSRegValueReadsAValueByItsFullPath()
        {
            SysUtil.SetRegistryKey(Registry.CurrentUser, "Software\\ObnozaTests\\Net", "Path", "C:\\data");
            NetUtil net = new NetUtil();
            // The path starts with the hive name and then the key, and its last segment is the
            // value name.
            Assert.Equal("C:\\data", net.GetOSRegValue("HKEY_CURRENT_USER\\Software\\ObnozaTests\\Net\\Path", false));
            // A missing key throws a plain Exception carrying this message, and a missing value
            // under an existing key throws too.
            Exception e = Assert.Throws<Exception>(() => net.GetOSRegValue("HKEY_CURRENT_USER\\Software\\ObnozaNoSuchKey\\Path", false));
            Assert.Contains("非法的注册表路径", e.Message);
            Assert.Throws<Exception>(() => net.GetOSRegValue("HKEY_CURRENT_USER\\Software\\ObnozaTests\\Net\\None", false));
        }

        [Fact]
        public void SaveFileHttpWritesTheBytesToAFile()
        {
            // Binding to port 0 lets the system choose a free port, which is read and then
            // released so the HttpListener can take it.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();

            using (HttpListener listener = new HttpListener())
            using (TempDir dir = new TempDir())
            {
                string url = "http://127.0.0.1:" + port + "/page.zip";
                listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                listener.Start();
                Thread server = new Thread(() =>
                {
                    HttpListenerContext ctx = listener.GetContext();
                    byte[] body = { 0x50, 0x4B, 0x03, 0x04, 0x0D, 0x0A, 0xFF, 0xFE, 0x00, 0x0A, 0x80 };
                    ctx.Response.OutputStream.Write(body, 0, body.Length);
                    ctx.Response.Close();
                });
                server.Start();

                // SaveFileHttp returns 1 once the file is written. Join then waits for the server
                // thread to close its response before the file is read and the listener is
                // disposed.
                Assert.Equal(1, NetUtil.SaveFileHttp(url, dir["page.zip"]));
                server.Join();
                Assert.Equal(new byte[] { 0x50, 0x4B, 0x03, 0x04, 0x0D, 0x0A, 0xFF, 0xFE, 0x00, 0x0A, 0x80 }, File.ReadAllBytes(dir["page.zip"]));
            }
        }
    }

    public class SysUtilRegistryTests
    {
        [Fact]
        public void SetRegistryKeyCreatesTheKeyAndGetReadsItBack()
        {
            // SetRegistryKey creates any missing keys along the path; writing an int over the
            // string value replaces it.
            SysUtil.SetRegistryKey(Registry.CurrentUser, "Software\\ObnozaTests\\Sys\\Deep", "Name", "value1");
            Assert.Equal("value1", SysUtil.GetRegistryKey(Registry.CurrentUser, "Software\\ObnozaTests\\Sys\\Deep", "Name"));
            SysUtil.SetRegistryKey(Registry.CurrentUser, "Software\\ObnozaTests\\Sys\\Deep", "Name", 7);
            Assert.Equal(7, SysUtil.GetRegistryKey(Registry.CurrentUser, "Software\\ObnozaTests\\Sys\\Deep", "Name"));
            // A missing value and a missing key both give null rather than an exception, unlike
            // NetUtil.GetOSRegValue.
            Assert.Null(SysUtil.GetRegistryKey(Registry.CurrentUser, "Software\\ObnozaTests\\Sys\\Deep", "Other"));
            Assert.Null(SysUtil.GetRegistryKey(Registry.CurrentUser, "Software\\ObnozaTests\\NoSuch", "Name"));
        }
    }
}
