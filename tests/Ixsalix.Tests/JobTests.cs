/*
 * Drives the program through its real main form and dialogs, one test per user job, checking the
 * model, tree, status bar, files and drawn pixels that each job leaves behind. The helpers at the
 * top build shared state. With opens a fresh main form, runs one job on it and always disposes it.
 * NewModel, AddCondition and AddAction script the property dialogs and then press the control that
 * opens them. Decision builds the Age, Approve and Decline model that many tests start from.
 * Controls and private fields are named by string, so renaming one in a form must be matched here.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Forms;
using Ixsalix.Windows;
using Xunit;

namespace Ixsalix.Tests
{
    /// <summary>
    /// One test for each job in JOBS.md, driven through the main form as Program.Main joins it.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// Opens the main form directly, not through Program.Main; the lambda closes any
        /// SplashDialog at once, so nothing waits out its two-second timer.
        /// </summary>
        internal static IxsalixMainForm Show()
        {
            Ui.When<SplashDialog>(s => s.Close());
            IxsalixMainForm form = new IxsalixMainForm();
            form.Show();
            return form;
        }

        /// <summary>
        /// System.Action is spelled out because Action in this namespace is the model's action
        /// type. The finally block disposes the form even when an assertion in the job throws, so a
        /// failing test leaves no form open.
        /// </summary>
        internal static void With(System.Action<IxsalixMainForm> job)
        {
            Ui.Run(() =>
            {
                IxsalixMainForm form = Show();
                try { job(form); }
                finally { form.Dispose(); }
            });
        }

        /// <summary>
        /// The form's "app" field holds the program's own Application type, not the Windows Forms
        /// one. The tests read Model, State, Dirty and the recent files through it.
        /// </summary>
        internal static Application App(IxsalixMainForm form)
        {
            return Ui.Get<Application>(form, "app");
        }

        internal static GraphicalPanel Panel(IxsalixMainForm form)
        {
            return Ui.Get<GraphicalPanel>(form, "graphicalPanelMain");
        }

        static bool Enabled(IxsalixMainForm form, string item)
        {
            return Ui.Get<ToolStripItem>(form, item).Enabled;
        }

        static string Status(IxsalixMainForm form)
        {
            return Ui.Get<MessageStatusBar>(form, "messageStatusBar").Message;
        }

        /// <summary>
        /// Folder 0 is Conditions and folder 1 is Actions, in the order the start test asserts; the
        /// node texts come back in tree order.
        /// </summary>
        static string[] Tree(IxsalixMainForm form, int folder)
        {
            return Ui.Get<TreeView>(form, "treeViewMain").Nodes[folder].Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
        }

        internal static void NewModel(IxsalixMainForm form, string name)
        {
            Ui.When<ModelDialog>(d => { Ui.Type(d, "textBoxName", name); Ui.Click(d, "buttonOk"); });
            Ui.Click(form, "menuItemNew");
        }

        /// <summary>
        /// Values are typed and added one at a time, so the condition keeps them in this order. The
        /// prompt is the name plus "?", which the run test expects as "Age?". Single means each
        /// condition name must be unique within a test.
        /// </summary>
        internal static Condition AddCondition(IxsalixMainForm form, string name, params string[] values)
        {
            Ui.When<ConditionDialog>(d =>
            {
                Ui.Type(d, "textBoxName", name);
                Ui.Type(d, "textBoxPrompt", name + "?");
                foreach (string value in values)
                {
                    Ui.Type(d, "textBoxValue", value);
                    Ui.Click(d, "buttonAddValue");
                }
                Ui.Click(d, "buttonOk");
            });
            Ui.Click(form, "menuItemAddCondition");
            return App(form).Model.Conditions.Single(c => c.Name == name);
        }

        /// <summary>
        /// Uses the Add Action button, not a menu item. The prompt is the name plus ".", which the
        /// run test shows as "Approve.".
        /// </summary>
        internal static Action AddAction(IxsalixMainForm form, string name)
        {
            Ui.When<ActionDialog>(d => { Ui.Type(d, "textBoxName", name); Ui.Type(d, "textBoxPrompt", name + "."); Ui.Click(d, "buttonOk"); });
            Ui.Click(form, "buttonAddAction");
            return App(form).Model.Actions.Single(a => a.Name == name);
        }

        /// <summary>
        /// Calls the panel's protected handlers directly. With keys given, key-down comes before
        /// the mouse event and key-up after it, so the panel sees the modifier held during that
        /// event only.
        /// </summary>
        internal static void Mouse(IxsalixMainForm form, string what, int x, int y, Keys keys = Keys.None)
        {
            GraphicalPanel panel = Panel(form);
            if (keys != Keys.None) Ui.Call(panel, "OnKeyDown", new KeyEventArgs(keys));
            Ui.Call(panel, what, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
            if (keys != Keys.None) Ui.Call(panel, "OnKeyUp", new KeyEventArgs(keys));
        }

        /// <summary>
        /// Presses and releases 5 pixels in from the object's top-left corner, a point inside any
        /// object larger than that. Only the press carries the modifier keys.
        /// </summary>
        internal static void Click(IxsalixMainForm form, GraphicalObject o, Keys keys = Keys.None)
        {
            Mouse(form, "OnMouseDown", o.Left + 5, o.Top + 5, keys);
            Mouse(form, "OnMouseUp", o.Left + 5, o.Top + 5);
        }

        /// <summary>Draws an arrow in arrow mode: the source, its value when it is a condition, the target.</summary>
        internal static void Arrow(IxsalixMainForm form, GraphicalObject from, string value, GraphicalObject to)
        {
            // Only a condition source needs a value: the text chosen in the
            // AcquireStringComboBoxDialog names which of its values the arrow starts from.
            if (value != null) Ui.When<AcquireStringComboBoxDialog>(d => { d.Value = value; Ui.Click(d, "ok"); });
            Click(form, from);
            Click(form, to);
        }

        /// <summary>A condition "Age" whose Yes leads to "Approve" and No to "Decline".</summary>
        internal static void Decision(IxsalixMainForm form)
        {
            // Leaves three objects: one condition and two actions, with both values connected. The
            // clipboard, undo, file, diagram, print and run tests all start here.
            NewModel(form, "Loans");
            Condition age = AddCondition(form, "Age", "Yes", "No");
            Action approve = AddAction(form, "Approve");
            Action decline = AddAction(form, "Decline");
            Ui.Click(form, "menuItemAddConnection");
            Arrow(form, age, "Yes", approve);
            Arrow(form, age, "No", decline);
            Ui.Click(form, "buttonAddConnection");
        }

        [Fact]
        public void Start_ShowsSplashThenMainWindowWithOnlyFileCommandsEnabled()
        {
            Ui.Run(() =>
            {
                bool splash = false;
                string enabled = null, tabs = null;
                string[] folders = null;
                Ui.When<SplashDialog>(s => splash = true);
                // The predicate waits until the splash has been seen and the main form is the only
                // open form, that is, until the splash has closed. The callback then reads the UI
                // state and disposes the form to end the run.
                Ui.When(f => f is IxsalixMainForm && splash && System.Windows.Forms.Application.OpenForms.Count == 1, f =>
                {
                    MenuStrip menu = Ui.Get<MenuStrip>(f, "menuStripMain");
                    enabled = string.Join(" ", menu.Items.Cast<ToolStripMenuItem>().SelectMany(m => m.DropDownItems.OfType<ToolStripMenuItem>())
                        .Where(i => i.Enabled && i.Available).Select(i => i.Name));
                    tabs = string.Join(" ", Ui.Get<TabControl>(f, "tabControlMain").TabPages.Cast<TabPage>().Select(p => p.Text));
                    folders = Ui.Get<TreeView>(f, "treeViewMain").Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
                    Assert.True(Ui.Get<GraphicalPanel>(f, "graphicalPanelMain").Visible && Ui.Get<MessageStatusBar>(f, "messageStatusBar").Visible);
                    f.Dispose();
                });
                Ui.Call(typeof(IxsalixMainForm).Assembly.GetType("Ixsalix.Program"), "Main");
                Assert.True(splash);
                Assert.Equal("Design Run", tabs);
                Assert.Equal(new[] { "Conditions", "Actions" }, folders);
                // Before any model exists, only New, Open, Download, Exit, Show Tree, Display
                // Print Area and About are enabled; the list is in menu order and skips hidden
                // items.
                Assert.Equal("menuItemNew menuItemOpen menuItemDownload menuItemExit menuItemShowTree menuItemDisplayPrintArea menuItemAbout", enabled);
            });
        }

        [Fact]
        public void New_RefusesAnEmptyNameThenStartsTheNamedModel()
        {
            With(form =>
            {
                string[] message = new string[1];
                Ui.When<ModelDialog>(d =>
                {
                    // The first OK, with the name still empty, must raise the name-required
                    // message. That message is answered OK and the dialog stays open for the name
                    // typed next.
                    Ui.WhenMessage(message, DialogResult.OK);
                    Ui.Click(d, "buttonOk");
                    Ui.Type(d, "textBoxName", "Loans");
                    Ui.Type(d, "textBoxDescription", "Who gets a loan");
                    Ui.Click(d, "radioButtonHorizontal");
                    Ui.Click(d, "buttonOk");
                });
                Ui.Click(form, "menuItemNew");
                Assert.Equal("The model must have a name.", message[0]);
                Assert.Equal("Loans", App(form).Model.Name);
                Assert.Equal("Who gets a loan", App(form).Model.Description);
                // Choosing the horizontal radio button clears the static
                // Model.VerticalOrientation.
                Assert.False(Model.VerticalOrientation);
                Assert.True(Enabled(form, "menuItemAddCondition"));
                // Because the setting is static, it is set back to true so later tests start
                // vertical.
                Model.VerticalOrientation = true;
            });
        }

        [Fact]
        public void AddCondition_ShowsItPinkInTreeAndDiagramWithItsNameWrapped()
        {
            With(form =>
            {
                NewModel(form, "Loans");
                string[] duplicate = new string[1];
                Ui.When<ConditionDialog>(d =>
                {
                    Ui.Type(d, "textBoxName", "Is the applicant older than eighteen years");
                    Ui.Type(d, "textBoxPrompt", "How old?");
                    foreach (string value in new[] { "Yes", "No" })
                    {
                        Ui.Type(d, "textBoxValue", value);
                        Ui.Click(d, "buttonAddValue");
                    }
                    // The second "Yes" must be refused with a message, leaving the values Yes, No.
                    Ui.WhenMessage(duplicate, DialogResult.OK);
                    Ui.Type(d, "textBoxValue", "Yes");
                    Ui.Click(d, "buttonAddValue");
                    Ui.Click(d, "buttonOk");
                });
                Ui.Click(form, "menuItemAddCondition");
                Condition condition = App(form).Model.Conditions.Single();
                Assert.Equal(new[] { "Is the applicant older than eighteen years" }, Tree(form, 0));
                Assert.Equal(new[] { "Yes", "No" }, condition.Values.Select(v => v.Text));
                // New values have empty ids until an arrow connects them.
                Assert.Equal(new[] { "", "" }, condition.ValueIds);
                Assert.Equal("The condition already has the value Yes.", duplicate[0]);
                Assert.Equal("How old?", condition.Prompt);
                // The 42-character name is split at a space into "Is the applicant older" (22
                // characters) and "than eighteen years" (19), and Line3 stays empty.
                Assert.Equal(new[] { "Is the applicant older", "than eighteen years", "" }, new[] { condition.Line1, condition.Line2, condition.Line3 });
                // Neither value has an arrow yet, so the condition takes COLOR_ERROR.
                Assert.Equal(GraphicalObject.COLOR_ERROR, condition.Color);
                Bitmap shot = new Bitmap(400, 200);
                Panel(form).DrawToBitmap(shot, new Rectangle(0, 0, 400, 200));
                // The pixel 3 right of the icon and 40 down lies inside the shape, where
                // COLOR_ERROR is drawn pink.
                Assert.Equal(Color.Pink.ToArgb(), shot.GetPixel(condition.Left + condition.ImageWidth + 3, condition.Top + 40).ToArgb());
            });
        }

        [Fact]
        public void AddAction_ButtonShowsItInTreeAndModel()
        {
            With(form =>
            {
                NewModel(form, "Loans");
                Action approve = AddAction(form, "Approve");
                // The model's Objects map, keyed by Id, holds the same instance that the Actions
                // list returns.
                Assert.Equal(new[] { "Approve" }, Tree(form, 1));
                Assert.Equal("Approve.", approve.Prompt);
                Assert.Same(approve, App(form).Model.Objects[approve.Id]);
                Assert.Equal("Approve", approve.Line1);
            });
        }

        [Fact]
        public void Connect_ArrowsFromEachValueTurnTheConditionBlueAndIllegalOnesAreRefused()
        {
            With(form =>
            {
                NewModel(form, "Loans");
                Condition age = AddCondition(form, "Age", "Yes", "No");
                Action approve = AddAction(form, "Approve");
                Action decline = AddAction(form, "Decline");
                Ui.Click(form, "menuItemAddConnection");
                // The menu item switches the application into arrow-drawing state.
                Assert.Equal(ApplicationState.AddingConnection, App(form).State);
                Arrow(form, age, "Yes", approve);
                // Yes is value 0 and now leads to Approve, but No is still open, so the condition
                // is not yet complete.
                Assert.Same(approve, age.Values[0].Destination);
                Assert.False(age.Complete);
                // An arrow from an action to a condition is refused, with the reason shown in the
                // status bar.
                Arrow(form, approve, null, age);
                Assert.Equal("Actions cannot be connected to conditions.", Status(form));
                Arrow(form, age, "No", decline);
                Assert.Same(decline, age.Values[1].Destination);
                // With both values connected, the condition changes to COLOR_CONDITION.
                Assert.Equal(GraphicalObject.COLOR_CONDITION, age.Color);
                // Escape leaves arrow mode: the state goes back to Editing and the connection
                // state to Idle.
                Ui.Call(Panel(form), "OnKeyDown", new KeyEventArgs(Keys.Escape));
                Assert.Equal(ApplicationState.Editing, App(form).State);
                Assert.Equal(ConnectionState.Idle, App(form).Model.ConnectionState);
            });
        }

        [Fact]
        public void EditProperties_DoubleClickRenamesAndUndoRestores()
        {
            With(form =>
            {
                NewModel(form, "Loans");
                Action approve = AddAction(form, "Approve");
                Ui.When<ActionDialog>(d => { Ui.Type(d, "textBoxName", "Grant"); Ui.Click(d, "buttonOk"); });
                // A double-click on the action opens its ActionDialog; the rename marks the
                // application dirty.
                Mouse(form, "OnMouseDoubleClick", approve.Left + 5, approve.Top + 5);
                Assert.Equal("Grant", approve.Name);
                Assert.True(App(form).Dirty);
                Assert.Equal(new[] { "Grant" }, Tree(form, 1));
                TreeView tree = Ui.Get<TreeView>(form, "treeViewMain");
                // Selects the action's node, then calls the tree's double-click handler, which
                // opens the same dialog from the tree.
                tree.SelectedNode = tree.Nodes[1].Nodes[0];
                Ui.When<ActionDialog>(d => { Ui.Type(d, "textBoxName", "Give"); Ui.Click(d, "buttonOk"); });
                Ui.Call(form, "treeViewMain_DoubleClick", tree, EventArgs.Empty);
                Ui.When<ModelDialog>(d => { Ui.Type(d, "textBoxDescription", "Who gets a loan"); Ui.Click(d, "buttonOk"); });
                Ui.Click(form, "menuItemProperties");
                // Undo and redo step the model description between "" and the new text.
                Ui.Click(form, "menuItemUndo");
                Assert.Equal("", App(form).Model.Description);
                Ui.Click(form, "menuItemRedo");
                Assert.Equal("Who gets a loan", App(form).Model.Description);
                // Trace of the undo stack after the redo: the first undo reverts the description
                // and the tree still shows Give. The next two undo the renames, leaving Grant and
                // then Approve. The final undo removes the added action.
                foreach (string name in new[] { "Give", "Grant", "Approve" })
                {
                    Ui.Click(form, "menuItemUndo");
                    Assert.Equal(new[] { name }, Tree(form, 1));
                }
                Ui.Click(form, "menuItemUndo");
                Assert.Empty(App(form).Model.Actions);
            });
        }

        [Fact]
        public void SelectMovePan_CtrlClickAddsDragMovesSelectionEmptyDragPans()
        {
            With(form =>
            {
                NewModel(form, "Loans");
                Action approve = AddAction(form, "Approve");
                Action decline = AddAction(form, "Decline");
                Click(form, approve);
                // Ctrl held adds Decline to the selection instead of replacing it; Keys.Control is
                // the modifier flag and ControlKey the key code.
                Click(form, decline, Keys.Control | Keys.ControlKey);
                Assert.True(approve.Selected && decline.Selected);
                int top = decline.Top;
                Mouse(form, "OnMouseDown", decline.Left + 5, decline.Top + 5);
                Mouse(form, "OnMouseMove", decline.Left + 35, decline.Top + 45);
                Mouse(form, "OnMouseUp", decline.Left + 35, decline.Top + 45);
                // Both selected objects move with the drag of 30 right and 40 down; the expected
                // Left of 30 for both means both started at Left 0.
                Assert.Equal(new[] { 30, 30, top + 40 }, new[] { approve.Left, decline.Left, decline.Top });
                // Putting Approve at 3000 and recalculating widens the scrollable area, leaving
                // room to pan.
                approve.Left = 3000;
                Panel(form).ActionRecalculateSize();
                // A press on empty space clears the selection.
                Mouse(form, "OnMouseDown", 500, 300);
                Assert.False(approve.Selected || decline.Selected);
                Mouse(form, "OnMouseMove", 600, 300);
                Mouse(form, "OnMouseUp", 600, 300);
                // Dragging 100 pixels across empty space scrolls by 100 and leaves object
                // coordinates unchanged.
                Assert.Equal(100, Panel(form).HorizontalScroll.Value);
                Assert.Equal(3000, approve.Left);
                Ui.Click(form, "menuItemSelectAll");
                Assert.True(approve.Selected && decline.Selected);
            });
        }

        [Fact]
        public void DeleteCutCopyPaste_OfSelectedObjectsAndArrows()
        {
            With(form =>
            {
                Decision(form);
                Model model = App(form).Model;
                Condition age = model.Conditions.Single();
                Action approve = model.Actions.Single(a => a.Name == "Approve");
                Click(form, age);
                // Shift adds Approve to the selected condition.
                Click(form, approve, Keys.Shift | Keys.ShiftKey);
                Ui.Click(form, "menuItemCopy");
                Ui.Click(form, "menuItemPaste");
                // Pasting the condition and Approve adds two objects: 3 + 2 = 5, each copy with
                // its own Id.
                Assert.Equal(5, model.Objects.Count);
                Condition copy = model.Conditions.Single(c => c != age);
                Action approveCopy = model.Actions.Single(a => a.Name == "Approve" && a != approve);
                Assert.NotEqual(age.Id, copy.Id);
                // In the copy, Yes points at the copied Approve. No pointed at Decline, which was
                // not copied, so it is left unconnected and the copy is incomplete.
                Assert.Same(approveCopy, copy.Values[0].Destination);
                Assert.Null(copy.Values[1].Destination);
                Assert.False(copy.Complete);
                Action decline = model.Actions.Single(a => a.Name == "Decline");
                Click(form, decline);
                // Deleting Decline also clears the original's No arrow and leaves the copy
                // untouched.
                Ui.Click(form, "menuItemDelete");
                Assert.False(model.Objects.ContainsKey(decline.Id));
                Assert.Null(age.Values[1].Destination);
                Assert.Same(approveCopy, copy.Values[0].Destination);
                Click(form, approveCopy);
                Ui.Click(form, "menuItemCut");
                // Cut removes the copied Approve and the copy's Yes arrow, leaving the names Age,
                // Age, Approve.
                Assert.Equal(new[] { "Age", "Age", "Approve" }, model.Objects.Values.Select(o => o.Name).OrderBy(n => n));
                Assert.Null(copy.Values[0].Destination);
                // Pasting the cut action puts a second Approve back into both the model and the
                // tree.
                Ui.Click(form, "menuItemPaste");
                Assert.Equal(2, model.Actions.Count(a => a.Name == "Approve"));
                Assert.Equal(new[] { "Approve", "Approve" }, Tree(form, 1));
            });
        }

        [Fact]
        public void UndoRedo_StepBackAndForwardKeepingArrows()
        {
            With(form =>
            {
                Decision(form);
                AddAction(form, "Refer");
                AddAction(form, "Hold");
                // Undo removes only the last addition, Hold. After the redo the tree lists Hold
                // before Refer although it was added later, because the tree sorts by name.
                Ui.Click(form, "menuItemUndo");
                Assert.Equal(new[] { "Approve", "Decline", "Refer" }, Tree(form, 1));
                Assert.Equal(new[] { "Approve", "Decline" }, App(form).Model.Conditions.Single().Values.Select(v => v.Destination.Name));
                Assert.True(Enabled(form, "menuItemRedo"));
                Ui.Click(form, "menuItemRedo");
                Assert.Equal(new[] { "Approve", "Decline", "Hold", "Refer" }, Tree(form, 1));
                Assert.Equal(new[] { "Approve", "Decline" }, App(form).Model.Conditions.Single().Values.Select(v => v.Destination.Name));
                // Redo is disabled once nothing is left to redo.
                Assert.False(Enabled(form, "menuItemRedo"));
            });
        }

        [Fact]
        public void SaveAsCloseOpen_RoundTripTheModelFileAndReportAnUnreadableOne()
        {
            // The file is deleted first so that Save As writes a new file rather than finding one
            // from an earlier run.
            string folder = Path.Combine(Path.GetTempPath(), "ixsalix-save");
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "loans.kbs");
            File.Delete(file);
            With(form =>
            {
                Decision(form);
                string[] question = new string[1];
                Ui.WhenMessage(question, DialogResult.Yes);
                // Closing a changed model asks to save. After Yes, the form found with an editable
                // combo box is cancelled, so the close is abandoned and all three objects remain.
                Ui.When(f => Ui.All(f).OfType<ComboBox>().Any(c => c.DropDownStyle == ComboBoxStyle.DropDown), f => Ui.Press(f, "Cancel"));
                Ui.Click(form, "menuItemClose");
                Assert.StartsWith("The model has changed", question[0]);
                Assert.Equal(3, App(form).Model.Objects.Count);
                // Save As renames the model after the file without its extension: loans.kbs gives
                // "loans".
                Ui.WhenFile(file);
                Ui.Click(form, "menuItemSaveAs");
                Assert.Contains("<ValueName>Yes</ValueName>", File.ReadAllText(file));
                Assert.Equal("loans", App(form).Model.Name);
                Assert.False(App(form).Dirty);
                Ui.Click(form, "menuItemClose");
                Assert.Empty(App(form).Model.Objects);
                // With no model open, Save is disabled.
                Assert.False(Enabled(form, "menuItemSave"));
                Ui.WhenFile(file);
                Ui.Click(form, "menuItemOpen");
                Condition age = App(form).Model.Conditions.Single();
                Assert.Equal(new[] { "Approve", "Decline" }, age.Values.Select(v => v.Destination.Name));
                Assert.True(age.Complete);
                Assert.Equal(new[] { "Age" }, Tree(form, 0));
                Ui.When<ModelDialog>(d => { Ui.Type(d, "textBoxName", "Bank"); Ui.Click(d, "buttonOk"); });
                Ui.Click(form, "menuItemProperties");
                // Save writes to the current file without a file prompt, so the renamed model
                // appears in it.
                Ui.Click(form, "menuItemSave");
                Assert.Equal("File saved.", Status(form));
                Assert.Contains("<Name>Bank</Name>", File.ReadAllText(file));
                string broken = Path.Combine(folder, "broken.kbs");
                // A truncated XML file must fail to open with a message naming the path.
                File.WriteAllText(broken, "<Model><Name>");
                string[] message = new string[1];
                Ui.WhenFile(broken);
                Ui.WhenMessage(message, DialogResult.OK);
                Ui.Click(form, "menuItemOpen");
                Assert.StartsWith("Could not open the file, " + broken + ".", message[0]);
                // The failed open leaves the recent list and the loaded model as they were.
                Assert.Equal(new[] { file }, App(form).GetRecentFileList());
                Assert.Equal(new[] { "Age" }, Tree(form, 0));
            });
        }

        [Fact]
        public void Download_OpensAModelFromAnHttpAddress()
        {
            HttpListener listener = new HttpListener();
            // Random().Next(1000) gives 0 to 999, so the port falls between 8000 and 8999.
            int port = 8000 + new Random().Next(1000);
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            // Answers one request with a one-action model whose Name element is "x"; the test
            // expects "remote", the name taken from the address, instead.
            Task serve = Task.Run(() =>
            {
                HttpListenerContext context = listener.GetContext();
                byte[] body = System.Text.Encoding.UTF8.GetBytes("<?xml version=\"1.0\"?><Model><Name>x</Name><Description>Remote</Description>" +
                    "<Action><Id>a1</Id><Name>Approve</Name><Prompt>Approve.</Prompt><Description /><Left>0</Left><Top>0</Top></Action></Model>");
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            });
            try
            {
                With(form =>
                {
                    Ui.When<AcquireStringDialog>(d => { d.Value = "http://127.0.0.1:" + port + "/models/remote.kbs"; Ui.Click(d, "ok"); });
                    Ui.Click(form, "menuItemDownload");
                    Assert.Equal("remote", App(form).Model.Name);
                    Assert.Equal("Remote", App(form).Model.Description);
                    Assert.Equal(new[] { "Approve" }, Tree(form, 1));
                    // A downloaded model has an empty CurrentFileName.
                    Assert.Equal("", App(form).CurrentFileName);
                });
                // Waits at most five seconds for the server task; the listener is closed in every
                // case.
                serve.Wait(5000);
            }
            finally { listener.Close(); }
        }

        [Fact]
        public void SaveDiagram_WritesABitmapOfTheDiagram()
        {
            string file = Path.Combine(Path.GetTempPath(), "ixsalix-diagram.bmp");
            string saved = Path.ChangeExtension(file, "kbs");
            File.Delete(file);
            File.Delete(saved);
            With(form =>
            {
                Decision(form);
                Ui.WhenFile(file);
                // Saves the diagram as an image, which the status bar confirms.
                Ui.Click(form, "menuItemSaveDiagram");
                Assert.Equal("Image saved.", Status(form));
                // The model still has no file of its own, so Save is answered with a .kbs path
                // beside the image.
                Ui.WhenFile(saved);
                Ui.Click(form, "menuItemSave");
                Assert.True(File.Exists(saved));
                Model model = App(form).Model;
                using (Bitmap image = new Bitmap(file))
                {
                    Assert.Equal(System.Drawing.Imaging.ImageFormat.Bmp, image.RawFormat);
                    // The bitmap spans from the origin to the largest Right and Bottom over all
                    // objects.
                    Assert.Equal(new Size(model.Objects.Values.Max(o => o.Right), model.Objects.Values.Max(o => o.Bottom)), image.Size);
                    Condition age = model.Conditions.Single();
                    // The complete condition is drawn light blue at the same inner point the pink
                    // check uses.
                    Assert.Equal(Color.LightBlue.ToArgb(), image.GetPixel(age.Left + age.ImageWidth + 3, age.Top + 40).ToArgb());
                }
            });
        }

        [Fact]
        public void Print_TilesTheDiagramIntoPagesOnTheDefaultPrinter()
        {
            With(form =>
            {
                Decision(form);
                Action approve = App(form).Model.Actions.First();
                int left = approve.Left;
                // Moving Approve to x 900 makes the diagram wider than one page, so it tiles into
                // two pages.
                approve.Left = 900;
                System.Drawing.Printing.PrintDocument document = Ui.Get<System.Drawing.Printing.PrintDocument>(form, "printDocumentDiagram");
                System.Drawing.Printing.PrintController printer = document.PrintController;
                System.Drawing.Printing.PreviewPrintController preview = new System.Drawing.Printing.PreviewPrintController();
                // The preview controller keeps the pages as images instead of printing them; the
                // original controller is restored afterwards.
                document.PrintController = preview;
                Ui.When(f => f.Text == "Print", f => Ui.Press(f, "OK"));
                Ui.Click(form, "menuItemPrint");
                Assert.Equal("Loans Diagram", document.DocumentName);
                Assert.Equal(2, preview.GetPreviewPageInfo().Length);
                Bitmap page = (Bitmap)preview.GetPreviewPageInfo()[1].Image;
                // On the second page, drawing is shifted left by printWidth, one page's width, so
                // Approve's pixel sits at its Left minus printWidth, plus the icon width plus 3.
                int x = approve.Left - Ui.Get<int>(form, "printWidth") + approve.ImageWidth + 3;
                Assert.Equal(GraphicalObject.COLOR_ANSWER.ToArgb(), page.GetPixel(x, approve.Top + 40).ToArgb());
                approve.Left = left;
                document.PrintController = printer;
                int pages = 0;
                document.PrintPage += (s, e) => pages++;
                Ui.When(f => f.Text == "Print", f => Ui.Press(f, "OK"));
                // With Approve back in place the diagram fits one page, counted through PrintPage.
                Ui.Click(form, "menuItemPrint");
                Assert.Equal(1, pages);
                // The document prints to the system's default printer.
                Assert.Equal(new System.Drawing.Printing.PrinterSettings().PrinterName, document.PrinterSettings.PrinterName);
            });
        }

        [Fact]
        public void View_ZoomTreePrintAreaAndRefresh()
        {
            With(form =>
            {
                NewModel(form, "Loans");
                AddAction(form, "Decline");
                Action approve = AddAction(form, "Approve");
                Ui.Click(form, "menuItemZoomOut");
                // One zoom-out step from 1.0 gives 0.9; zooming in returns to 1.0, each checked to
                // three decimal places.
                Assert.Equal(0.9f, Panel(form).ZoomPercent, 3);
                Assert.True(Enabled(form, "menuItemZoomIn"));
                Ui.Click(form, "menuItemZoomIn");
                Assert.Equal(1.0f, Panel(form).ZoomPercent, 3);
                Ui.Click(form, "menuItemShowTree");
                Assert.False(Ui.Get<TreeView>(form, "treeViewMain").Visible);
                Ui.Click(form, "menuItemShowTree");
                Assert.True(Ui.Get<TreeView>(form, "treeViewMain").Visible);
                Ui.Click(form, "menuItemDisplayPrintArea");
                // The print area starts shown, so one click hides it.
                Assert.False(Panel(form).DisplayPrintArea);
                // A rename made in code does not reach the tree until Refresh rebuilds it, sorted
                // with Accept before Decline.
                approve.Name = "Accept";
                Ui.Click(form, "menuItemRefresh");
                Assert.Equal(new[] { "Accept", "Decline" }, Tree(form, 1));
            });
        }

        [Fact]
        public void Run_WalksFromTheStartConditionAndShowsTheErrorPanelWhenIncomplete()
        {
            With(form =>
            {
                Decision(form);
                Model model = App(form).Model;
                Action approve = model.Actions.Single(a => a.Name == "Approve");
                Action decline = model.Actions.Single(a => a.Name == "Decline");
                // An extra arrow from Approve to Decline makes a run that ends at Approve go on to
                // Decline, so both prompts show, joined by a newline.
                approve.Values.Add(new Connection { Source = approve, Destination = decline });
                approve.ValueIds.Add(decline.Id);
                TabControl tabs = Ui.Get<TabControl>(form, "tabControlMain");
                ListBox values = Ui.Get<ListBox>(form, "listBoxValues");
                Label prompt = Ui.Get<Label>(form, "labelPrompt");
                // Opening the Run tab starts at Age, showing its prompt and its values in order.
                tabs.SelectedIndex = 1;
                Assert.Equal("Age?", prompt.Text);
                Assert.Equal(new[] { "Yes", "No" }, values.Items.Cast<string>());
                // No value is chosen here and the run ends at Approve, the Yes branch.
                Ui.Click(form, "buttonNext");
                Assert.Equal("Approve." + Environment.NewLine + "Decline.", prompt.Text);
                Assert.Equal("Model execution complete.", Ui.Get<TextBox>(form, "textBoxSolutionMessage").Text);
                // Previous steps back to Age, where choosing No leads only to Decline.
                Ui.Click(form, "buttonPrevious");
                values.SelectedIndex = 1;
                Ui.Click(form, "buttonNext");
                Assert.Equal("Decline.", prompt.Text);
                Ui.Click(form, "buttonRestart");
                Assert.Equal("Age?", prompt.Text);
                tabs.SelectedIndex = 0;
                // A new condition whose only value, High, has no arrow makes the model incomplete,
                // so the Run tab shows the error panel naming Income.
                AddCondition(form, "Income", "High");
                tabs.SelectedIndex = 1;
                Assert.True(Ui.Get<Panel>(form, "panelError").Visible);
                Assert.EndsWith("The following conditions are not completely connected:" + Model.NL + "Income" + Model.NL, Ui.Get<Label>(form, "labelError").Text);
            });
        }

        [Fact]
        public void About_ShowsProductNameVersionAndCopyright()
        {
            With(form =>
            {
                string[] text = null;
                Ui.When<AboutDialog>(d =>
                {
                    text = new[] { "appName", "revision", "copyRight" }.Select(l => Ui.Get<Label>(d, l).Text).ToArray();
                    Ui.Click(d, "ok");
                });
                Ui.Click(form, "menuItemAbout");
                // The main form is enabled again once the about box is closed.
                Assert.True(form.Enabled);
                Assert.Equal(new[] { "Ixsalix", "Rev: 1.0.0", "Copyright (c) " + DateTime.Now.Year + " by Ixsalix.  All Rights Reserved." }, text);
            });
        }

        [Fact]
        public void Exit_AsksToSaveAndKeepsFolderAndRecentFilesForTheNextStart()
        {
            // The program's Application keeps its settings in an .xml file beside the executable.
            // The file is deleted before and after, so each start reads none.
            string settings = Application.ChangeExtension(System.Windows.Forms.Application.ExecutablePath, "xml");
            string folder = Path.Combine(Path.GetTempPath(), "ixsalix-exit");
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "Loans.kbs");
            File.Delete(file);
            File.Delete(settings);
            try
            {
                string[] question = new string[1];
                bool keptOpen = false;
                Ui.Run(() =>
                {
                    Ui.When<SplashDialog>(s => s.Close());
                    Ui.When(f => f is IxsalixMainForm && System.Windows.Forms.Application.OpenForms.Count == 1, f =>
                    {
                        IxsalixMainForm form = (IxsalixMainForm)f;
                        NewModel(form, "Loans");
                        AddAction(form, "Approve");
                        Ui.WhenMessage(question, DialogResult.Yes);
                        Ui.When(d => Ui.All(d).OfType<ComboBox>().Any(c => c.DropDownStyle == ComboBoxStyle.DropDown), d => Ui.Press(d, "Cancel"));
                        // The first close asks to save; Yes leads to the combo-box form, which is
                        // cancelled, so the form must stay visible. Only then does Exit save to
                        // Loans.kbs.
                        form.Close();
                        keptOpen = form.Visible;
                        if (! keptOpen) return;
                        Ui.WhenMessage(question, DialogResult.Yes);
                        Ui.WhenFile(file);
                        Ui.Click(form, "menuItemExit");
                    });
                    Ui.Call(typeof(IxsalixMainForm).Assembly.GetType("Ixsalix.Program"), "Main");
                });
                Assert.True(keptOpen);
                Assert.StartsWith("The model has changed", question[0]);
                Assert.True(File.Exists(file));
                // A new Application built from the same executable path must read back the folder
                // and the recent file left by the run.
                Application next = new Application("Ixsalix", "1", System.Windows.Forms.Application.ExecutablePath);
                Assert.Equal(folder, next.CurrentPath);
                Assert.Equal(new[] { file }, next.GetRecentFileList());
                next.PushRecentFilesStack(Path.Combine(folder, "Bank.kbs"));
                // Two save-and-reload rounds must keep the order newest first: Bank, then Loans.
                for (int restart = 0; restart < 2; restart++)
                {
                    next.SaveXml();
                    next = new Application("Ixsalix", "1", System.Windows.Forms.Application.ExecutablePath);
                    Assert.Equal(new[] { Path.Combine(folder, "Bank.kbs"), file }, next.GetRecentFileList());
                }
            }
            finally { File.Delete(settings); }
        }

        [Fact]
        public void RecentFiles_ListNewestFirstOpenTheChosenOneAndDropAnUnreadableOne()
        {
            File.Delete(Application.ChangeExtension(System.Windows.Forms.Application.ExecutablePath, "xml"));
            string folder = Path.Combine(Path.GetTempPath(), "ixsalix-recent");
            Directory.CreateDirectory(folder);
            string loan = Path.Combine(folder, "Loan.kbs"), bank = Path.Combine(folder, "Bank.kbs");
            File.Delete(loan);
            File.Delete(bank);
            With(form =>
            {
                Func<string[]> recent = () => Ui.Get<ToolStripMenuItem>(form, "menuItemRecentFiles").DropDownItems.Cast<ToolStripItem>().Where(i => i.Available).Select(i => i.Text).ToArray();
                // With no recent files, both the divider and the submenu are hidden.
                Assert.False(Ui.Get<ToolStripItem>(form, "menuItemRecentFilesDivider").Available || Ui.Get<ToolStripItem>(form, "menuItemRecentFiles").Available);
                Decision(form);
                Ui.WhenFile(loan);
                Ui.Click(form, "menuItemSaveAs");
                NewModel(form, "Bank");
                AddCondition(form, "Balance", "Low", "High");
                Ui.WhenFile(bank);
                Ui.Click(form, "menuItemSaveAs");
                // Recent files are listed newest first, so Bank.kbs is above Loan.kbs.
                Assert.Equal(new[] { "Bank.kbs", "Loan.kbs" }, recent());
                Assert.True(Ui.Get<ToolStripItem>(form, "menuItemRecentFilesDivider").Available && Ui.Get<ToolStripItem>(form, "menuItemRecentFiles").Available);
                AddAction(form, "Fee");
                string[] message = new string[1];
                Ui.WhenMessage(message, DialogResult.Cancel);
                // RecentFile2 is Loan.kbs. Fee is unsaved, so Cancel keeps Bank open, and No then
                // discards the change and opens Loan.
                Ui.Click(form, "menuItemRecentFile2");
                Assert.StartsWith("The model has changed", message[0]);
                Assert.Equal(new[] { "Balance" }, Tree(form, 0));
                Ui.WhenMessage(message, DialogResult.No);
                Ui.Click(form, "menuItemRecentFile2");
                Assert.Equal(new[] { "Age" }, Tree(form, 0));
                Assert.Equal(loan, App(form).CurrentFileName);
                // Deleting Bank.kbs makes opening RecentFile1 fail, and the failure drops it from
                // the list.
                File.Delete(bank);
                Ui.WhenMessage(message, DialogResult.OK);
                Ui.Click(form, "menuItemRecentFile1");
                Assert.StartsWith("Could not open the file, " + bank + ".", message[0]);
                Assert.Equal(new[] { "Loan.kbs" }, recent());
            });
        }
    }
}
