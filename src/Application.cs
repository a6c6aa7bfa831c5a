/*
 * Keeps the editing session of a chart editor: the model, the current file and folder, a dirty
 * flag, an editing state, and bounded undo, redo and recent-file histories. The three-argument
 * constructor resets everything to defaults, then reads a settings XML file named after the
 * executable, which restores the current path and recent files; SaveXml writes the same elements
 * back. The file dialogs feed the chosen name into CurrentFileName, whose setter also derives
 * CurrentPath, and the save dialogs start from that path. Undo and redo are arrays of ten with a
 * top index that is -1 when empty; popping one side pushes onto the other. Static helpers split
 * and rebuild paths by plain string splitting, and SaveImage renders the model into a bitmap file.
 */
namespace Ixsalix
{
    using System;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml;

    /// <summary>
    /// Application shell for the chart editor: holds the model, current file and path, dirty flag,
    /// editing state, and fixed-size undo, redo and recent-file stacks; also offers static helpers
    /// for paths separated by the platform's directory separator (a backslash on Windows).
    /// </summary>
    public class Application : IApplication
    {
        private const string CLASS_NAME = "Application";
        private const string PROPERTY_CURRENTFILENAME = "CurrentFileName";
        private const string PROPERTY_CURRENTPATH = "CurrentPath";
        private const string PROPERTY_RECENTFILENAME = "RecentFileName";
        /// <summary>
        /// Each history holds at most this many entries; pushing onto a full one shifts every entry
        /// down one slot and drops the one at index 0.
        /// </summary>
        private const int REDO_STACK_SIZE = 10;
        private const int RECENT_FILES_STACK_SIZE = 10;
        private const int UNDO_STACK_SIZE = 10;

        /// <summary>
        /// Dialog filters pair a display text with a pattern, separated by '|'; the first pair is
        /// selected by default.
        /// </summary>
        public const string FILE_FILTER = "Knowledge Base (*.kbs)|*.kbs|All Files (*.*)|*.*";
        public const string FILE_FILTER_IMAGE = "Bitmap (*.bmp)|*.bmp";

        private string applicationConfigFileName;
        private string applicationName;
        private string applicationPath;
        private string applicationRevision;

        private string currentFileName;
        private string currentPath;
        private ApplicationState state;
        private bool dirty;

        private Model model;

        /// <summary>
        /// Oldest entry at index 0, newest at recentFilesTos; a top index of -1 means empty, and
        /// slots above the top may still hold old strings.
        /// </summary>
        private string[] recentFileStack;
        private int recentFilesTos;

        /// <summary>
        /// The top of the undo stack is the latest snapshot pushed, so undoing returns the one
        /// below it; the redo stack receives the snapshots that undo removes.
        /// </summary>
        private IApplicationData[] undoStack;
        private int undoTos;
        private IApplicationData[] redoStack;
        private int redoTos;

        public Application()
        {
            Construct();
        }

        public Application(string applicationName, string applicationRevision, string applicationExecutionPath)
        {
            Construct(applicationName, applicationRevision, applicationExecutionPath);
        }

        /// <summary>
        /// Resets every field to its default; the constructors call it, and because it is virtual,
        /// an override in a derived class runs before that class's constructor body.
        /// </summary>
        public virtual void Construct()
        {
            this.applicationConfigFileName = "";
            this.applicationName = "";
            this.applicationPath = "";
            this.applicationRevision = "";
            this.currentFileName = "";
            this.currentPath = "";
            this.dirty = false;
            this.model = new Model();

            this.recentFileStack = new string[RECENT_FILES_STACK_SIZE];
            this.recentFilesTos = -1;

            this.undoStack = new IApplicationData[UNDO_STACK_SIZE];
            this.undoTos = -1;
            this.redoStack = new IApplicationData[REDO_STACK_SIZE];
            this.redoTos = -1;

            this.state = ApplicationState.Initial;
        }

        public virtual void Construct(string applicationName, string applicationRevision, string applicationExecutionPath)
        {
            Construct();

            this.applicationName = applicationName;
            this.applicationRevision = applicationRevision;

            // For an execution path of C:\Tools\editor.exe this gives C:\Tools, and the settings
            // file becomes C:\Tools\editor.xml.
            this.applicationPath = Application.GetPath(applicationExecutionPath);
            this.applicationConfigFileName = Application.ChangeExtension(applicationExecutionPath, "xml");
            // Loaded after the reset, so saved values replace the defaults.
            LoadXml(this.applicationConfigFileName);

        }

