namespace 베리즈다운
{
    partial class Form1
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.Label label2;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.button_BerryzInfo = new System.Windows.Forms.Button();
            this.progressBar_File = new System.Windows.Forms.ProgressBar();
            this.label_DownPercent = new System.Windows.Forms.Label();
            this.textBox_BerryzUrl = new System.Windows.Forms.TextBox();
            this.label_FileName = new System.Windows.Forms.Label();
            this.treeView_BerryzInfo = new System.Windows.Forms.TreeView();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.하위노드탐색ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.하위모든노드탐색ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.하위항목모두선택ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.하위항목모두해제ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.progressBar_Total = new System.Windows.Forms.ProgressBar();
            this.label_Total = new System.Windows.Forms.Label();
            this.button_Down = new System.Windows.Forms.Button();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.label_RecvByte = new System.Windows.Forms.Label();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            label2 = new System.Windows.Forms.Label();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(12, 16);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(52, 12);
            label2.TabIndex = 10;
            label2.Text = "서버URL";
            // 
            // button_BerryzInfo
            // 
            this.button_BerryzInfo.Location = new System.Drawing.Point(351, 13);
            this.button_BerryzInfo.Name = "button_BerryzInfo";
            this.button_BerryzInfo.Size = new System.Drawing.Size(145, 21);
            this.button_BerryzInfo.TabIndex = 1;
            this.button_BerryzInfo.Text = "베리즈 정보 가져오기";
            this.button_BerryzInfo.UseVisualStyleBackColor = true;
            this.button_BerryzInfo.Click += new System.EventHandler(this.button1_Click);
            // 
            // progressBar_File
            // 
            this.progressBar_File.Location = new System.Drawing.Point(12, 69);
            this.progressBar_File.Name = "progressBar_File";
            this.progressBar_File.Size = new System.Drawing.Size(413, 23);
            this.progressBar_File.TabIndex = 1;
            // 
            // label_DownPercent
            // 
            this.label_DownPercent.AutoSize = true;
            this.label_DownPercent.Font = new System.Drawing.Font("맑은 고딕", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.label_DownPercent.Location = new System.Drawing.Point(431, 71);
            this.label_DownPercent.Name = "label_DownPercent";
            this.label_DownPercent.Size = new System.Drawing.Size(33, 21);
            this.label_DownPercent.TabIndex = 2;
            this.label_DownPercent.Text = "0%";
            // 
            // textBox_BerryzUrl
            // 
            this.textBox_BerryzUrl.Location = new System.Drawing.Point(70, 13);
            this.textBox_BerryzUrl.Name = "textBox_BerryzUrl";
            this.textBox_BerryzUrl.Size = new System.Drawing.Size(275, 21);
            this.textBox_BerryzUrl.TabIndex = 0;
            // 
            // label_FileName
            // 
            this.label_FileName.Location = new System.Drawing.Point(12, 95);
            this.label_FileName.Name = "label_FileName";
            this.label_FileName.Size = new System.Drawing.Size(262, 12);
            this.label_FileName.TabIndex = 4;
            this.label_FileName.Text = "다운로드 대기중";
            // 
            // treeView_BerryzInfo
            // 
            this.treeView_BerryzInfo.CheckBoxes = true;
            this.treeView_BerryzInfo.ContextMenuStrip = this.contextMenuStrip1;
            this.treeView_BerryzInfo.HotTracking = true;
            this.treeView_BerryzInfo.ImageIndex = 0;
            this.treeView_BerryzInfo.ImageList = this.imageList1;
            this.treeView_BerryzInfo.Location = new System.Drawing.Point(12, 150);
            this.treeView_BerryzInfo.Name = "treeView_BerryzInfo";
            this.treeView_BerryzInfo.PathSeparator = "/";
            this.treeView_BerryzInfo.SelectedImageIndex = 0;
            this.treeView_BerryzInfo.ShowNodeToolTips = true;
            this.treeView_BerryzInfo.Size = new System.Drawing.Size(484, 389);
            this.treeView_BerryzInfo.TabIndex = 3;
            this.treeView_BerryzInfo.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeView_BerryzInfo_AfterCheck);
            this.treeView_BerryzInfo.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeView_BerryzInfo_MouseDown);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.하위노드탐색ToolStripMenuItem,
            this.하위모든노드탐색ToolStripMenuItem,
            this.toolStripSeparator2,
            this.하위항목모두선택ToolStripMenuItem,
            this.하위항목모두해제ToolStripMenuItem,
            this.toolStripSeparator1,
            this.toolStripMenuItem1});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(183, 148);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // 하위노드탐색ToolStripMenuItem
            // 
            this.하위노드탐색ToolStripMenuItem.Name = "하위노드탐색ToolStripMenuItem";
            this.하위노드탐색ToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.하위노드탐색ToolStripMenuItem.Text = "하위 노드 탐색";
            this.하위노드탐색ToolStripMenuItem.Click += new System.EventHandler(this.하위노드탐색ToolStripMenuItem_Click);
            // 
            // 하위모든노드탐색ToolStripMenuItem
            // 
            this.하위모든노드탐색ToolStripMenuItem.Name = "하위모든노드탐색ToolStripMenuItem";
            this.하위모든노드탐색ToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.하위모든노드탐색ToolStripMenuItem.Text = "모든 하위 노드 탐색";
            this.하위모든노드탐색ToolStripMenuItem.Click += new System.EventHandler(this.하위모든노드탐색ToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(179, 6);
            // 
            // 하위항목모두선택ToolStripMenuItem
            // 
            this.하위항목모두선택ToolStripMenuItem.Name = "하위항목모두선택ToolStripMenuItem";
            this.하위항목모두선택ToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.하위항목모두선택ToolStripMenuItem.Text = "하위 항목 모두 선택";
            this.하위항목모두선택ToolStripMenuItem.Click += new System.EventHandler(this.하위항목모두선택ToolStripMenuItem_Click);
            // 
            // 하위항목모두해제ToolStripMenuItem
            // 
            this.하위항목모두해제ToolStripMenuItem.Name = "하위항목모두해제ToolStripMenuItem";
            this.하위항목모두해제ToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.하위항목모두해제ToolStripMenuItem.Text = "하위 항목 모두 해제";
            this.하위항목모두해제ToolStripMenuItem.Click += new System.EventHandler(this.하위항목모두해제ToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(179, 6);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(182, 22);
            this.toolStripMenuItem1.Text = "모든 트리 삭제";
            this.toolStripMenuItem1.Click += new System.EventHandler(this.toolStripMenuItem1_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "server.ico");
            this.imageList1.Images.SetKeyName(1, "Folder.ico");
            this.imageList1.Images.SetKeyName(2, "File.ico");
            // 
            // progressBar_Total
            // 
            this.progressBar_Total.Location = new System.Drawing.Point(12, 40);
            this.progressBar_Total.Name = "progressBar_Total";
            this.progressBar_Total.Size = new System.Drawing.Size(413, 23);
            this.progressBar_Total.TabIndex = 6;
            // 
            // label_Total
            // 
            this.label_Total.AutoSize = true;
            this.label_Total.Font = new System.Drawing.Font("맑은 고딕", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.label_Total.Location = new System.Drawing.Point(431, 42);
            this.label_Total.Name = "label_Total";
            this.label_Total.Size = new System.Drawing.Size(35, 21);
            this.label_Total.TabIndex = 7;
            this.label_Total.Text = "0/0";
            // 
            // button_Down
            // 
            this.button_Down.Location = new System.Drawing.Point(12, 110);
            this.button_Down.Name = "button_Down";
            this.button_Down.Size = new System.Drawing.Size(484, 34);
            this.button_Down.TabIndex = 2;
            this.button_Down.Text = "선택한 항목 다운로드";
            this.button_Down.UseVisualStyleBackColor = true;
            this.button_Down.Click += new System.EventHandler(this.button_Down_Click);
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            // 
            // label_RecvByte
            // 
            this.label_RecvByte.Location = new System.Drawing.Point(280, 95);
            this.label_RecvByte.Name = "label_RecvByte";
            this.label_RecvByte.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.label_RecvByte.Size = new System.Drawing.Size(145, 12);
            this.label_RecvByte.TabIndex = 9;
            this.label_RecvByte.Text = "0";
            this.label_RecvByte.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new System.Drawing.Point(261, 542);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(235, 12);
            this.linkLabel1.TabIndex = 11;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "만든이: http://author-blog.example/";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(508, 559);
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(label2);
            this.Controls.Add(this.label_RecvByte);
            this.Controls.Add(this.button_Down);
            this.Controls.Add(this.label_Total);
            this.Controls.Add(this.progressBar_Total);
            this.Controls.Add(this.treeView_BerryzInfo);
            this.Controls.Add(this.label_FileName);
            this.Controls.Add(this.textBox_BerryzUrl);
            this.Controls.Add(this.label_DownPercent);
            this.Controls.Add(this.progressBar_File);
            this.Controls.Add(this.button_BerryzInfo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.Text = "베리즈 다운로더";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button button_BerryzInfo;
        private System.Windows.Forms.ProgressBar progressBar_File;
        private System.Windows.Forms.Label label_DownPercent;
        private System.Windows.Forms.TextBox textBox_BerryzUrl;
        private System.Windows.Forms.Label label_FileName;
        private System.Windows.Forms.TreeView treeView_BerryzInfo;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ProgressBar progressBar_Total;
        private System.Windows.Forms.Label label_Total;
        private System.Windows.Forms.Button button_Down;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.Label label_RecvByte;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.ToolStripMenuItem 하위항목모두선택ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 하위항목모두해제ToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem 하위모든노드탐색ToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem 하위노드탐색ToolStripMenuItem;
    }
}
