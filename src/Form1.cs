/*
 * Builds a checkable tree from the HTML listing pages of a file server and downloads the checked
 * files, one at a time, into folders under the executable's directory. GetBerryzTree fetches a
 * page, pulls name, size and date cells out with a regex and makes one node per entry, each tagged
 * with a CFileInfo. Entries with an empty size are folders, which can be filled later from the
 * context menu. The root node's text is the typed URL, so any node's '/'-joined FullPath is its
 * remote address. The BackgroundWorker walks the checked nodes and, for each file, starts an async
 * WebClient download, then blocks on hEvent until the completion handler records isSuccess and
 * sets it. isDownload is shared by the button, the worker and the tree walk, and clearing it stops
 * the walk at its next check.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.IO;

namespace 베리즈다운
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Shared by every file download, so DownloadFile, the progress and completion handlers and
        /// the cancel button all act on the same client; the worker waits for each file before
        /// starting the next.
        /// </summary>
        WebClient webclient = new WebClient();
        /// <summary>
        /// Folder holding the running executable; every save folder is built relative to it and
        /// must resolve inside it.
        /// </summary>
        string szCurrentPath;
        /// <summary>
        /// Written by the completion handler just before it sets hEvent, and read by the worker
        /// after WaitOne to decide whether to retry the file.
        /// </summary>
        bool isSuccess; // 파일 다운로드 성공여부 확인
        /// <summary>
        /// Set when a run starts; cleared by the cancel branch or by the worker when it ends; also
        /// read by FormClosing to refuse closing.
        /// </summary>
        bool isDownload; // 파일 다운로드중인지 확인

        public Form1()
        {
            InitializeComponent();

            FileInfo fi = new FileInfo(Application.ExecutablePath);
            szCurrentPath = fi.Directory.FullName;
            isDownload = false;

            // 다운로드할 인터넷 옵션을 초기화 한다.
            webclient.Proxy = null;
            webclient.Credentials = new NetworkCredential();

            // 파일 다운로드 이벤트 추가
            webclient.DownloadFileCompleted += new AsyncCompletedEventHandler(webclient_DownloadFileCompleted);
            webclient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(webclient_DownloadProgressChanged); 
        }

        private void button1_Click(object sender, EventArgs e)
        {
            if (textBox_BerryzUrl.Text.Length == 0)
            {
                MessageBox.Show("주소를 입력해주세요", "에러", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            button_BerryzInfo.Enabled = false;

            try
            {
                // The typed URL is used both as the address and as the root node's text, which is
                // what lets node FullPath values serve later as download URLs.
                treeView_BerryzInfo.Nodes.Add(GetBerryzTree(textBox_BerryzUrl.Text, textBox_BerryzUrl.Text));
                textBox_BerryzUrl.Text = "";
                textBox_BerryzUrl.Focus();
            }
            catch (Exception ex)
            {
                // DownloadString throws before Nodes.Add runs, so a failed fetch leaves the tree
                // unchanged and selects the text for correction.
                MessageBox.Show(ex.Message, "에러", MessageBoxButtons.OK, MessageBoxIcon.Error);
                textBox_BerryzUrl.Focus();
                textBox_BerryzUrl.Select(0, textBox_BerryzUrl.Text.Length);
            }

            button_BerryzInfo.Enabled = true;
        }

        /// <summary>
        /// Hands control from the WebClient completion handler to the waiting worker: each Set
        /// releases one WaitOne and resets itself, and a Set with nobody waiting is kept until the
        /// next WaitOne. A run clears it before it starts, so a Set left by a cancelled file is
        /// dropped.
        /// </summary>
        public static AutoResetEvent hEvent = new AutoResetEvent(false);

        /// <summary>
        /// Returns a detached node for URL whose children are the entries parsed from that page;
        /// callers add those children to their own tree. With DeepSearch, each folder entry is
        /// fetched again at URL + "/" + its name, so a listing at U holding folder a reads U/a
        /// next, and every nested folder costs one more request. Whatever DownloadString throws
        /// passes straight to the caller.
        /// </summary>
        private TreeNode GetBerryzTree(string URL, string szDirectoryName, bool DeepSearch = false)
        {
            TreeNode berryzNode = new TreeNode(szDirectoryName);
            // The root's tag is always marked a folder, so the context menu's folder check accepts
            // a root node too.
            berryzNode.Tag = new CFileInfo(URL, szDirectoryName, "", "", true);

            // 파일 목록을 가져온다
            WebClient webclient = new WebClient();
            webclient.Proxy = null;
            string html = webclient.DownloadString(URL);

            // 파일 목록 파싱
            Regex rg = new Regex("filename.*?href=\"(.*?)\">(.*?)</a>.*?filesize.*?>(.*?)</td>.*?filedate.*?>(.*?)</td>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            // The pattern, matched across lines and ignoring case, takes four groups per entry:
            // the link's href, the link text as the name, and the text of the cells after the
            // filesize and filedate markers.
            MatchCollection mc = rg.Matches(html);
            foreach(Match m in mc)
            {
                // URL/FileName local/FilePath
                string szURL = m.Groups[1].ToString().Trim();
                // &nbsp; is stripped so that padded cells trim to empty; the name's other entities
                // are decoded, since it names the entry in its address and its saved file.
                string szFileName = WebUtility.HtmlDecode(m.Groups[2].ToString().Replace("&nbsp;", "")).Trim();
                // A size cell that ends up empty here is what marks the entry as a folder.
                string szFileSize = m.Groups[3].ToString().Replace("&nbsp;", "").Trim();
                string szFileDate = m.Groups[4].ToString().Replace("&nbsp;", "").Trim();

                // 폴더 여부 판별
                CFileInfo fileInfo = new CFileInfo(szURL, szFileName, szFileSize, szFileDate, szFileSize.Length == 0);
                
                // 그대로 노드에 삽입
                berryzNode.Nodes.Add(szFileName);
                // The node just added is the last in the collection, so Count - 1 addresses it;
                // image indexes 1 and 2 are the Folder and File icons in imageList1.
                berryzNode.Nodes[berryzNode.Nodes.Count - 1].Tag = fileInfo;
                berryzNode.Nodes[berryzNode.Nodes.Count - 1].ImageIndex = (fileInfo.isFolder ? 1 : 2);
                berryzNode.Nodes[berryzNode.Nodes.Count - 1].SelectedImageIndex = (fileInfo.isFolder ? 1 : 2);
                if (!fileInfo.isFolder)
                {
                    berryzNode.Nodes[berryzNode.Nodes.Count - 1].ToolTipText = "파일이름: " + fileInfo.szFileName + "\r\n";
                    berryzNode.Nodes[berryzNode.Nodes.Count - 1].ToolTipText += "파일크기: " + fileInfo.szFileSize + "\r\n";
                    berryzNode.Nodes[berryzNode.Nodes.Count - 1].ToolTipText += "수정한날짜: " + fileInfo.szFileDate;
                }
                else
                {
                    berryzNode.Nodes[berryzNode.Nodes.Count - 1].ToolTipText = "폴더이름: " + fileInfo.szFileName + "\r\n";
                    berryzNode.Nodes[berryzNode.Nodes.Count - 1].ToolTipText += "수정한날짜: " + fileInfo.szFileDate + "\r\n";

                    // Without DeepSearch, folders are added with no children and are filled only
                    // when the user asks from the context menu.
                    if (DeepSearch == true)
                    {
                        // 폴더는 재귀함수로 한번더 탐색한다. 이때 주소는 기존 URL에 현재 폴더명을 더한다
                        TreeNode ChildberryzNode = GetBerryzTree(URL + "/" + fileInfo.szFileName, fileInfo.szFileName, DeepSearch);
                        // Children of the temporary node are added under the folder node just
                        // created, so the result keeps the server's nesting.
                        for (int i = 0; i < ChildberryzNode.Nodes.Count; i++)
                        {
                            berryzNode.Nodes[berryzNode.Nodes.Count - 1].Nodes.Add(ChildberryzNode.Nodes[i]);
                        }
                    }
                }
            }

            return berryzNode;
        }

        /// <summary>
        /// Creates the target folder if it is missing, then starts an asynchronous download and
        /// returns at once; the outcome arrives in webclient_DownloadFileCompleted, which the
        /// caller waits for on hEvent.
        /// </summary>
        private void DownloadFile(string URL, string szFileName, string szPath)
        {
            DirectoryInfo dir = new DirectoryInfo(szPath);
            if (!dir.Exists) dir.Create();

            // Folder and file name are joined with a backslash, the same form IsInsideFolder
            // checked before this call.
            webclient.DownloadFileAsync(new Uri(URL), szPath + "\\" + szFileName);
            // Called on the worker thread, so the label is set on the window's thread.
            Invoke((MethodInvoker)delegate { label_FileName.Text = szFileName; });
        }

        void webclient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // The download was started from the worker, so this runs on a pool thread; the
            // controls are updated on the window's thread.
            if (InvokeRequired) { Invoke(new DownloadProgressChangedEventHandler(webclient_DownloadProgressChanged), sender, e); return; }
            // ProgressPercentage runs from 0 to 100, and the file bar keeps its default range, so
            // the value maps straight onto it.
            progressBar_File.Value = e.ProgressPercentage;
            this.label_DownPercent.Text = progressBar_File.Value + "%";
            // TotalBytesToReceive is -1 when the server sends no length, so the label then reads
            // like 2048/-1.
            label_RecvByte.Text = e.BytesReceived + "/" + e.TotalBytesToReceive;
        }

        /// <summary>
        /// Runs once per download attempt. A failure only sets isSuccess false and leaves the total
        /// bar alone, so a retried file is counted once, when it finally succeeds.
        /// </summary>
        void webclient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                isSuccess = false;
                hEvent.Set();
                return;
            }
            Invoke((MethodInvoker)delegate
            {
                progressBar_Total.Value = progressBar_Total.Value + 1;

                this.label_Total.Text = progressBar_Total.Value + "/" + progressBar_Total.Maximum.ToString();
            });

            isSuccess = true;
            hEvent.Set();
        }

        /// <summary>
        /// Counts checked files under a node, descending only into checked folders, so an unchecked
        /// folder hides any checked files inside it. The node itself is not tested; callers check
        /// it first. Example: a checked folder holding checked f1 and unchecked f2, next to a
        /// checked file g, gives 2. DownloadFileFromTreeNode follows the same rule, which makes
        /// this the total bar's Maximum.
        /// </summary>
        private int GetCountOfCheckFromTreeNode(TreeNode treeNode)
        {
            int Count = 0;
            for (int i = 0; i < treeNode.Nodes.Count; i++)
            {
                if (treeNode.Nodes[i].Checked == true) // 체크가 되어있는가?
                {
                    if (((CFileInfo)treeNode.Nodes[i].Tag).isFolder) // 체크가 되어있다면 파일인지 폴더인지확인
                    {
                        Count += GetCountOfCheckFromTreeNode(treeNode.Nodes[i]);
                    }
                    else
                    {
                        Count++; // 파일이면 1을 더해준다
                    }
                }
            }

            return Count;
        }

        /// <summary>
        /// Top-level nodes count only when checked, the same rule backgroundWorker1_DoWork uses to
        /// pick which roots to walk.
        /// </summary>
        private int GetCountOfCheckFromTreeView(TreeView treeView)
        {
            int Count = 0;

            for (int i = 0; i < treeView.Nodes.Count; i++)
            {
                if (treeView.Nodes[i].Checked == true) // 체크가 되어있는가?
                {
                    Count += GetCountOfCheckFromTreeNode(treeView.Nodes[i]);
                }
            }

            return Count;
        }

        /// <summary>
        /// Keeps a parent checked while any of its children is checked and unchecks it when none
        /// is. Setting Parent.Checked raises AfterCheck again for the parent, so the rule climbs
        /// level by level to the root. Checking a folder does not check its children; the context
        /// menu does that. Each pass refreshes the total label to 0 out of the current checked file
        /// count.
        /// </summary>
        private void treeView_BerryzInfo_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // 루트의 경우에는 상위탐색을 할 필요가 없다
            if (e.Node.Parent == null) return;

            for (int i = 0; i < e.Node.Parent.Nodes.Count; i++)
            {
                // 체크를 하는경우 윗 트리노드를 전부 체크한다
                if (e.Node.Parent.Nodes[i].Checked == true)
                {
                    e.Node.Parent.Checked = true;
                    label_Total.Text = "0/" + GetCountOfCheckFromTreeView(this.treeView_BerryzInfo);
                    return;
                }
            }

            // 하위노드에 전부 체크가 되어있지 않을경우 트리를 전부 체크해제한다
            e.Node.Parent.Checked = false;
            label_Total.Text = "0/" + GetCountOfCheckFromTreeView(this.treeView_BerryzInfo);
        }

        /// <summary>
        /// One button both starts and cancels a run, chosen by isDownload.
        /// </summary>
        private void button_Down_Click(object sender, EventArgs e)
        {
            if(isDownload == false)
            {
                // 다운로드할 전체 파일 수를 체크한다.
                progressBar_Total.Maximum = GetCountOfCheckFromTreeView(this.treeView_BerryzInfo);
                // Maximum is computed first so an empty selection is refused before any control is
                // locked.
                if (progressBar_Total.Maximum == 0)
                {
                    MessageBox.Show("다운로드할 파일이 선택되지 않앗습니다", "에러", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                progressBar_Total.Value = 0; // 전체 프로세스바 0으로 초기화
                this.label_Total.Text = progressBar_Total.Value + "/" + progressBar_Total.Maximum.ToString();

                // Inputs stay disabled for the whole run, so the user cannot edit the tree the
                // worker is walking.
                button_BerryzInfo.Enabled = false;
                button_Down.Enabled = false;
                treeView_BerryzInfo.Enabled = false;
                textBox_BerryzUrl.Enabled = false;
                isDownload = true;

                hEvent.Reset();
                backgroundWorker1.RunWorkerAsync();  // 다운로드 스램을 실행시킨다

                button_Down.Text = "다운로드 중단";
                // The button is re-enabled at once so it can serve as the cancel control.
                button_Down.Enabled = true;
            }
            else // 다운로드 중지
            {
                button_Down.Enabled = false;
                button_Down.Text = "다운로드 중단중...";

                // Cleared before the Set below, so the worker that wakes from WaitOne sees it and
                // returns instead of retrying the file.
                isDownload = false;

                webclient.CancelAsync(); // 중지요청
                hEvent.Set(); // 웹클라이언트 대기시간까지 무시하고 즉시종료해버린다.

                // 중단요청이 끝날떄까지 대기
                while (webclient.IsBusy || backgroundWorker1.IsBusy)
                {
                    // Pumps messages while waiting so the WebClient events and the worker can
                    // finish; the UI reset below runs only once both are idle.
                    Application.DoEvents();
                }

                // UI 초기화
                button_Down.Enabled = true;
                button_Down.Text = "선택한 항목 다운로드";
                button_BerryzInfo.Enabled = true;
                treeView_BerryzInfo.Enabled = true;
                textBox_BerryzUrl.Enabled = true;

                label_RecvByte.Text = "0/0";
                label_FileName.Text = "다운로드 대기중";
                label_DownPercent.Text = "0%";
                label_Total.Text = "0/0";
                progressBar_File.Value = 0;
                progressBar_Total.Value = 0;
            }   
        }

        /// <summary>
        /// Follows Parent links to the top node and returns its text, which is the URL the tree was
        /// fetched from.
        /// </summary>
        private string GetRootNodeName(TreeNode treeNode)
        {
            if (treeNode.Parent == null) return treeNode.Text; // 베리즈명을 리턴함
            else return GetRootNodeName(treeNode.Parent);
        }

        /// <summary>
        /// Resolves both paths fully, so .. segments are applied before comparing, and gives the
        /// base exactly one trailing separator so a sibling folder sharing its prefix fails. For
        /// base C:\App, C:\App\a\b.txt passes, C:\AppX\b.txt fails at the separator, and
        /// C:\App\..\b.txt resolves to C:\b.txt and fails. Case is ignored.
        /// </summary>
        private bool IsInsideFolder(string szPath, string szBaseFolder)
        {
            string szFullBase = Path.GetFullPath(szBaseFolder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(szPath).StartsWith(szFullBase, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Replaces each character in Path.GetInvalidFileNameChars with '_', so the root URL text,
        /// whose ':' and '/' cannot appear in a file name, becomes a single folder name: a:/b turns
        /// into a__b.
        /// </summary>
        string VaildFileNameToSafeFileName(string szFileName)
        {
            string szResultName = szFileName;

            char[] InvalidArray = Path.GetInvalidFileNameChars();
            foreach (char c in InvalidArray)
            {
                szResultName = szResultName.Replace(c, '_');
            }
            return szResultName;
        }

        /// <summary>
        /// Depth-first over checked children: checked folders are walked recursively and checked
        /// files are downloaded in order, one at a time. The remote address is the file node's
        /// FullPath, built from the root URL and node names with the tree's '/' separator. The
        /// local folder is the parent's FullPath with the root segment turned into a folder name.
        /// </summary>
        private void DownloadFileFromTreeNode(TreeNode treeNode)
        {
            if (isDownload == false) return;

            for (int i = 0; i < treeNode.Nodes.Count; i++)
            {
                if (treeNode.Nodes[i].Checked == true) // 체크가 되어있는가?
                {
                    if (((CFileInfo)treeNode.Nodes[i].Tag).isFolder) // 체크가 되어있다면 파일인지 폴더인지확인
                    {
                        DownloadFileFromTreeNode(treeNode.Nodes[i]); // 폴더이면 하위까지 탐색해서 다운로드
                    }
                    else
                    {
                        // 최상위 베리즈명을 가져온다
                        string rootNodeName = GetRootNodeName(treeNode.Nodes[i]);

                        // 다운로드할 폴더 주소를 구한다.
                        string SavePath = treeNode.Nodes[i].Parent.FullPath.Replace(rootNodeName, VaildFileNameToSafeFileName(rootNodeName));
                        // Example: parent path a:/b/c under root a:/b becomes a__b/c and then
                        // a__b\c, which Path.Combine places under szCurrentPath.
                        SavePath = SavePath.Replace('/', '\\');

                        // 저장 위치가 실행 폴더 밖이면 건너뛴다
                        string szSaveFolder;
                        string szSaveFileName = ((CFileInfo)treeNode.Nodes[i].Tag).szFileName;
                        // Both the folder and the full file path must resolve inside
                        // szCurrentPath; a name whose .. segments climb out, or that holds a
                        // character a local path cannot, is skipped without a download and is not
                        // counted on the total bar.
                        try
                        {
                            szSaveFolder = Path.Combine(szCurrentPath, SavePath);
                            if (!IsInsideFolder(szSaveFolder, szCurrentPath) || !IsInsideFolder(szSaveFolder + "\\" + szSaveFileName, szCurrentPath)) continue;
                        }
                        catch (Exception) { continue; }

                        // Repeats the same file until the completion handler reports success; a
                        // cancel wakes the wait with isDownload false, so the method returns
                        // instead of looping.
                        do
                        {
                            // 다운로드
                            DownloadFile(treeNode.Nodes[i].FullPath, szSaveFileName, szSaveFolder);
                            hEvent.WaitOne(); // 상대방이 신호를 명시적으로 보낼때까지 대기한다
                            // Checked straight after waking because a cancel's Set carries no
                            // result, and isSuccess may still hold an earlier attempt's value.
                            if (isDownload == false) return;
                        } while (isSuccess == false); // 실패할경우 다운로드 유요할 때까지 무한반복한다(프록시 차단, PC 렉등으로 실패할 수 있다)
                    }
                }
            }
        }

        /// <summary>
        /// Walks the checked top-level nodes on the worker thread. When the walk ends, whether it
        /// finished or was cancelled, it clears isDownload and returns the controls and labels to
        /// idle.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            for (int i = 0; i < treeView_BerryzInfo.Nodes.Count; i++)
            {
                // Lets a cancel stop the run between roots as well as inside a walk.
                if (isDownload == false) break;
                
                if (treeView_BerryzInfo.Nodes[i].Checked == true)   // 체크가 되어있는가?
                {
                    DownloadFileFromTreeNode(treeView_BerryzInfo.Nodes[i]);
                }
            }
            
            isDownload = false;
         
            // 다운로드 완료후 초기화
            Invoke((MethodInvoker)delegate
            {
                button_Down.Enabled = true;
                button_Down.Text = "선택한 항목 다운로드";
                button_BerryzInfo.Enabled = true;
                treeView_BerryzInfo.Enabled = true;
                textBox_BerryzUrl.Enabled = true;

                label_RecvByte.Text = "0/0";
                label_FileName.Text = "다운로드 대기중";
                label_DownPercent.Text = "0%";
                label_Total.Text = "0/0";
                progressBar_File.Value = 0;
                progressBar_Total.Value = 0;
            });
        }

        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // 트리 모두 삭제
            treeView_BerryzInfo.Nodes.Clear();
        }

        /// <summary>
        /// Closing is refused while isDownload is set, so a run must be cancelled first.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (isDownload)
            {
                MessageBox.Show("다운로드를 먼저 중지해주세요", "경고", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
            }
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://author-blog.example/");
        }

        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {

        }

        /// <summary>
        /// Sets Check on every descendant, depth first, leaving the node itself to the caller. Each
        /// assignment raises AfterCheck, which also updates ancestors and the total label.
        /// </summary>
        private void RecursiveCheck(TreeNode treeNode, bool Check)
        {
            for (int i = 0; i < treeNode.Nodes.Count; i++)
            {
                treeNode.Nodes[i].Checked = Check;
                RecursiveCheck(treeNode.Nodes[i], Check);
            }
        }

        private void 하위항목모두선택ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // SelectedNode comes from the right-click in treeView_BerryzInfo_MouseDown, which
            // disables these items when no node is under the cursor.
            TreeNode treeNode = this.treeView_BerryzInfo.SelectedNode;
            treeNode.Checked = true;
            RecursiveCheck(treeNode, true);
        }

        private void 하위항목모두해제ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TreeNode treeNode = this.treeView_BerryzInfo.SelectedNode;
            treeNode.Checked = false;
            RecursiveCheck(treeNode, false);
        }

        /// <summary>
        /// Replaces the selected folder's children with a full recursive fetch from its FullPath,
        /// which is its URL. The fetch completes before the old children are cleared, so a failed
        /// fetch is shown as an error and changes nothing, and an empty listing leaves the folder
        /// empty with a warning.
        /// </summary>
        private void 하위모든노드탐색ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("모든 하위 노드를 탐색하는것은 오랜 시간이 걸릴 수 있습니다 \r\n탐색하겟습니까?", "알림", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;

            TreeNode treeNode = this.treeView_BerryzInfo.SelectedNode;
            CFileInfo fileInfo = (CFileInfo)treeNode.Tag;

            if (!fileInfo.isFolder)
            {
                MessageBox.Show("폴더가 아닙니다", "경고", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            TreeNode ChildberryzNode;
            try
            {
                ChildberryzNode = GetBerryzTree(treeNode.FullPath, treeNode.Text, true);
            }
            catch (Exception ex)
            {
                // Nothing is cleared yet, so a failed fetch leaves the folder as it was.
                MessageBox.Show(ex.Message, "에러", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // 트리항목 삭제 (초기화)
            treeNode.Nodes.Clear();
            // 하위 항목이 있는지 체크
            if (ChildberryzNode.Nodes.Count == 0)
            {
                MessageBox.Show("아무 파일도 존재하지 않습니다", "경고", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // 탐색해서 나온 하위항목 추가
            for (int i = 0; i < ChildberryzNode.Nodes.Count; i++)
            {
                treeNode.Nodes.Add(ChildberryzNode.Nodes[i]);
            }
        }

        /// <summary>
        /// Same as the full search but one level deep: subfolders come back empty and can be
        /// searched in turn.
        /// </summary>
        private void 하위노드탐색ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TreeNode treeNode = this.treeView_BerryzInfo.SelectedNode;
            CFileInfo fileInfo = (CFileInfo)treeNode.Tag;

            if (!fileInfo.isFolder)
            {
                MessageBox.Show("폴더가 아닙니다", "경고", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            TreeNode ChildberryzNode;
            try
            {
                ChildberryzNode = GetBerryzTree(treeNode.FullPath, treeNode.Text);
            }
            catch (Exception ex)
            {
                // Nothing is cleared yet, so a failed fetch leaves the folder as it was.
                MessageBox.Show(ex.Message, "에러", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // 트리항목 삭제 (초기화)
            treeNode.Nodes.Clear();
            // 하위 항목이 있는지 체크
            if (ChildberryzNode.Nodes.Count == 0)
            {
                MessageBox.Show("아무 파일도 존재하지 않습니다", "경고", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // 탐색해서 나온 하위항목 추가
            for (int i = 0; i < ChildberryzNode.Nodes.Count; i++)
            {
                treeNode.Nodes.Add(ChildberryzNode.Nodes[i]);
            }
        }

        /// <summary>
        /// A right-click moves the selection to the node under the cursor, or to null over empty
        /// space, so the menu handlers act on that node. The node commands are disabled when there
        /// is none, while the clear-all item stays enabled.
        /// </summary>
        private void treeView_BerryzInfo_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (treeView_BerryzInfo.GetNodeAt(e.Location) != null)
                {
                    하위항목모두선택ToolStripMenuItem.Enabled = true;
                    하위항목모두해제ToolStripMenuItem.Enabled = true;
                    하위모든노드탐색ToolStripMenuItem.Enabled = true;
                    하위노드탐색ToolStripMenuItem.Enabled = true;
                }
                else
                {
                    하위항목모두선택ToolStripMenuItem.Enabled = false;
                    하위항목모두해제ToolStripMenuItem.Enabled = false;
                    하위모든노드탐색ToolStripMenuItem.Enabled = false;
                    하위노드탐색ToolStripMenuItem.Enabled = false;
                }
                treeView_BerryzInfo.SelectedNode = treeView_BerryzInfo.GetNodeAt(e.Location);
            }
        }
    }

    /// <summary>
    /// Per-entry data kept in each node's Tag: the link address, name, size and date text from the
    /// listing row, and whether an empty size marked it a folder. Every node GetBerryzTree creates
    /// carries one, which the casts in the tree walks and menu handlers rely on.
    /// </summary>
    class CFileInfo
    {
        public string szURL;
        public string szFileName;
        public string szFileSize;
        public string szFileDate;
        public bool isFolder;

        public CFileInfo(string szURL, string szFileName, string szFileSize, string szFileDate, bool isFolder)
        {
            this.szURL = szURL;
            this.szFileName = szFileName;
            this.szFileSize = szFileSize;
            this.szFileDate = szFileDate;
            this.isFolder = isFolder;
        }
    }
}
