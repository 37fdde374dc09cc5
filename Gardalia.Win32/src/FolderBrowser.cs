using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace Gardalia.Win32
{
    /// <summary>
    /// Wraps the shell folder picker. The tree is rooted at a chosen folder, the selection starts
    /// on an initial folder, and the path the user picked is returned through SelectedFolder.
    /// </summary>
    public class FolderBrowser
    {
        #region Win32 enum's and const's

        //generic windows messages
        const int WM_USER = 0x0400;
        /// <summary>
        /// The most characters, with the terminator, that the shell writes into a path or display
        /// name buffer.
        /// </summary>
        const int MAX_PATH = 260;
        /// <summary>
        /// Notification codes the shell sends to the browse callback. Only BFFM_INITIALIZED is
        /// handled.
        /// </summary>
        const int BFFM_INITIALIZED = 1;
        const int BFFM_SELCHANGED = 2;
        const int BFFM_VALIDATEFAILEDA = 3;
        const int BFFM_VALIDATEFAILEDW = 4;
        const int BFFM_IUNKNOWN = 5;

        //convenience windows messages
        const int BFFM_SETSTATUSTEXTA = WM_USER + 100;
        const int BFFM_ENABLEOK = WM_USER + 101;
        const int BFFM_SETSELECTIONA = WM_USER + 102;
        /// <summary>
        /// The wide form goes with the string overload of SendMessage, which uses CharSet.Auto; on
        /// Unicode Windows that marshals lParam as a UTF-16 string, matching this message.
        /// </summary>
        const int BFFM_SETSELECTIONW = WM_USER + 103;
        const int BFFM_SETSTATUSTEXTW = WM_USER + 104;
        const int BFFM_SETOKTEXT = WM_USER + 105;
        const int BFFM_SETEXPANDED = WM_USER + 106;

        /// <summary>
        /// Only return file system directories
        /// </summary>
        private const uint BIF_RETURNONLYFSDIRS = 0x00000001;
        /// <summary>
        /// Don't go below domain level
        /// </summary>
        private const uint BIF_DONTGOBELOWDOMAIN = 0x00000002;
        /// <summary>
        /// Status text
        /// </summary>
        private const uint BIF_STATUSTEXT = 0x00000004;
        /// <summary>
        /// Only return file system ancestors
        /// </summary>
        private const uint BIF_RETURNFSANCESTORS = 0x00000008;
        /// <summary>
        /// Add an editbox
        /// </summary>
        private const uint BIF_EDITBOX = 0x00000010;
        /// <summary>
        /// insist on valid result (or CANCEL)
        /// </summary>
        private const uint BIF_VALIDATE = 0x00000020;

        /// <summary>
        /// Use the new dialog layout with the ability to resize
        /// </summary>
        private const uint BIF_NEWDIALOGSTYLE = 0x00000040;
        /// <summary>
        /// New UI style, editbox, resize
        /// </summary>
        private const uint BIF_USENEWUI = (BIF_NEWDIALOGSTYLE | BIF_EDITBOX);

        private const uint BIF_BROWSEINCLUDEURLS = 0x00000080;

        /// <summary>
        /// Add a UA hint to the dialog, in place of the edit box. May not be combined with BIF_EDITBOX
        /// </summary>
        private const uint BIF_UAHINT = 0x00000100;
        /// <summary>
        /// Do not add the "New Folder" button to the dialog.  Only applicable with BIF_NEWDIALOGSTYLE.
        /// </summary>
        private const uint BIF_NONEWFOLDERBUTTON = 0x00000200;
        /// <summary>
        /// Don't traverse target as shortcut
        /// </summary>
        private const uint BIF_NOTRANSLATETARGETS = 0x00000400;
        /// <summary>
        /// Browsing for Computers.
        /// </summary>
        private const uint BIF_BROWSEFORCOMPUTER = 0x00001000;
        /// <summary>
        /// Browsing for Printers
        /// </summary>
        private const uint BIF_BROWSEFORPRINTER = 0x00002000;
        /// <summary>
        /// Browsing for Everything
        /// </summary>
        private const uint BIF_BROWSEINCLUDEFILES = 0x00004000;
        /// <summary>
        /// sharable resources displayed (remote shares, requires BIF_USENEWUI)
        /// </summary>
        private const uint BIF_SHAREABLE = 0x00008000;

        #endregion

        #region structs
        /// <summary>
        /// Field order and types must match the native BROWSEINFO exactly, because the struct is
        /// passed by reference to SHBrowseForFolder.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct BROWSEINFO
        {
            public IntPtr hwndOwner;
            public IntPtr pidlRoot;
            public string pszDisplayName;
            public string lpszTitle;
            public uint ulFlags;
            /// <summary>
            /// The delegate is marshalled as a native function pointer. The struct holds it for the
            /// whole blocking SHBrowseForFolder call, which keeps it from being collected while the
            /// shell can still call back.
            /// </summary>
            public BrowseCallBackProc lpfn;
            public IntPtr lParam;
            public int iImage;
        }
        #endregion

        #region P/Invoke
        [DllImport("shell32.dll")]
        private static extern IntPtr SHBrowseForFolder(ref BROWSEINFO lpbi);

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern uint SHGetPathFromIDList(
            IntPtr pidl,
            [MarshalAs(UnmanagedType.LPWStr)]
        StringBuilder pszPath);

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern uint SHGetPathFromIDList(
           IntPtr pidl,
           IntPtr pszPath);

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr ILCreateFromPath(StringBuilder pszPath);

        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(
        HandleRef hWnd,
        uint Msg,
        long wParam,
        IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(
            HandleRef hWnd,
            int msg,
            int wParam,
            string lParam);
        #endregion

        #region Properties
        private string _selectedFolder;
        public string SelectedFolder
        {
            get { return _selectedFolder; }
            set { _selectedFolder = value; }
        }
        #endregion

        #region Private Members
        private string _initialPath;
        private bool _shownewfolder = true;
        private string _rootFolder;
        private string _caption;
        private Form _parent;
        #endregion

        #region Constructor
        public FolderBrowser(Form parent, string initialFolder, string rootFolder, string caption, bool showNewFolder)
        {
            _parent = parent;
            _initialPath = initialFolder;
            _rootFolder = rootFolder;
            _caption = caption;
            _shownewfolder = showNewFolder;
        }
        #endregion

        #region Public Methods
        public DialogResult ShowDialog()
        {
            // Receives the chosen path, up to MAX_PATH characters.
            StringBuilder sb = new StringBuilder(MAX_PATH);
            IntPtr pidl = IntPtr.Zero;
            IntPtr listPidl = IntPtr.Zero;

            StringBuilder rootFolder = new StringBuilder(256);
            rootFolder.Append(_rootFolder);
            // Turns the root path into an item ID list so the dialog cannot browse above it. The
            // list is freed in the finally block whether the user confirms or cancels.
            listPidl = ILCreateFromPath(rootFolder);
            BROWSEINFO bi = new BROWSEINFO();
            bi.hwndOwner = _parent.Handle;

            bi.pidlRoot = listPidl;
            // The shell writes the display name of the selected item, up to MAX_PATH characters,
            // into this field, so it carries a buffer of that size; the starting selection is set
            // by the callback.
            bi.pszDisplayName = new string('\0', MAX_PATH);
            bi.lpszTitle = _caption;
            // BIF_SHAREABLE shows remote shares and works only with the new dialog style, which is
            // why the two flags are set together.
            bi.ulFlags = BIF_NEWDIALOGSTYLE | BIF_SHAREABLE;

            if (!_shownewfolder) bi.ulFlags |= BIF_NONEWFOLDERBUTTON;
            bi.lpfn = new BrowseCallBackProc(OnBrowseEvent);
            bi.lParam = IntPtr.Zero;
            bi.iImage = 0;

            try
            {
                pidl = SHBrowseForFolder(ref bi);
                // A zero pidl means the user cancelled. A zero result from SHGetPathFromIDList
                // means the item has no file-system path, such as a virtual folder. Both give
                // Cancel, and SelectedFolder keeps its old value; a pidl without a path is freed
                // (freeing a zero pidl does nothing).
                if (pidl == IntPtr.Zero || SHGetPathFromIDList(pidl, sb) == 0)
                {
                    Marshal.FreeCoTaskMem(pidl);
                    return DialogResult.Cancel;
                }
                _selectedFolder = sb.ToString();
                // The returned pidl is allocated with the COM task allocator and belongs to the
                // caller. On this path it is released once the path has been copied out.
                Marshal.FreeCoTaskMem(pidl);
                return DialogResult.OK;
            }
            finally
            {
                Marshal.FreeCoTaskMem(listPidl);
            }
        }

        public delegate int BrowseCallBackProc(IntPtr hwnd, int msg, IntPtr lp, IntPtr lpData);

        /// <summary>
        /// Runs on the dialog's thread. Returning zero is expected for every message.
        /// </summary>
        private int OnBrowseEvent(IntPtr hWnd, int msg, IntPtr lp, IntPtr lpData)
        {
            switch (msg)
            {
                case BFFM_INITIALIZED:
                    // The selection can only be set after the dialog window exists. wParam 1 tells
                    // the shell that lParam is a path string, not a pidl.
                    SendMessage(new HandleRef(null, hWnd), BFFM_SETSELECTIONW, 1, _initialPath);
                    break;
            }
            return 0;
        }
        #endregion
    }
}
