/*
 * Runs the jobs through Form1 as the program builds it, against the stand-in listing server
 * (stubs/ListingServer.cs) serving a temporary folder on a free port. Downloads are saved under a
 * temporary folder put in place of the executable's folder. Message boxes are answered by a timer
 * that records their captions.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Stubs;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace 베리즈다운.Tests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test gets its own site folder, free
    /// port, server and form, and Dispose removes them. Parallel runs are off at assembly level
    /// because Dialog answers any open form other than Form1, so tests running side by side would
    /// answer each other's boxes.
    /// </summary>
    public class Form1Tests : IDisposable
    {
        /// <summary>
        /// A random name keeps runs apart, and everything the tests create lives under it, so one
        /// recursive delete in Dispose clears it all.
        /// </summary>
        readonly string szBoxFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        readonly string szSiteFolder;
        readonly string szExeFolder;
        /// <summary>
        /// Each byte is i*7 cut to 8 bits: i=40 gives 280, kept as 24. Since 7 is odd the pattern
        /// repeats only every 256 bytes, so a truncated copy, or one shifted by anything but a
        /// multiple of 256, fails the byte comparison.
        /// </summary>
        readonly byte[] data = Enumerable.Range(0, 300000).Select(i => (byte)(i * 7)).ToArray();
        readonly ListingServer server;
        readonly string szUrl;
        /// <summary>
        /// The field initializer runs before the constructor body, so the Set in the constructor
        /// overwrites whatever Form1's own constructor put in szCurrentPath.
        /// </summary>
        readonly Form1 form = new Form1();

        /// <summary>
        /// The served tree is a.txt, an empty folder named "empty", and "my folder" holding 데이터.bin
        /// and 깊은 폴더/z.txt. The spaces and Hangul make every link pass through percent-encoding.
        /// </summary>
        public Form1Tests()
        {
            szSiteFolder = Path.Combine(szBoxFolder, "site");
            szExeFolder = Path.Combine(szBoxFolder, "exe");
            Directory.CreateDirectory(Path.Combine(szSiteFolder, "my folder", "깊은 폴더"));
            Directory.CreateDirectory(Path.Combine(szSiteFolder, "empty"));
            Directory.CreateDirectory(szExeFolder);
            File.WriteAllText(Path.Combine(szSiteFolder, "a.txt"), "hello");
            File.WriteAllBytes(Path.Combine(szSiteFolder, "my folder", "데이터.bin"), data);
            File.WriteAllText(Path.Combine(szSiteFolder, "my folder", "깊은 폴더", "z.txt"), "deep");

            // Port 0 lets the OS choose a free port. The listener is stopped once the number is
            // read, so ListingServer can bind the same port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int nPort = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            server = new ListingServer(szSiteFolder, nPort);
            szUrl = "http://127.0.0.1:" + nPort + "/";

            // Moves Form1's save root into the box folder, which is where Saved builds its
            // expected paths.
            Set("szCurrentPath", szExeFolder);
            form.Show();
        }

        public void Dispose()
        {
            // Waiting first keeps a running download from writing into the folder while it is
            // being deleted, and from outliving the form it reports to.
            WaitIdle();
            form.Dispose();
            server.Stop();
            Directory.Delete(szBoxFolder, true);
        }

        /// <summary>
        /// GetField returns null for a misspelt name, which ends as a NullReferenceException. A
        /// wrong T throws InvalidCastException.
        /// </summary>
        T Get<T>(string szName)
        {
            return (T)typeof(Form1).GetField(szName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        void Set(string szName, object value)
        {
            typeof(Form1).GetField(szName, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, value);
        }

        object Call(string szName, params object[] args)
        {
            // Exceptions thrown inside the method arrive wrapped in TargetInvocationException, and
            // a wrong argument count throws TargetParameterCountException.
            return typeof(Form1).GetMethod(szName, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);
        }

        TreeView Tree { get { return Get<TreeView>("treeView_BerryzInfo"); } }

        void Click(string szItem)
        {
            Get<ToolStripMenuItem>(szItem).PerformClick();
        }

        /// <summary>Runs act, answering each message box it opens with reply; returns their captions, space-joined, or null.</summary>
        static string Dialog(Action act, DialogResult reply = DialogResult.OK)
        {
            // act runs synchronously on the UI thread. A modal box's own message loop still
            // dispatches this WinForms timer, so the tick can find the box and close it by setting
            // DialogResult.
            string szCaption = null;
            Form answered = null;
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 20 };
            timer.Tick += (s, e) =>
            {
                // A box just answered can stay in OpenForms until its modal loop ends. Skipping
                // `answered` keeps it from being recorded twice.
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !(f is Form1) && f != answered);
                if (box == null) return;
                answered = box;
                // Captions are space-joined in the order the boxes appear: "알림" then "에러" gives
                // "알림 에러". If no box opens, the result stays null.
                szCaption = szCaption == null ? box.Text : szCaption + " " + box.Text;
                box.DialogResult = reply;
            };
            timer.Start();
            try { act(); }
            finally { timer.Stop(); }
            return szCaption;
        }

        TreeNode Fetch(string szAddress)
        {
            // A successful fetch appends a new top-level node, so the last one is the new root.
            // After a failed fetch this returns the previous root, or null when the tree is empty.
            Get<TextBox>("textBox_BerryzUrl").Text = szAddress;
            Get<Button>("button_BerryzInfo").PerformClick();
            return Tree.Nodes.Cast<TreeNode>().LastOrDefault();
        }

        TreeNode FetchAll()
        {
            TreeNode root = Fetch(szUrl);
            Tree.SelectedNode = root;
            // Comparing for equality demands exactly one box, "알림", answered Yes. A second box,
            // such as an error, would change the joined caption and fail the assert.
            Assert.Equal("알림", Dialog(() => Click("하위모든노드탐색ToolStripMenuItem"), DialogResult.Yes));
            return root;
        }

        static TreeNode Child(TreeNode node, string szText)
        {
            // Single throws when no child, or more than one, has that text.
            return node.Nodes.Cast<TreeNode>().Single(n => n.Text == szText);
        }

        static string[] Texts(TreeNode node)
        {
            return node.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
        }

        void StartDownload()
        {
            Get<Button>("button_Down").PerformClick();
            // The flag has to be set by the click handler itself, before the worker runs, or this
            // check fails.
            Assert.True(Get<bool>("isDownload"));
        }

        void WaitIdle()
        {
            Stopwatch watch = Stopwatch.StartNew();
            // Both conditions are polled, because the flag and the worker can end at different
            // moments.
            while (Get<bool>("isDownload") || Get<BackgroundWorker>("backgroundWorker1").IsBusy)
            {
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(30), "the download did not end");
                // Pumping lets the worker's progress and completion callbacks, which are
                // marshalled to this thread, run. Without it the loop would block them.
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }

        void Pump(int nMilliseconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // Keeps messages flowing for a fixed time, so a running download can advance while the
            // test only watches.
            while (watch.ElapsedMilliseconds < nMilliseconds) { Application.DoEvents(); Thread.Sleep(5); }
        }

        void AssertIdle()
        {
            // These are the control states the tests expect once a run ends or is cancelled.
            Assert.Equal("선택한 항목 다운로드", Get<Button>("button_Down").Text);
            Assert.True(Get<Button>("button_Down").Enabled && Tree.Enabled && Get<TextBox>("textBox_BerryzUrl").Enabled);
            Assert.Equal("다운로드 대기중", Get<Label>("label_FileName").Text);
            Assert.Equal("0/0", Get<Label>("label_Total").Text);
        }

        string Saved(params string[] parts)
        {
            // The save folder is named from the root URL by Form1's own method: "a/b/c" becomes
            // "a_b_c". Files land at exe folder, then that name, then the server's nesting.
            string szRootFolder = (string)Call("VaildFileNameToSafeFileName", szUrl);
            return Path.Combine(new[] { szExeFolder, szRootFolder }.Concat(parts).ToArray());
        }

        [Fact]
        public void Start_ShowsIconAndTheTreeImages()
        {
            ImageList images = Get<ImageList>("imageList1");
            // The key order is checked as well, so the tree's image indexes 1 and 2 mean folder
            // and file.
            Assert.Equal(new[] { "server.ico", "Folder.ico", "File.ico" }, images.Images.Keys.Cast<string>());
            Assert.Equal(new Size(16, 16), images.Images[2].Size);
            Assert.Equal(16, form.Icon.Width);
            Assert.True(form.Visible);
        }

        [Fact]
        public void FetchListing_RefusesEmptyAndUnreachable_ThenShowsEntries()
        {
            TextBox box = Get<TextBox>("textBox_BerryzUrl");
            Assert.Equal("에러", Dialog(Get<Button>("button_BerryzInfo").PerformClick));

            // Nothing normally listens on port 1 of the loopback, so the connection is refused.
            // After the error the address text is left fully selected and no root is added.
            Assert.Equal("에러", Dialog(() => Fetch("http://127.0.0.1:1/")));
            Assert.Equal(box.Text.Length, box.SelectionLength);
            Assert.Empty(Tree.Nodes);

            TreeNode root = Fetch(szUrl);
            Assert.Equal("", box.Text);
            Assert.Equal(szUrl, root.Text);
            // Folders come first, then files, each sorted by ordinal name as the server lists
            // them. The tree keeps that order.
            Assert.Equal(new[] { "empty", "my folder", "a.txt" }, Texts(root));
            // A fetch reads a single level, so no child has nodes yet.
            Assert.All(root.Nodes.Cast<TreeNode>(), n => Assert.Empty(n.Nodes));
            Assert.Equal(1, Child(root, "my folder").ImageIndex);
            Assert.StartsWith("폴더이름: my folder\r\n수정한날짜: ", Child(root, "my folder").ToolTipText);
            Assert.Equal(2, Child(root, "a.txt").ImageIndex);
            // a.txt was written moments ago, so its listed date begins with the current year.
            Assert.StartsWith("파일이름: a.txt\r\n파일크기: 5\r\n수정한날짜: " + DateTime.Now.Year, Child(root, "a.txt").ToolTipText);
        }

        [Fact]
        public void SearchOneLevel_WarnsOnFileAndEmptyFolder_ReplacesChildren()
        {
            TreeNode root = Fetch(szUrl);
            Tree.SelectedNode = Child(root, "a.txt");
            Assert.Equal("경고", Dialog(() => Click("하위노드탐색ToolStripMenuItem")));
            Tree.SelectedNode = Child(root, "empty");
            Assert.Equal("경고", Dialog(() => Click("하위노드탐색ToolStripMenuItem")));
            Assert.Empty(Child(root, "empty").Nodes);

            TreeNode folder = Child(root, "my folder");
            Tree.SelectedNode = folder;
            // The second search replaces the children instead of appending to them, so each entry
            // appears once.
            Click("하위노드탐색ToolStripMenuItem");
            Click("하위노드탐색ToolStripMenuItem");
            Assert.Equal(new[] { "깊은 폴더", "데이터.bin" }, Texts(folder));
            Assert.Empty(Child(folder, "깊은 폴더").Nodes);

            Directory.Delete(Path.Combine(szSiteFolder, "my folder"), true);
            // The folder now answers 404. That is reported as "에러", and the nodes already read
            // stay in place.
            Assert.Equal("에러", Dialog(() => Click("하위노드탐색ToolStripMenuItem")));
            Assert.Equal(new[] { "깊은 폴더", "데이터.bin" }, Texts(folder));
        }

        [Fact]
        public void SearchAllLevels_AsksFirst_ThenFillsTheNesting()
        {
            TreeNode root = Fetch(szUrl);
            Tree.SelectedNode = root;
            // Answering No leaves the tree untouched.
            Assert.Equal("알림", Dialog(() => Click("하위모든노드탐색ToolStripMenuItem"), DialogResult.No));
            Assert.Empty(Child(root, "my folder").Nodes);

            FetchAll();
            // FetchAll adds a second root after the first one.
            TreeNode root2 = Tree.Nodes[1];
            Assert.Equal(new[] { "empty", "my folder", "a.txt" }, Texts(root2));
            Assert.Equal(new[] { "z.txt" }, Texts(Child(Child(root2, "my folder"), "깊은 폴더")));

            Tree.SelectedNode = Child(root2, "my folder");
            Directory.Delete(Path.Combine(szSiteFolder, "my folder"), true);
            // After Yes, the deleted folder's 404 shows a second box. The nesting read earlier is
            // kept.
            Assert.Equal("알림 에러", Dialog(() => Click("하위모든노드탐색ToolStripMenuItem"), DialogResult.Yes));
            Assert.Equal(new[] { "깊은 폴더", "데이터.bin" }, Texts(Child(root2, "my folder")));
        }

        [Fact]
        public void CheckAll_ChecksDescendants_ParentsFollow_TotalCounts()
        {
            TreeNode root = FetchAll();
            TreeNode deep = Child(Child(root, "my folder"), "깊은 폴더");
            Click("하위항목모두선택ToolStripMenuItem");
            Assert.True(root.Checked && deep.Checked && Child(deep, "z.txt").Checked);
            // Only files count: a.txt, 데이터.bin and z.txt make 3. The first number rises as a
            // download proceeds.
            Assert.Equal("0/3", Get<Label>("label_Total").Text);

            Child(deep, "z.txt").Checked = false;
            // A folder's check follows whether any child is checked. 깊은 폴더 loses its only checked
            // file, but "my folder" still has 데이터.bin.
            Assert.False(deep.Checked);
            Assert.True(Child(root, "my folder").Checked);
            Assert.Equal("0/2", Get<Label>("label_Total").Text);

            Click("하위항목모두해제ToolStripMenuItem");
            Assert.False(root.Checked || Child(root, "a.txt").Checked || Child(root, "my folder").Checked);
            Assert.Equal("0/0", Get<Label>("label_Total").Text);
        }

        [Fact]
        public void CheckedFiles_AnUncheckedFolderHidesItsCheckedFiles()
        {
            TreeNode root = FetchAll();
            TreeNode folder = Child(root, "my folder");
            Child(root, "a.txt").Checked = true;
            Child(Child(folder, "깊은 폴더"), "z.txt").Checked = true;
            // Checking the two files also checks their parent folders, and the count is 2 because
            // folders are not counted.
            Assert.Equal(2, (int)Call("GetCountOfCheckFromTreeView", Tree));

            folder.Checked = false;
            Assert.True(root.Checked);
            // Files under an unchecked folder are no longer counted, even though z.txt itself
            // stays checked. The root stays checked through a.txt.
            Assert.Equal(1, (int)Call("GetCountOfCheckFromTreeView", Tree));
            Assert.Equal("0/1", Get<Label>("label_Total").Text);
        }

        [Fact]
        public void Download_SavesCheckedFilesInTheServersNesting_SkipsAClimbingName()
        {
            TreeNode root = FetchAll();
            // With nothing checked, the download refuses with "에러".
            Assert.Equal("에러", Dialog(Get<Button>("button_Down").PerformClick));

            // Two backslash ".." steps climb from the exe folder's root-named subfolder to the box
            // folder itself, so writing it would create evil.txt beside "site" and "exe". The test
            // expects it skipped.
            root.Nodes.Add(new TreeNode("evil") { Tag = new CFileInfo("evil", "..\\..\\evil.txt", "1", "", false) });
            Tree.SelectedNode = root;
            Click("하위항목모두선택ToolStripMenuItem");
            string szTotals = "", szPercents = "";
            // The labels end reset to "0/0", so every text they take is recorded while the run is
            // going.
            Get<Label>("label_Total").TextChanged += (s, e) => szTotals += Get<Label>("label_Total").Text + " ";
            Get<Label>("label_DownPercent").TextChanged += (s, e) => szPercents += Get<Label>("label_DownPercent").Text + " ";
            StartDownload();
            WaitIdle();

            Assert.Equal("hello", File.ReadAllText(Saved("a.txt")));
            Assert.Equal(data, File.ReadAllBytes(Saved("my folder", "데이터.bin")));
            Assert.Equal("deep", File.ReadAllText(Saved("my folder", "깊은 폴더", "z.txt")));
            Assert.False(File.Exists(Path.Combine(szBoxFolder, "evil.txt")));
            Assert.Contains("1/4 2/4 3/4", szTotals);
            Assert.Contains("100%", szPercents);
            AssertIdle();
        }

        [Fact]
        public void Download_RetriesAFailedFileUntilItArrives()
        {
            TreeNode root = FetchAll();
            Tree.SelectedNode = root;
            Click("하위항목모두선택ToolStripMenuItem");
            string szServed = Path.Combine(szSiteFolder, "my folder", "데이터.bin");
            // Without the file the server answers 404. After half a second of pumping the run must
            // still be going, which means it is retrying, and restoring the file lets it finish.
            File.Move(szServed, szServed + ".away");
            StartDownload();
            Pump(500);
            Assert.True(Get<bool>("isDownload"));
            File.Move(szServed + ".away", szServed);
            WaitIdle();

            Assert.Equal(data, File.ReadAllBytes(Saved("my folder", "데이터.bin")));
            Assert.Equal("hello", File.ReadAllText(Saved("a.txt")));
            AssertIdle();
        }

        [Fact]
        public void Cancel_DuringAFile_ReturnsToIdle_AndALaterRunStartsClean()
        {
            // SetLength reserves 1L<<30 = 1,073,741,824 bytes without writing them, so the
            // download is still running when the cancel lands. "big.bin" sorts before "데이터.bin" by
            // ordinal order, so 데이터.bin is never started.
            using (FileStream big = File.Create(Path.Combine(szSiteFolder, "my folder", "big.bin"))) big.SetLength(1L << 30);
            TreeNode root = FetchAll();
            Tree.SelectedNode = root;
            Click("하위항목모두선택ToolStripMenuItem");
            // Pressed as soon as the large file starts, the way a person would, through the message queue.
            Get<Label>("label_FileName").TextChanged += (s, e) =>
            {
                // BeginInvoke posts the click, so it runs after this handler returns. Pressing the
                // button during a run cancels it.
                if (Get<Label>("label_FileName").Text == "big.bin") form.BeginInvoke((MethodInvoker)Get<Button>("button_Down").PerformClick);
            };
            StartDownload();
            WaitIdle();
            Assert.False(File.Exists(Saved("my folder", "데이터.bin")));
            AssertIdle();

            // The second run, without the large file, has to complete. This shows that nothing
            // from the cancelled run stays behind.
            Child(Child(root, "my folder"), "big.bin").Checked = false;
            StartDownload();
            WaitIdle();
            Assert.Equal(data, File.ReadAllBytes(Saved("my folder", "데이터.bin")));
        }

        [Fact]
        public void Clear_RemovesAllNodes()
        {
            Fetch(szUrl);
            Fetch(szUrl);
            Click("toolStripMenuItem1");
            Assert.Empty(Tree.Nodes);
        }

        [Fact]
        public void Close_IsRefusedWhileDownloading()
        {
            // The flag is forced on, so closing must show "경고" and keep the form open. It is reset
            // afterwards so Dispose's WaitIdle does not wait out its thirty seconds.
            Set("isDownload", true);
            Assert.Equal("경고", Dialog(form.Close));
            Assert.True(form.Visible && !form.IsDisposed);
            Set("isDownload", false);
        }

        [Fact]
        public void RightClick_SelectsTheNodeUnderTheCursor_OrDisablesNodeCommands()
        {
            TreeNode root = Fetch(szUrl);
            TreeNode node = Child(root, "a.txt");
            // Children have no on-screen bounds until their parent is expanded.
            root.Expand();
            Point inside = new Point(node.Bounds.X + 2, node.Bounds.Y + node.Bounds.Height / 2);
            Call("treeView_BerryzInfo_MouseDown", Tree, new MouseEventArgs(MouseButtons.Right, 1, inside.X, inside.Y, 0));
            Assert.Same(node, Tree.SelectedNode);
            Assert.True(Get<ToolStripMenuItem>("하위노드탐색ToolStripMenuItem").Enabled);

            // Near the bottom-left of the client area there is no node. The selection clears and
            // the node commands are disabled, while toolStripMenuItem1 stays enabled.
            Call("treeView_BerryzInfo_MouseDown", Tree, new MouseEventArgs(MouseButtons.Right, 1, 5, Tree.ClientSize.Height - 5, 0));
            Assert.Null(Tree.SelectedNode);
            string[] items = { "하위노드탐색ToolStripMenuItem", "하위모든노드탐색ToolStripMenuItem", "하위항목모두선택ToolStripMenuItem", "하위항목모두해제ToolStripMenuItem" };
            Assert.All(items, szItem => Assert.False(Get<ToolStripMenuItem>(szItem).Enabled));
            Assert.True(Get<ToolStripMenuItem>("toolStripMenuItem1").Enabled);
        }

        [Fact]
        public void ListingRows_AreReadAcrossLinesAndCase_AnEmptySizeMarksAFolder()
        {
            // The rows use upper-case tags, line breaks between cells, &nbsp; padding and a comma
            // in the size. The second row's size holds only "&nbsp; ", which marks a folder.
            File.WriteAllText(Path.Combine(szSiteFolder, "page.html"),
                "<TR><TD CLASS=\"FILENAME\"><A HREF=\"x%20y\">x y</A></TD>\n<TD CLASS=\"FILESIZE\">&nbsp;1,024&nbsp;</TD>\n<TD CLASS=\"FILEDATE\">&nbsp;2020-01-01</TD></TR>\n" +
                "<tr><td class=\"filename\"><a href=\"sub\">&nbsp;sub&nbsp;</a></td><td class=\"filesize\">&nbsp; </td><td class=\"filedate\">2020-01-02</td></tr>\n");
            TreeNode page = (TreeNode)Call("GetBerryzTree", szUrl + "page.html", "page", false);

            CFileInfo file = (CFileInfo)page.Nodes[0].Tag;
            CFileInfo folder = (CFileInfo)page.Nodes[1].Tag;
            // The link is kept percent-encoded, while the name, size and date lose their &nbsp;
            // padding.
            Assert.Equal(new[] { "x%20y", "x y", "1,024", "2020-01-01" }, new[] { file.szURL, file.szFileName, file.szFileSize, file.szFileDate });
            Assert.False(file.isFolder);
            Assert.Equal(new[] { "sub", "" }, new[] { folder.szFileName, folder.szFileSize });
            Assert.True(folder.isFolder);
        }

        [Fact]
        public void SaveFolder_StaysInsideTheExecutablesFolder_AndIsNamedFromTheRootUrl()
        {
            Assert.True((bool)Call("IsInsideFolder", szExeFolder + "\\a\\b.txt", szExeFolder));
            // A sibling that only shares the prefix, such as "exeX", does not count as inside. A
            // path whose ".." steps climb out is rejected as well.
            Assert.False((bool)Call("IsInsideFolder", szExeFolder + "X\\b.txt", szExeFolder));
            Assert.False((bool)Call("IsInsideFolder", szExeFolder + "\\a\\..\\..\\b.txt", szExeFolder));
            Assert.Equal("a_b_c", Call("VaildFileNameToSafeFileName", "a/b/c"));
        }
    }
}
