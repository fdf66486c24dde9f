/*
 * Event argument types for a list-style view. One reports an item index and whether its image was
 * clicked. One extends a drag event with a drop index, a center flag and a settable dragging
 * state. One carries selected indices for starting a drag, with data and effect left open to be
 * set. One carries selected ACFile items, with a context menu left open to be set.
 */
namespace AssistCollector
{
    public class ACViewEventArgs : System.EventArgs
    {
        private int index;
        private bool imageClicked;

        public int Index
        {
            get
            {
                return index;
            }
        }

        public bool ImageClicked
        {
            get
            {
                return imageClicked;
            }
        }

        /// <summary>
        /// ImageClicked defaults to false, so this overload suits clicks that did not land on the
        /// image.
        /// </summary>
        public ACViewEventArgs(int index)
        {
            this.index = index;
            this.imageClicked = false;
        }

        public ACViewEventArgs(int index, bool imageClicked)
        {
            this.index = index;
            this.imageClicked = imageClicked;
        }
    }

    public class ACViewDragEventArgs : System.Windows.Forms.DragEventArgs
    {
        private int dropIndex;
        private bool blCenter;

        public int DropIndex
        {
            get
            {
                return dropIndex;
            }
        }

        public bool BlCenter
        {
            get
            {
                return blCenter;
            }
        }

        public int DraggingState { get; set; }

        /// <summary>
        /// Every field of the incoming drag event is passed to the base constructor, so the new
        /// object reports the same data, keys, position and effects. DraggingState starts at 0.
        /// </summary>
        public ACViewDragEventArgs(System.Windows.Forms.DragEventArgs args, int index, bool blCenter)
                : base(args.Data, args.KeyState, args.X, args.Y, args.AllowedEffect, args.Effect)
        {
            this.dropIndex = index;
            this.blCenter = blCenter;
            this.DraggingState = 0;
        }
    }

    public class ACViewDragAndDropEventArgs : System.EventArgs
    {
        private int[] indexArray;

        public int[] IndexArray
        {
            get
            {
                return indexArray;
            }
        }

        public System.Windows.Forms.DataObject DragData { get; set; }

        public System.Windows.Forms.DragDropEffects Effect { get; set; }

        /// <summary>
        /// The array reference is stored as given. DragData starts null and Effect starts as None
        /// until someone assigns them.
        /// </summary>
        public ACViewDragAndDropEventArgs(int[] indexArray)
        {
            this.indexArray = indexArray;
            this.DragData = null;
            this.Effect = System.Windows.Forms.DragDropEffects.None;
        }
    }

    public class ACViewMenuRequestEventArgs : System.EventArgs
    {
        private ACFile[] selectedACFiles;

        public ACFile[] SelectedACFiles
        {
            get
            {
                return selectedACFiles;
            }
        }

        public System.Windows.Forms.ContextMenuStrip ContextMenuStrip { get; set; }

        /// <summary>
        /// ContextMenuStrip stays null unless it is assigned after construction.
        /// </summary>
        public ACViewMenuRequestEventArgs(ACFile[] acFiles)
        {
            this.selectedACFiles = acFiles;
        }
    }
}