        /// <summary>
        /// Applies saved settings on top of the current state without resetting it first, so recent
        /// files are added to any already in the stack; child elements with other names are
        /// ignored.
        /// </summary>
        public virtual void Construct(XmlElement element)
        {
            foreach (XmlElement childElement in element.ChildNodes)
            {
                switch (childElement.Name)
                {
                    case PROPERTY_CURRENTPATH:
                        CurrentPath = childElement.InnerText;
                        break;
                    case PROPERTY_CURRENTFILENAME:
                        // This setter also sets CurrentPath, so whichever of the two elements
                        // comes later in the document decides the path.
                        CurrentFileName = childElement.InnerText;
                        break;
                    // Entries are written oldest first, so replaying them in document order leaves
                    // the newest on top of the stack.
                    case PROPERTY_RECENTFILENAME:
                        PushRecentFilesStack(childElement.InnerText);
                        break;
                }
            }
        }

        public string ApplicationName
        {
            get
            {
                return this.applicationName;
            }
            set
            {
                this.applicationName = value;
            }
        }

        public string ApplicationPath
        {
            get
            {
                return this.applicationPath;
            }
            set
            {
                this.applicationPath = value;
            }
        }

        public string ApplicationRevision
        {
            get
            {
                return this.applicationRevision;
            }
            set
            {
                this.applicationRevision = value;
            }
        }
        
        public string CurrentFileName
        {
            get
            {
                return this.currentFileName;
            }
            set
            {
                this.currentFileName = value;
                // Keeps the folder in step with the file: C:\Data\chart.kbs gives the path
                // C:\Data, and a bare name with no separator gives an empty path.
                this.CurrentPath = Application.GetPath(value);
            }
        }

        public string CurrentPath
        {
            get
            {
                return this.currentPath;
            }
            set
            {
                // Only one trailing separator is removed, so "C:\\Data\\" is stored as "C:\\Data"
                // and callers can append the separator and a name.
                if (value.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    this.currentPath = value.Substring(0, value.Length - 1);
                }
                else
                {
                    this.currentPath = value;
                }
            }
        }
       
        public bool Dirty
        {
            get
            {
                return this.dirty;
            }
            set
            {
                this.dirty = value;
            }
        }

        public Model Model
        {
            get
            {
                return this.model;
            }
            set
            {
                this.model = value;
            }
        }

        /// <summary>
        /// Exposes the backing array itself, which always has ten slots; only the first
        /// RecentFilesStackCount entries, oldest first, are in use.
        /// </summary>
        public string[] RecentFileStack
        {
            get
            {
                return this.recentFileStack;
            }
        }

        public int RecentFilesStackCount
        {
            get
            {
                // The top index is zero-based, so -1 gives a count of 0.
                return this.recentFilesTos + 1;
            }
        }
        
        public int RedoStackCount
        {
            get
            {
                return this.redoTos + 1;
            }
        }

        public ApplicationState State
        {
            get
            {
                return this.state;
            }
            set
            {
                this.state = value;
            }
        }

        public int UndoStackCount
        {
            get
            {
                return this.undoTos;
            }
        }

        /// <summary>
        /// The current file name is not written, only the path and the recent files, from index 0
        /// (oldest) up to the top (newest).
        /// </summary>
        public virtual void AddPropertiesXml(XmlDocument doc, XmlNode node)
        {
            XmlElement element = null;

            element = doc.CreateElement(PROPERTY_CURRENTPATH);
            element.InnerText = this.CurrentPath;
            node.AppendChild(element);

            for (int ptr = 0; ptr <= recentFilesTos; ptr++)
            {
                element = doc.CreateElement(PROPERTY_RECENTFILENAME);
                element.InnerText = this.recentFileStack[ptr];
                node.AppendChild(element);
            }
        }

        public void CreateXml(XmlDocument doc, XmlNode node)
        {
            // Wraps the properties in an Application element and appends it under the given node.
            node.AppendChild(CreateXml(doc));
        }

        public XmlElement CreateXml(XmlDocument doc)
        {
            XmlElement element = doc.CreateElement(Application.CLASS_NAME);
            AddPropertiesXml(doc, element);

            return element;
        }
               
        public void SaveXml()
        {
            SaveXml(this.applicationConfigFileName);
        }

