using System;
using WeifenLuo.WinFormsUI.Docking;

namespace AssistCollector
{
    /// <summary>
    /// ドッキングウインドウ基底クラス
    /// </summary>
    public class ACDockPanel : DockContent
    {
        /// <summary>
        /// ウインドウ情報取得
        /// </summary>
        /// <param name="wndId">取得対象ウインドウID</param>
        /// <returns>ウインドウ情報</returns>
        public virtual ACWndInfo GetACWndInfo(int wndId)
        {
            throw new NotImplementedException();
        }
    }
}
