/*
 * Collects file-selection conditions: an extension choice, a subfolder flag, excluded folder and
 * file text, and optionally a tag list. On load the controls are filled from ResMgr.Params, the
 * extension list is seeded with defaults when it is empty, and "*" is appended as a wildcard
 * entry. OK writes the values back to ResMgr.Params and closes with DialogResult.OK, while Cancel
 * saves nothing. Tags live in exInfo, are edited through a WndInputTagLInes dialog, and are loaded
 * and saved only while TagEnabled is true.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
namespace AssistCollector
{
    /// <summary>
	/// ファイル選択条件を入力するWindowクラスです。除外条件やタグを入力できます
	/// </summary>    
    public partial class WndSelectFile : Form
    {
        public string[] TagArray
        {
            get { return exInfo.TagLines; }
        }
        public bool TagEnabled
        {
            // Reports only the checkbox's state, while the setter enables or disables all three
            // tag controls together.
            get { return chkAddTag.Enabled; }
            set
            {
                chkAddTag.Enabled = value;
                txtAddTag.Enabled = value;
                btnAddTag.Enabled = value;
            }
        }
        /// <summary>
        /// Working tag set for this dialog: filled from params on load and replaced when the tag
        /// dialog returns OK.
        /// </summary>
        ACFileExInfo exInfo = new ACFileExInfo();
        /// <summary>
        /// ファイル選択Windowのコンストラクタです
        /// </summary>
        public WndSelectFile()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Windowイベントのハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>        
        private void WndSelectExtension_Load(object sender, EventArgs e)
        {
            Text = ResMgr.Msgs.M00045;
            btnCancel.Text = ResMgr.Msgs.M00501;
            btnOK.Text = ResMgr.Msgs.M00500;
            lblExts.Text = ResMgr.Msgs.M00520;
            chkSubFolder.Text = ResMgr.Msgs.M00046;
            label1.Text = ResMgr.Msgs.M0054A;
            label2.Text = ResMgr.Msgs.M0055A;
            chkAddTag.Text = ResMgr.Msgs.M0055B;
            btnAddTag.Text = ResMgr.Msgs.M00550;
            {//このデフォルト拡張子の初期化は、拡張子のコレクションが0件の時のみ実行する
                // Seeding only on an empty list keeps extensions the user has already registered.
                if (ResMgr.Params.ManRegExtList.Count == 0)
                { //デフォルト拡張子
                    ResMgr.Params.ManRegExtList.Regist("jpeg;jpg;gif;png;bmp;tiff;tif;mpeg;mpg;avi;mp4;mp3;wmv;wma;wm;asf;asx;flv;swf;zip;rm;ram;rmvb;ra;mov;3gp;3g2;m4v;m4a;m2v;midi;mid;wav;wave;fll;264;h264;ts;m2t;m2ts;vob");
                }//ここまで
                //初期値として登録されている拡張子をコンボボックスに入れて初期化する
                cmbExts.Items.AddRange(ResMgr.Params.ManRegExtList.ToArray());
                //ワイルドカード拡張子をコンボに追加する
                cmbExts.Items.Add("*");
            }
            // Index 0 is always valid because "*" was just added, even if the registered list is
            // empty.
            cmbExts.SelectedIndex = 0;//最初の行を選択
            txtExceptionFolder.Text = ResMgr.Params.ExceptionFolders;
            txtExceptionFile.Text = ResMgr.Params.ExceptionFiles;
            chkSubFolder.Checked = ResMgr.Params.WndSelectFileChkSubFolder;

            // TagEnabled is read at load time, so callers must set it before showing the form.
            if (TagEnabled)//タグ入力可能の場合
            {
				// A change in Checked raises CheckedChanged, which syncs the text box and button
				// with it.
				chkAddTag.Checked = ResMgr.Params.WndSelectFileChkAddTags;
				exInfo.Tags = ResMgr.Params.WndSelectFileAddTags;
				txtAddTag.Text = exInfo.GetTagString(",");
            }
        }
        /// <summary>
        /// OKボタン押下時のイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            ResMgr.Params.ExceptionFolders = txtExceptionFolder.Text;
			ResMgr.Params.ExceptionFiles = txtExceptionFile.Text;
            ResMgr.Params.WndSelectFileChkSubFolder = chkSubFolder.Checked;
			if (TagEnabled)//タグ入力可能の場合
			{
				ResMgr.Params.WndSelectFileChkAddTags = chkAddTag.Checked;
				// The tags are saved whether or not the checkbox is checked.
				ResMgr.Params.WndSelectFileAddTags = exInfo.Tags;
			}
			DialogResult = DialogResult.OK;
			Close();
        }
        private void chkAddTag_CheckedChanged(object sender, EventArgs e)
        {
			txtAddTag.Enabled = chkAddTag.Checked;
			btnAddTag.Enabled = chkAddTag.Checked;
        }
        private void btnAddTag_Click(object sender, EventArgs e)
        {
            try
            {
                using (WndInputTagLInes f = new WndInputTagLInes())
                {
					f.RewriteOnly = true;
					f.TagLines = exInfo.TagLines;
                    // Tag changes are applied only when the dialog returns OK.
                    if (f.ShowDialog() == DialogResult.OK)
                    {
						exInfo.TagLines = f.TagLines;
						txtAddTag.Text = exInfo.GetTagString(",");
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and shown, and the form stays open.
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);
                MessageBox.Show(this, ResMgr.Msgs.M00026,ResMgr.ACAplName,MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
        }
    }
}