        public void SaveXml(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            // Empty encoding and standalone arguments leave those attributes out of the
            // declaration.
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "", ""));
            doc.AppendChild(CreateXml(doc));
            // Any existing file of that name is overwritten.
            doc.Save(fileName);
        }

        public void LoadXml()
        {
            LoadXml(this.applicationConfigFileName);
        }
        
        /// <summary>
        /// With no settings file yet, the defaults stay.
        /// </summary>
        public void LoadXml(string fileName)
        {
            if (!File.Exists(fileName))
            {
                return;
            }
            XmlDocument doc = new XmlDocument();
            // With no resolver, no external resources such as a DTD are fetched while the file is
            // loaded.
            doc.XmlResolver = null;
            doc.Load(fileName);
            // The declaration comes first, so the Application element is the last node.
            Construct((XmlElement)doc.LastChild);
        }
        
         /// <summary>
        /// Open the open file dialog box to acquire a file to open.
        /// </summary>
        /// <param name="caption"></param>
        /// <param name="initialFileName"></param>
        /// <param name="fileFilter"></param>
        /// <returns></returns>
        public string AcquireOpenFileName(string caption, string initialFileName, string fileFilter)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            if (caption.Length > 0)
            {
                openFileDialog.Title = caption;
            }
            // With no initial name, CurrentPath is handed to the dialog as the file name.
            if(initialFileName.Length > 0)
            {
                openFileDialog.FileName = initialFileName;
            }
            else
            {
                openFileDialog.FileName = this.currentPath;
            }

            if (fileFilter.Length > 0)
            {
                openFileDialog.Filter = fileFilter;
            }
            else
            {
                openFileDialog.Filter = "All Files (*.*)|*.*";
            }

            // Cancelling returns an empty string and leaves CurrentFileName and CurrentPath
            // unchanged.
            if (openFileDialog.ShowDialog() == DialogResult.Cancel)
            {
                return "";
            }
            else
            {
                // Going through the property also updates CurrentPath to the chosen file's folder.
                this.CurrentFileName = openFileDialog.FileName;
                return openFileDialog.FileName;
            }
        }

        /// <summary>
        /// Open the save file dialog box to acquite a file to save as.
        /// </summary>
        /// <param name="caption"></param>
        /// <param name="initialFileName"></param>
        /// <param name="defaultFileName"></param>
        /// <param name="fileFilter"></param>
        /// <returns></returns>
        public string AcquireSaveFileName(string caption, string initialFileName, string defaultFileName, string fileFilter)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();

            if (caption.Length > 0)
            {
                saveFileDialog.Title = caption;
            }
            
            if (initialFileName.Length > 0)
            {
                saveFileDialog.FileName = initialFileName;
            }
            else
            {
                saveFileDialog.InitialDirectory = this.CurrentPath;
                // CurrentPath is stored without a trailing separator, so one is added here:
                // C:\Data and chart.kbs give C:\Data\chart.kbs.
                saveFileDialog.FileName = this.CurrentPath + Path.DirectorySeparatorChar + defaultFileName;
            }

            if (fileFilter.Length > 0)
            {
                saveFileDialog.Filter = fileFilter;
            }
            else
            {
                saveFileDialog.Filter = "All Files (*.*)|*.*";
            }

            if (saveFileDialog.ShowDialog() == DialogResult.Cancel)
            {
                return "";
            }
            else
            {
                // On acceptance both the current file name and, through its setter, the current
                // path move to the chosen file.
                this.CurrentFileName = saveFileDialog.FileName;
                return saveFileDialog.FileName;
            }
        }

        /// <summary>
        /// Same dialog as AcquireSaveFileName, but on acceptance only CurrentPath changes, so
        /// exporting to another file such as an image keeps the chart's current file name.
        /// </summary>
        public string AcquireSaveFileNameNoUpdateFileName(string caption, string initialFileName, string defaultFileName, string fileFilter)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();

            if (caption.Length > 0)
            {
                saveFileDialog.Title = caption;
            }
            
            if (initialFileName.Length > 0)
            {
                saveFileDialog.FileName = initialFileName;
            }
            else
            {
                saveFileDialog.InitialDirectory = this.CurrentPath;
                saveFileDialog.FileName = this.CurrentPath + Path.DirectorySeparatorChar + defaultFileName;
            }

            if (fileFilter.Length > 0)
            {
                saveFileDialog.Filter = fileFilter;
            }
            else
            {
                saveFileDialog.Filter = "All Files (*.*)|*.*";
            }

            if (saveFileDialog.ShowDialog() == DialogResult.Cancel)
            {
                return "";
            }
            else
            {
                // Only the folder is remembered; CurrentFileName keeps naming the open chart.
                this.CurrentPath = GetPath(saveFileDialog.FileName);
                return saveFileDialog.FileName;
            }
        }

        public void DisplayErrorMessage(string caption, string message)
        {
            MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

        public void DisplayErrorMessage(string caption, string message, Exception ex)
        {
            // The exception's message is added on a new line below the caller's message.
            MessageBox.Show(message + System.Environment.NewLine + "Error Msessage: " + ex.Message, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
        
        public void DisplayMessage(string caption, string message)
        {
            MessageBox.Show(message, caption);
        }

        public bool DisplayYesNoMessage(string caption, string message)
        {
            // Returns true only when Yes is chosen.
            return (MessageBox.Show(message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes);
        }

        public DialogResult DisplayYesNoCancel(string caption, string message)
        {
            return MessageBox.Show(message, caption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
        }

        /// <summary>
        /// Nulls every slot as well as resetting the top index, so the stack no longer holds the
        /// snapshots.
        /// </summary>
        public void ClearRedoStack()
        {
            this.redoTos = -1;
            for (int c = 0; c < REDO_STACK_SIZE; c++)
            {
                this.redoStack[c] = null;
            }
        }

        public void ClearUndoStack()
        {
            // Undo and redo are emptied together.
            ClearRedoStack();
            this.undoTos = -1;
            for (int c = 0; c < UNDO_STACK_SIZE; c++)
            {
                this.undoStack[c] = null;
            }
        }

        /// <summary>
        /// Redo moves the top redo snapshot back onto the undo stack, without clearing the rest of
        /// redo, and returns a duplicate of it as the state to restore; with redo empty it returns
        /// null.
        /// </summary>
        public IApplicationData PopRedoStack()
        {
            if (this.redoTos < 0)
            {
                return null;
            }
            PushUndoStackKeepingRedo(this.redoStack[this.redoTos]);
            return this.redoStack[this.redoTos--].Duplicate();
        }

        /// <summary>
        /// The top undo entry is the latest snapshot, so undo moves it onto the redo stack and
        /// returns a duplicate of the entry now below it. With undo holding s0, s1 and s2 (top 2),
        /// s2 goes to redo, the top becomes 1 and a duplicate of s1 is returned; null comes back
        /// when the stack was empty or when only one entry remained.
        /// </summary>
        public IApplicationData PopUndoStack()
        {
            if (this.undoTos < 0)
            {
                return null;
            }

            IApplicationData undo = this.undoStack[this.undoTos--];

            if (undo == null)
            {
                return null;
            }

            PushRedoStack(undo);

            // The only remaining entry has just moved to redo, leaving nothing earlier to return.
            if (this.undoTos < 0)
            {
                return null;
            }

            return this.undoStack[this.undoTos].Duplicate();
        }

        /// <summary>
        /// Stores value.Duplicate() rather than value. When full (top 9), entries 1 to 9 shift down
        /// to 0 to 8, the oldest is lost, the new entry takes slot 9 and the top stays 9.
        /// </summary>
        public void PushRedoStack(IApplicationData value)
        {
            int MAX_ENTRIES = REDO_STACK_SIZE - 1;

            if (this.redoTos == MAX_ENTRIES)
            {
                for (int c = 1; c <= this.redoTos; c++)
                {
                    this.redoStack[c - 1] = this.redoStack[c];
                }
                this.redoStack[this.redoTos] = value.Duplicate();
            }
            else
            {
                this.redoTos++;
                this.redoStack[this.redoTos] = value.Duplicate();
            }
        }

        public void PushUndoStack(IApplicationData value)
        {
            // A new snapshot starts a new line of edits, so the snapshots waiting to be redone are
            // discarded first.
            ClearRedoStack();
            PushUndoStackKeepingRedo(value);
        }

        /// <summary>
        /// Shared by PushUndoStack and PopRedoStack; the shift-down rule for a full stack matches
        /// PushRedoStack.
        /// </summary>
        private void PushUndoStackKeepingRedo(IApplicationData value)
        {
            int MAX_ENTRIES = UNDO_STACK_SIZE - 1;

            if (this.undoTos == MAX_ENTRIES)
            {
                for (int c = 1; c <= this.undoTos; c++)
                {
                    this.undoStack[c - 1] = this.undoStack[c];
                }
                this.undoStack[this.undoTos] = value.Duplicate();
            }
            else
            {
                this.undoTos++;
                this.undoStack[this.undoTos] = value.Duplicate();
            }
        }

        /// <summary>
        /// A name already in the list is ignored and keeps its place, so reopening a file does not
        /// move it to the top; the comparison is exact and case-sensitive.
        /// </summary>
        public void PushRecentFilesStack(string value)
        {
            int MAX_ENTRIES = RECENT_FILES_STACK_SIZE - 1;

            for (int c = 0; c <= this.recentFilesTos; c++)
            {
                if (this.recentFileStack[c] == value)
                {
                    return;
                }
            }

            // When all ten slots are used the oldest name at index 0 falls off and the new one
            // becomes the top.
            if (this.recentFilesTos == MAX_ENTRIES)
            {
                for (int c = 1; c <= this.recentFilesTos; c++)
                {
                    this.recentFileStack[c - 1] = this.recentFileStack[c];
                }
                this.recentFileStack[this.recentFilesTos] = value;
            }
            else
            {
                this.recentFilesTos++;
                this.recentFileStack[this.recentFilesTos] = value;
            }
        }

        /// <summary>
        /// Removes the first exact match, shifting later entries down one slot; a name not in the
        /// list leaves it unchanged.
        /// </summary>
        public void RemoveRecentFile(string fileName)
        {
            if (this.recentFilesTos < 0)
            {
                return;
            }
            // The newest entry needs no shifting; lowering the top index drops it.
            if (this.recentFileStack[this.recentFilesTos] == fileName)
            {
                this.recentFilesTos--;
                return;
            }

            bool found = false;
            // From the match onwards each slot takes the next one's value: removing a from a, b, c
            // (top 2) gives b, c with top 1.
            for (int c = 0; c < this.recentFilesTos; c++)
            {
                if (found)
                {
                    this.recentFileStack[c] = this.recentFileStack[c + 1];
                }
                else
                {
                    if (this.recentFileStack[c] == fileName)
                    {
                        found = true;
                        this.recentFileStack[c] = this.recentFileStack[c+1];
                    }
                }
            }
            if(found)
            {
                this.recentFilesTos--;
            }
        }

        /// <summary>
        /// Returns a new array, newest first, so the list reads in reverse of the stack's storage
        /// order; an empty stack gives null rather than an empty array.
        /// </summary>
        public string[] GetRecentFileList()
        {
            if (this.recentFilesTos < 0)
            {
                return null;
            }

            string[] list = new string[this.recentFilesTos + 1];

            int ctr = 0;
            
            for (int c = this.recentFilesTos; c >= 0; c--)
            {
                list[ctr] = this.recentFileStack[c];
                ctr++;
            }

            return list;
        }

        /// <summary>
        /// Joins every separator-delimited piece except the last: C:\Data\chart.kbs gives C:\Data,
        /// C:\Data\ gives C:\Data, and a name without a separator gives an empty string.
        /// </summary>
        public static string GetPath(string file)
        {
            string[] files = file.Split(Path.DirectorySeparatorChar);

            string path = "";

            for (int ctr = 0; ctr < files.Length - 1; ctr++)
            {
                if (ctr > 0)
                {
                    path += Path.DirectorySeparatorChar;
                }
                path += files[ctr];
            }
            return path;
        }

        /// <summary>
        /// Returns the piece after the last separator, so a path ending in a separator gives an
        /// empty string.
        /// </summary>
        public static string GetFilename(string file)
        {
            string[] files;
            if (file.StartsWith("http://"))
            {
                files = file.Split('/');

                if (files.Length > 0)
                {
                    return files[files.Length - 1];
                }
            }
            else
            {
                files = file.Split(Path.DirectorySeparatorChar);

                if (files.Length > 0)
                {
                    return files[files.Length - 1];
                }
            }
            return "";
        }

        /// <summary>
        /// Drops the text after the last dot of the file name: chart.v2.kbs gives chart.v2, while a
        /// name with no dot gives an empty string.
        /// </summary>
        public static string GetFilenameWithoutExtension(string file)
        {
            string[] files = GetFilename(file).Split('.');

            string result = "";

            if (files.Length > 0)
            {
                for (int ctr = 0; ctr < files.Length - 1; ctr++)
                {
                    if (ctr > 0)
                    {
                        result += ".";
                    }
                    result += files[ctr];
                }

                return result;
            }
            return "";
        }

        /// <summary>
        /// Splits the whole string, not only the file name, on '.' and returns the last piece:
        /// C:\Data\chart.kbs gives kbs, and a string with no dot comes back whole.
        /// </summary>
        public static string GetExtension(string file)
        {
            string[] files = file.Split('.');

            if (files.Length > 0)
            {
                return files[files.Length - 1];
            }
            return "";
        }

        /// <summary>
        /// Replaces the piece after the last separator: C:\Data\old.kbs with new.kbs gives
        /// C:\Data\new.kbs, and a string with no separator is replaced entirely.
        /// </summary>
        public static string ChangeFileName(string file, string newFileName)
        {
            string[] files = file.Split(Path.DirectorySeparatorChar);

            string result = "";

            if (files.Length > 0)
            {
                files[files.Length - 1] = newFileName;

                for (int ctr = 0; ctr < files.Length; ctr++)
                {
                    if (ctr > 0)
                    {
                        result += Path.DirectorySeparatorChar;
                    }
                    result += files[ctr];
                }

                return result;
            }
            return file;
        }

        /// <summary>
        /// Replaces the text after the last dot: chart.kbs with xml gives chart.xml; with no dot
        /// the whole string becomes the new extension.
        /// </summary>
        public static string ChangeExtension(string file, string newExtension)
        {
            string[] files = file.Split('.');

            string result = "";

            if (files.Length > 0)
            {
                files[files.Length - 1] = newExtension;

                for (int ctr = 0; ctr < files.Length; ctr++)
                {
                    if (ctr > 0)
                    {
                        result += ".";
                    }
                    result += files[ctr];
                }

                return result;
            }
            return file;
        }

        public static string ChangePath(string file, string newPath)
        {
            // A trailing separator is dropped so the join with the file name keeps a single
            // separator.
            string endOfPath = newPath.EndsWith(Path.DirectorySeparatorChar.ToString()) ? newPath.Substring(0, newPath.Length - 1) : newPath;

            // Swaps the folder part: C:\Old\a.kbs with D:\New\ gives D:\New\a.kbs. String.Replace
            // changes every occurrence of the folder text, and a file with no separator has an
            // empty folder, for which Replace throws ArgumentException.
            return file.Replace(Application.GetPath(file), endOfPath);
        }

        /// <summary>
        /// Exports the chart as a BMP chosen through the save dialog, returning an empty string on
        /// success or cancel and an error text when saving fails.
        /// </summary>
        public string SaveImage()
        {
            string fileName = AcquireSaveFileNameNoUpdateFileName("Save Chart Image", "", this.Model.Name + ".bmp", Application.FILE_FILTER_IMAGE);

            if (fileName.Length == 0)
            {
                return "";
            }

            // The image spans from the origin to the largest Bottom and Right of all objects; one
            // object with Right 120 and Bottom 80 and another with Right 300 and Bottom 40 give a
            // bitmap 300 wide and 80 high.
            int bottom = 0;
            int right = 0;
            foreach (GraphicalObject go in this.model.Objects.Values)
            {
                if (go.Bottom > bottom)
                {
                    bottom = go.Bottom;
                }
                if (go.Right > right)
                {
                    right = go.Right;
                }
            }

            System.Drawing.Image image = null;
            System.Drawing.Graphics graphics = null;

            try
            {
                // With no objects the size stays 0 by 0, which the Bitmap constructor rejects with
                // an ArgumentException, so the catch below reports it.
                image = new System.Drawing.Bitmap(right, bottom);
                graphics = System.Drawing.Graphics.FromImage(image);
                // Fills the whole bitmap white before drawing so areas without objects have a
                // white background.
                graphics.FillRectangle(System.Drawing.Brushes.White, 0, 0, right, bottom);

                this.model.Draw(graphics, 0, 0);

                image.Save(fileName, System.Drawing.Imaging.ImageFormat.Bmp);
            }
            catch (System.Exception ex)
            {
                // The finally block still disposes the graphics and image before this message is
                // returned.
                return "Could not save the file.  " + ex.Message;
            }
            finally
            {
                if (graphics != null) graphics.Dispose();
                if (image != null) image.Dispose();
            }
            return "";
        }
    }
}
