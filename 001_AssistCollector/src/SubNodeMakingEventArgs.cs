/*
 * Declares the handler delegate and the argument type for the sub-node making event. The arguments
 * carry the nodes to work on and an Always flag, both fixed at construction.
 */
using System;
using System.Collections;

namespace AssistCollector
{
    /// <summary>
    /// サブノード作成イベント
    /// </summary>
    public delegate void SubNodeMakingHandler(object sender, SubNodeMakingEventArgs e);

    /// <summary>
    /// サブノード作成の引数
    /// </summary>
    public class SubNodeMakingEventArgs : EventArgs
    {
        private IEnumerable nodes;
        private bool always;

        public IEnumerable Nodes { get { return nodes; } }
        public bool Always { get { return always; } }

        public SubNodeMakingEventArgs(IEnumerable nodes, bool always)
        {
            this.nodes = nodes;
            this.always = always;
        }
    }
}
