/*
 * Shows a docked two-column list of one file's properties: name, folder, size, creation and
 * registration dates, then the extended-info items and tags. SetACFile rebuilds the whole list
 * each time it is called. If extended info is not yet gathered, it asks the thumbnail manager for
 * it; the manager's later notification calls SetACFile again to fill the list in. Load subscribes
 * to file-change and thumbnail notifications and keeps the thumbnail cache id, which FormClosed
 * passes back to release the subscription. Mouse enter and leave on the list are passed on as this
 * window's own events.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace AssistCollector
{
    /// <summary>
    /// ファイルプロパティウインドウ
    /// 選択ファイルの基本情報、拡張情報（ACFile.GetExInfoItem）、タグを一覧で表示する
    /// </summary>
    public class WndFileProperty : ACDockPanel
    {
        /// <summary>
        /// Raised with the list view as sender when the pointer enters or leaves the list.
        /// </summary>
        public event EventHandler ACMouseEnter;
        public event EventHandler ACMouseLeave;

        /// <summary>項目名と値の一覧</summary>
        private ListView lvProperty;

        /// <summary>表示中のファイル</summary>
        private ACFile acFile;

        /// <summary>サムネイル（拡張情報取得）通知の利用者ID</summary>
        private int thumbCacheId;

        /// <summary>
        /// Only builds the list here; the notification subscriptions are made in Load, not in the
        /// constructor.
        /// </summary>
        public WndFileProperty()
        {
            this.Text = ResMgr.Msgs.M0052E;     //ファイル情報
            this.Icon = ResMgr.InfoIcon16;

            lvProperty = new ListView();
            lvProperty.Dock = DockStyle.Fill;
            lvProperty.View = View.Details;
            lvProperty.FullRowSelect = true;
            lvProperty.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            lvProperty.Columns.Add(ResMgr.Msgs.M00511, 100);    //名前
            lvProperty.Columns.Add(ResMgr.Msgs.M00512, 400);    //詳細
            lvProperty.MouseEnter += new EventHandler(lvProperty_MouseEnter);
            lvProperty.MouseLeave += new EventHandler(lvProperty_MouseLeave);
            this.Controls.Add(lvProperty);

            this.Load += new EventHandler(WndFileProperty_Load);
            this.FormClosed += new FormClosedEventHandler(WndFileProperty_FormClosed);
        }

        /// <summary>
        /// 表示するファイルを設定する（null は表示なし）
        /// </summary>
        public void SetACFile(ACFile acFile)
        {
            this.acFile = acFile;
            // EndUpdate sits in finally, so the early return for null still ends the update and
            // the list repaints empty.
            lvProperty.BeginUpdate();
            try
            {
                lvProperty.Items.Clear();
                // With null the field is null too, so later change and thumbnail notifications are
                // ignored until a new file is set.
                if (acFile == null) return;

                // 拡張情報が未取得なら取得を要求する（取得後の通知で表示し直す）
                if (!acFile.IsDone(ACFileStatus.ExInfo))
                {
                    // The rows below may show incomplete extended info for now; the GleanExInfo
                    // notification triggers a rebuild once gathering finishes.
                    ResMgr.ACThumbMgr.ReqGleanExInfo(acFile);
                }
                ACFileComInfo comInfo = acFile.GetComInfo();
                ACFileExInfo exInfo = acFile.GetExInfo();
                addItem(ResMgr.Msgs.M00526, acFile.Name);                               //ファイル名
                addItem(ResMgr.Msgs.M00540, Path.GetDirectoryName(acFile.FullPath));    //パス名
                addItem(ResMgr.Msgs.M00528, acFile.Size.ToString("#,0"));               //サイズ
                addItem(ResMgr.Msgs.M00529, comInfo.CreationDate.ToString());           //作成日時
                addItem(ResMgr.Msgs.M0052A, comInfo.RegistrationDate.ToString());       //登録日時

                string itemName;
                string itemValue;
                // Asks for items by index until GetExInfoItem returns false; for example, true for
                // 0 and 1 and false for 2 adds two rows.
                for (int i = 0; acFile.GetExInfoItem(exInfo, i, out itemName, out itemValue); i++)
                {
                    addItem(itemName, itemValue);
                }

                // タグは１行に１つ
                string name = ResMgr.Msgs.M0052B;                                       //タグ
                // Only the first tag row carries the label; tags A and B give rows (M0052B text,
                // A) and ("", B).
                foreach (string tag in exInfo.TagLines)
                {
                    addItem(name, tag);
                    name = "";
                }
            }
            finally
            {
                lvProperty.EndUpdate();
            }
        }

        private void addItem(string name, string value)
        {
            lvProperty.Items.Add(new ListViewItem(new string[] { name, value }));
        }

        /// <summary>
        /// 表示中ファイルの変更・削除を反映する
        /// </summary>
        private void ACFileChanged(object sender, ACFileChangeEventArgs e)
        {
            // Reacts only when the event's file is the same object as the one shown.
            if (acFile == null || e.ACFile != acFile) return;

            // Change redraws from the same object, Remove clears the list, and any other action is
            // ignored.
            if (e.Action == ACAction.Change)
            {
                SetACFile(acFile);
            }
            else if (e.Action == ACAction.Remove)
            {
                SetACFile(null);
            }
        }

        /// <summary>
        /// 表示中ファイルの拡張情報が取得されたら表示し直す（サムネイル作成時にも取得される）
        /// </summary>
        private void ACThumbMgr_ACThumbChanged(object sender, ACThumbChangeEventArgs e)
        {
            // Only the first element of ACFileArray is compared with the shown file.
            if (acFile != null && (e.Action == ACThumbAction.GleanExInfo || e.Action == ACThumbAction.ThumbCreate)
                && e.ACFileArray[0] == acFile)
            {
                SetACFile(acFile);
            }
        }

        private void WndFileProperty_Load(object sender, EventArgs e)
        {
            ResMgr.ACFileMgr.RegistACFileChangeEvent(new ACFileChangedEvent(ACFileChanged));
            // The returned id is kept because CloseThumbCache needs it when the window closes.
            thumbCacheId = ResMgr.ACThumbMgr.OpenThumbCache(0, new ACThumbChanged(ACThumbMgr_ACThumbChanged));
        }

        private void WndFileProperty_FormClosed(object sender, FormClosedEventArgs e)
        {
            ResMgr.ACFileMgr.UnRegistACFileChangeEvent(new ACFileChangedEvent(ACFileChanged));
            ResMgr.ACThumbMgr.CloseThumbCache(thumbCacheId, new ACThumbChanged(ACThumbMgr_ACThumbChanged));
        }

        private void lvProperty_MouseEnter(object sender, EventArgs e)
        {
            // The event is null when nothing is subscribed, so it is checked before being raised.
            if (ACMouseEnter != null)
            {
                ACMouseEnter(sender, e);
            }
        }

        private void lvProperty_MouseLeave(object sender, EventArgs e)
        {
            if (ACMouseLeave != null)
            {
                ACMouseLeave(sender, e);
            }
        }
    }
}
