/*
 * Extends ListView with two native list-view calls: a write-only property that sets a background
 * image from a path or URL, and a hit test that turns a point into row and column indexes. The
 * setter copies a native struct and its string into unmanaged memory, sends it to the control,
 * then frees both buffers. The hit test finds the row with GetItemAt, then asks the control for
 * each later column's rectangle in turn. Both read Handle, which creates the native window if it
 * does not exist yet.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace nsBgListView
{
    public class BgListView : ListView
    {
        #region Fields /////////////////////////////////////////////////////////

        /// <summary>
        /// Sequential Unicode layout matches the native LVBKIMAGE, so pszImage must point at a
        /// UTF-16 string.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        struct LVBKIMAGE
        {
            public ListViewBkImageFlags ulFlags;
            public IntPtr hbm;
            public IntPtr pszImage;
            public int cchImageMax;
            public int xOffsetPercent;
            public int yOffsetPercent;
        }

        [Flags]
        enum ListViewBkImageFlags
        {
            LVBKIF_SOURCE_NONE      = 0x00000000,
            LVBKIF_SOURCE_HBITMAP   = 0x00000001,
            LVBKIF_SOURCE_URL       = 0x00000002,
            LVBKIF_SOURCE_MASK      = 0x00000003,
            LVBKIF_STYLE_NORMAL     = 0x00000000,
            LVBKIF_STYLE_TILE       = 0x00000010,
            LVBKIF_STYLE_MASK       = 0x00000010,
            LVBKIF_FLAG_TILEOFFSET  = 0x00000100,
            LVBKIF_TYPE_WATERMARK   = 0x10000000
        }

        private enum Messages
        {
            LVM_FIRST = 0x1000,
            LVM_SETBKIMAGEW = (LVM_FIRST + 138),
            LVM_GETBKIMAGEW = (LVM_FIRST + 139),
            LVM_DELETEALLITEMS = (LVM_FIRST + 9)
        }

        #endregion /////////////////////////////////////////////////////////////

        #region Interface ////////////////////////////////////////////////////////////

        public string MyBackgroundImage
        {
            set
            {
                LVBKIMAGE lv    = new LVBKIMAGE();
                // With the URL source flag, the control reads the image from pszImage, and offsets
                // of 100 percent place it against the right and bottom edges.
                lv.ulFlags      = ListViewBkImageFlags.LVBKIF_SOURCE_URL;
                lv.xOffsetPercent = 100;
                lv.yOffsetPercent = 100;
                lv.pszImage     = Marshal.StringToHGlobalUni(value);
                IntPtr ptrBG    = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(LVBKIMAGE)));

                Marshal.StructureToPtr(lv, ptrBG, false);
                Message msg = Message.Create(this.Handle, (int)Messages.LVM_SETBKIMAGEW, IntPtr.Zero, ptrBG);
                // DefWndProc hands the message straight to the native window procedure, skipping
                // any WndProc override.
                DefWndProc(ref msg);
                // Both buffers are freed only after the control has handled the message, because
                // it reads the string through the pointer.
                Marshal.FreeHGlobal(ptrBG);
                Marshal.FreeHGlobal(lv.pszImage);
            }
        }

        /// <summary>
        /// 4152 is LVM_FIRST (0x1000) plus 56.
        /// </summary>
        private const int LVM_GETSUBITEMRECT = 4152;
    
        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int left, top, right, bottom;

        }

        [DllImport("user32.dll")]
        private static extern int SendMessage(IntPtr hWnd, int wMsg, int wParam, ref RECT lParam);

        public bool GetCurrentLvItem(Point ppt, ref int item, ref int subitem)
        {
            ListViewItem currentlvitem = GetItemAt(ppt.X, ppt.Y);
            // No row under the point leaves item and subitem unchanged.
            if (currentlvitem == null)
                return false;
            item = currentlvitem.Index;
            // Column 0 is never queried; with three subitems, only columns 1 and 2 are tested.
            for (int i = 0; i < currentlvitem.SubItems.Count - 1; i++)
            {
                RECT subitemrect = new RECT();
                // The message reads the 1-based column index from top, and left stays 0, which
                // requests the cell's full bounds.
                subitemrect.top = i + 1;
                SendMessage(Handle, LVM_GETSUBITEMRECT, item, ref subitemrect);
                Rectangle rect = new Rectangle(subitemrect.left, subitemrect.top,
                    subitemrect.right - subitemrect.left, subitemrect.bottom - subitemrect.top);
                if (rect.Contains(ppt))
                {
                    subitem = i + 1;
                    return true;
                }
            }
            // A point on the row but outside every later column counts as column 0.
            subitem = 0;
            return true;
        }

        #endregion ///////////////////////////////////////////////////////////////
    }
}
