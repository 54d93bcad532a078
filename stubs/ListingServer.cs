/*
 * Stand-in for the file server whose HTML listing pages the program reads; no real one can be had
 * here. It serves one local folder on 127.0.0.1: a folder's address answers a page with one row
 * per entry in the form Form1's listing regex reads (a filename cell with the link and the name,
 * its &, < and > escaped, a filesize cell with the byte count or &nbsp; for a folder, a filedate
 * cell), a file's address answers its bytes with Content-Length, and anything else answers 404.
 * Addresses are percent-decoded, and empty segments (a trailing or doubled slash) are passed over.
 * Start: dotnet run --project stubs -- FOLDER PORT
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace Stubs
{
    public class ListingServer
    {
        readonly HttpListener listener = new HttpListener();
        readonly string szRootPath;

        public ListingServer(string szRootPath, int nPort)
        {
            this.szRootPath = Path.GetFullPath(szRootPath);
            listener.Prefixes.Add("http://127.0.0.1:" + nPort + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; } // the listener was closed
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        void Answer(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            try
            {
                string[] segments = Uri.UnescapeDataString(context.Request.Url.AbsolutePath).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                // A ".." segment would climb out of the served folder, so it answers 404.
                string szPath = segments.Contains("..") ? "" : Path.Combine(new[] { szRootPath }.Concat(segments).ToArray());
                if (Directory.Exists(szPath))
                {
                    byte[] page = Encoding.UTF8.GetBytes(Listing(szPath));
                    response.ContentType = "text/html; charset=utf-8";
                    response.ContentLength64 = page.Length;
                    response.OutputStream.Write(page, 0, page.Length);
                }
                else if (File.Exists(szPath))
                {
                    using (FileStream file = File.OpenRead(szPath))
                    {
                        response.ContentType = "application/octet-stream";
                        response.ContentLength64 = file.Length;
                        file.CopyTo(response.OutputStream);
                    }
                }
                else
                {
                    response.StatusCode = 404;
                }
                response.Close();
            }
            catch (Exception)
            {
                response.Abort(); // the client went away mid-answer
            }
        }

        static string Listing(string szFolder)
        {
            StringBuilder html = new StringBuilder("<html><body><table>\n");
            DirectoryInfo dir = new DirectoryInfo(szFolder);
            foreach (FileSystemInfo entry in dir.GetDirectories().OrderBy(d => d.Name, StringComparer.Ordinal).Cast<FileSystemInfo>()
                .Concat(dir.GetFiles().OrderBy(f => f.Name, StringComparer.Ordinal)))
            {
                string szSize = entry is FileInfo ? ((FileInfo)entry).Length.ToString() : "&nbsp;";
                html.AppendFormat("<tr><td class=\"filename\"><a href=\"{0}\">{1}</a></td><td class=\"filesize\">{2}</td><td class=\"filedate\">{3:yyyy-MM-dd HH:mm}</td></tr>\n",
                    Uri.EscapeDataString(entry.Name), entry.Name.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;"), szSize, entry.LastWriteTime);
            }
            return html.Append("</table></body></html>\n").ToString();
        }

        static void Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: ListingServer FOLDER PORT");
                Environment.Exit(2);
            }
            new ListingServer(args[0], int.Parse(args[1]));
            Console.WriteLine("serving " + Path.GetFullPath(args[0]) + " at http://127.0.0.1:" + args[1] + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
