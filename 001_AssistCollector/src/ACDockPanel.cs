using System;
using WeifenLuo.WinFormsUI.Docking;

namespace AssistCollector
{
    /// <summary>
    /// ドッキングウインドウ基底クラス
    /// </summary>
    public class ACDockPanel : DockContent
    {
        /// <summary>保存時のウインドウID（レイアウトファイルでのこのウインドウの名前）</summary>
        private int wndId;

        /// <summary>
        /// ウインドウ情報取得
        /// </summary>
        /// <param name="wndId">取得対象ウインドウID</param>
        /// <returns>ウインドウ情報</returns>
        public virtual ACWndInfo GetACWndInfo(int wndId)
        {
            // The id is the window's position in the saved info list; the layout file names the
            // window by it, and WindowMgr finds the info again from that name on the next start.
            this.wndId = wndId;
            return new ACWndInfo(this.GetType());
        }

        protected override string GetPersistString()
        {
            return wndId.ToString();
        }
    }
}
