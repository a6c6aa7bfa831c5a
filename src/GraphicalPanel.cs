/*
 * Hosts an editable diagram: it paints the application's model under a zoom-and-scroll transform,
 * and turns mouse and key input into selection, dragging, panning, connection building and
 * property edits. MouseDown records the press point and selects objects, MouseMove reuses that
 * point to move every selected object or pan the view, and MouseUp ends the drag. The two stored
 * mouse positions are shared by MouseDown, MouseMove and Paint, while the Ctrl and Shift flags set
 * by the key handlers decide whether a click adds to the selection. Results reach the host through
 * the Message, ExitInfluenceMode and ModelChanged events.
 */
using System;
using System.Drawing;
using System.Data;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Ixsalix
{
    public partial class GraphicalPanel : UserControl
    {
        /// <summary>
        /// Used as a plain scale factor, not a percentage: 1.0f draws at natural size and 2.0f
        /// doubles it, both in the paint transform and in every hit test.
        /// </summary>
        private float zoomPercent;
        private bool mouseButtonDown;
        /// <summary>
        /// Mouse position at the previous step, in control coordinates; in snap mode it only
        /// advances once the pointer has moved more than one grid step.
        /// </summary>
        private Point previousMousePos;
        /// <summary>
        /// Latest mouse position in control coordinates; Paint converts it to model coordinates for
        /// the model's drawing.
        /// </summary>
        private Point lastMousePos;
        /// <summary>
        /// Set by KeyDown and cleared by KeyUp; while either flag is set, a click keeps the current
        /// selection instead of clearing it.
        /// </summary>
        private bool ctrlPressed;
        private bool shiftPressed;
        private bool snapToGrid;
        /// <summary>
        /// Grid spacing in model units; it must be positive, since MouseMove divides by it and the
        /// grid loop in Paint steps by it.
        /// </summary>
        private int gridSize;
        private bool showGrid;
        private bool displayPrintArea;
        private Size printAreaSize;
        /// <summary>
        /// Starts as a fresh Application so the panel can paint before SetApplication supplies the
        /// shared one.
        /// </summary>
        private IApplication app;

        public event EventHandler Message;
        public event EventHandler ExitInfluenceMode;
        public event EventHandler ModelChanged;

        public GraphicalPanel()
        {
            zoomPercent = 1.0f;
            mouseButtonDown = false;
            previousMousePos = new Point(0, 0);
            lastMousePos = new Point(0, 0);
            app = new Application();
            ctrlPressed = false;
            shiftPressed = false;
            snapToGrid = false;
            gridSize = 10;
            showGrid = false;
            displayPrintArea = true;
            printAreaSize = new Size(100, 100);
            InitializeComponent();
        }

        public bool DisplayPrintArea
        {
            get { return displayPrintArea; }
            set { displayPrintArea = value; }
        }

        public int GridSize
        {
            get { return gridSize; }
            set { gridSize = value; }
        }

        public Size PrintAreaSize
        {
            get { return printAreaSize; }
            set { printAreaSize = value; }
        }

        public bool ShowGrid
        {
            get { return showGrid; }
            set { showGrid = value; }
        }

        public bool SnapToGrid
        {
            get { return snapToGrid; }
            set { snapToGrid = value; }
        }

        public bool MouseButtonDown
        {
            get
            {
                return mouseButtonDown;
            }

            set
            {
                mouseButtonDown = value;
            }
        }

        public float ZoomPercent
        {
            get
            {
                return zoomPercent;
            }

            set
            {
                zoomPercent = value;
            }
        }

        /// <summary>
        /// Replaces the model source used by every handler; call it before the panel receives input
        /// so that edits reach the right application.
        /// </summary>
        public void SetApplication(Application app)
        {
            this.app = app;
        }

        private void GraphicalPanel_MouseUp(object sender, MouseEventArgs e)
        {
            // Ends the drag, so later moves only track the pointer for a pending connection.
            MouseButtonDown = false;

            // Only the pan cursor is reset, so a Cross cursor set for connection building survives
            // the release.
            if (this.Cursor == Cursors.SizeAll)
                this.Cursor = Cursors.Default;
        }

        private void GraphicalPanel_MouseMove(object sender, MouseEventArgs e)
        {
            if (!MouseButtonDown)
            {
                // With no button held, the pointer is tracked only while a connection waits for
                // its end point, so Paint can draw the line to the cursor.
                if (app.Model.ConnectionState == ConnectionState.WaitingForEnd)
                {
                    previousMousePos = new Point(lastMousePos.X, lastMousePos.Y);
                    lastMousePos = new Point(e.X, e.Y);
                    Invalidate();
                }

                return;
            }

            bool update = false;
            bool expand = false;
            int minWidth = this.AutoScrollMinSize.Width;
            int minHeight = this.AutoScrollMinSize.Height;

            int d;
            int x = 0;
            int y = 0;
            bool autoScroll = false;

            // In snap mode previousMousePos is left alone, so small moves add up from the last
            // snapped position until they pass a grid step.
            if (SnapToGrid)
                lastMousePos = new Point(e.X, e.Y);
            else
            {
                previousMousePos = new Point(lastMousePos.X, lastMousePos.Y);
                lastMousePos = new Point(e.X, e.Y);
            }

            // While a connection is being added, dragging neither moves objects nor pans.
            if (app.State != ApplicationState.AddingConnection)
            {
                // All selected objects snap from the point held before this move, so each moves by
                // the same grid steps.
                Point snapFrom = previousMousePos;
                foreach (GraphicalObject obj in app.Model.Objects.Values)
                {
                    if (obj.Selected)
                    {
                        if (SnapToGrid)
                        {
                            x = obj.Left;
                            y = obj.Top;

                            d = lastMousePos.X - snapFrom.X;

                            // Example with GridSize 10: the snap point is at X 100, the pointer
                            // reaches 115 and obj.Left is 23, so d is 15 and x becomes (23 + 15) /
                            // 10 * 10 = 30; a move of 8 leaves x at 23.
                            if (Math.Abs(d) > GridSize)
                            {
                                x = (obj.Left + lastMousePos.X - snapFrom.X) / GridSize * GridSize;
                                previousMousePos.X = lastMousePos.X;
                            }

                            d = lastMousePos.Y - snapFrom.Y;

                            if (Math.Abs(d) > GridSize)
                            {
                                y = (obj.Top + lastMousePos.Y - snapFrom.Y) / GridSize * GridSize;
                                previousMousePos.Y = lastMousePos.Y;
                            }
                        }
                        else
                        {
                            x = obj.Left + lastMousePos.X - previousMousePos.X;
                            y = obj.Top + lastMousePos.Y - previousMousePos.Y;
                        }

                        // Objects are clamped at the top-left corner; the scrollable area only
                        // grows, to the right and downward.
                        if (x < 0)
                            x = 0;
                        if (y < 0)
                            y = 0;

                        obj.Left = x;
                        obj.Top = y;

                        // Growing AutoScrollMinSize to the object's far edge keeps a dragged
                        // object reachable by scrolling.
                        d = obj.Left + obj.Width;

                        if (d > minWidth)
                        {
                            minWidth = d;
                            expand = true;
                        }

                        d = obj.Top + obj.Height;

                        if (d > minHeight)
                        {
                            minHeight = d;
                            expand = true;
                        }

                        update = true;
                        autoScroll = true;
                    }
                }

                // No object was selected, so the drag pans: the scroll position follows the mouse
                // delta and is clamped to zero and the scroll bar's Maximum.
                if (!autoScroll)
                {
                    if (HScroll)
                    {
                        x = this.HorizontalScroll.Value + lastMousePos.X - previousMousePos.X;

                        if (x < 0)
                            x = 0;
                        else if (x > this.HorizontalScroll.Maximum)
                            x = this.HorizontalScroll.Maximum;

                        this.HorizontalScroll.Value = x;
                    }

                    if (VScroll)
                    {
                        y = this.VerticalScroll.Value + lastMousePos.Y - previousMousePos.Y;

                        if (y < 0)
                            y = 0;
                        else if (y > this.VerticalScroll.Maximum)
                            y = this.VerticalScroll.Maximum;

                        this.VerticalScroll.Value = y;
                    }
                }

                if (expand)
                    this.AutoScrollMinSize = new Size(minWidth, minHeight);
            }

            // Also redraws while a connection waits for its end, so the line follows the pointer
            // during a drag.
            update = update || app.Model.ConnectionState == ConnectionState.WaitingForEnd;

            if (update)
                Refresh();
        }

        private void GraphicalPanel_MouseDown(object sender, MouseEventArgs e)
        {
            bool update = false;
            bool objectClicked = false;
            string message = "";

            // Both positions start at the press point, so the first MouseMove measures its delta
            // from here.
            MouseButtonDown = true;
            lastMousePos = new Point(e.X, e.Y);
            previousMousePos = new Point(e.X, e.Y);

            // Pressing on an already selected object or connection keeps the whole selection, so
            // the following drag moves every selected item together.
            foreach (GraphicalObject obj in app.Model.Objects.Values)
            {
                if (obj.WithinBlock(lastMousePos, zoomPercent, HorizontalScroll.Value, VerticalScroll.Value) && obj.Selected)
                {
                    // A click during connection building passes the object to the model; a
                    // non-empty returned text means the step was refused, so it is reported and
                    // the connection is abandoned.
                    if (app.Model.ConnectionState == ConnectionState.WaitingForEnd || app.Model.ConnectionState == ConnectionState.WaitingForStart)
                    {
                        message = app.Model.ProcessConnection(obj);

                        if (message.Length > 0)
                        {
                            SendMessage(message);
                            app.Model.AbortConnection();
                        }

                        if (app.State == ApplicationState.AddingConnection)
                            this.Cursor = Cursors.Cross;
                        else
                            this.Cursor = Cursors.Default;
                    }

                    return;
                }

                // Only values with a Destination are drawn as connections and so can be hit.
                for (int i = 0; i < obj.Values.Count; i++)
                {
                    if (obj.Values[i].Destination == null)
                        continue;

                    if (obj.Values[i].WithinBlock(lastMousePos, zoomPercent, HorizontalScroll.Value, VerticalScroll.Value) && obj.Selected)
                        return;
                }
            }

            foreach (GraphicalObject obj in app.Model.Objects.Values)
            {
                // Hit tests take zoom and scroll, because lastMousePos is in control coordinates,
                // not model coordinates.
                if (obj.WithinBlock(lastMousePos, zoomPercent, HorizontalScroll.Value, VerticalScroll.Value))
                {
                    obj.Selected = true;
                    update = true;
                    objectClicked = true;

                    if (app.Model.ConnectionState == ConnectionState.WaitingForEnd || app.Model.ConnectionState == ConnectionState.WaitingForStart)
                    {
                        message = app.Model.ProcessConnection(obj);

                        if (message.Length > 0)
                        {
                            SendMessage(message);
                            app.Model.AbortConnection();
                        }

                        if (app.State == ApplicationState.AddingConnection)
                            this.Cursor = Cursors.Cross;
                        else
                            this.Cursor = Cursors.Default;
                    }
                }
                else
                {
                    // Without Ctrl or Shift, each object that was not hit loses its selection;
                    // update is set only when that changes what is shown.
                    if (!ctrlPressed && !shiftPressed)
                    {
                        if (obj.Selected)
                            update = true;

                        obj.Selected = false;
                    }
                }

                for (int i = 0; i < obj.Values.Count; i++)
                {
                    if (obj.Values[i].Destination == null)
                        continue;

                    if (obj.Values[i].WithinBlock(lastMousePos, zoomPercent, HorizontalScroll.Value, VerticalScroll.Value))
                    {
                        obj.Values[i].Selected = true;
                        update = true;
                        objectClicked = true;
                    }
                    else
                    {
                        if (!ctrlPressed && !shiftPressed)
                        {
                            if (obj.Values[i].Selected)
                                update = true;

                            obj.Values[i].Selected = false;
                        }
                    }
                }
            }

            if (update)
                Refresh();

            // Nothing was clicked: the drag pans the view
            if (!objectClicked)
                this.Cursor = Cursors.SizeAll;
        }

        private void GraphicalPanel_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Property edits are blocked while a connection is in progress.
            if (app.Model.ConnectionState != ConnectionState.Idle)
                return;

            // Each object under the pointer opens its own dialog, so overlapping objects are
            // edited one after another.
            foreach (GraphicalObject obj in app.Model.Objects.Values)
            {
                if (obj.WithinBlock(new Point(e.X, e.Y), zoomPercent, HorizontalScroll.Value, VerticalScroll.Value))
                {
                    // Like every other edit, the state after it is pushed, and only if the dialog
                    // reports a change.
                    if (obj.ShowPropertiesDialog())
                    {
                        app.Dirty = true;
                        app.PushUndoStack(app.Model);
                        SendModelChanged();
                    }
                }
            }
        }

        private void GraphicalPanel_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control)
                ctrlPressed = true;

            if (e.Shift)
                shiftPressed = true;
        }

        private void GraphicalPanel_KeyUp(object sender, KeyEventArgs e)
        {
            // Any key release clears both flags, even when the other modifier is still held.
            ctrlPressed = false;
            shiftPressed = false;
        }

        private void GraphicalPanel_Paint(object sender, PaintEventArgs e)
        {
            // The font, pen and matrix are created on each paint and disposed at its end.
            Font printAreaFont = new Font("Times New Roman", 12);

            Pen gridPen = new Pen(Brushes.Silver, 1.0f);

            // The translation holds AutoScrollPosition, which is negative once scrolled;
            // Matrix.Scale prepends by default, so model points are scaled first and then shifted
            // by the scroll offset in screen pixels.
            Matrix tempMatrix = new Matrix(1.0f, 0.0f, 0.0f, 1.0f,
                this.AutoScrollPosition.X, this.AutoScrollPosition.Y);

            tempMatrix.Scale(zoomPercent, zoomPercent);

            e.Graphics.Transform = tempMatrix;

            if (ShowGrid)
            {
                // Each grid point is a one-pixel dash, drawn in model units up to the control's
                // own Height and Width.
                for (int i = GridSize; i < Height; i += GridSize)
                {
                    for (int j = GridSize; j < Width; j += GridSize)
                        e.Graphics.DrawLine(gridPen, j, i, j + 1, i);
                }
            }

            if (DisplayPrintArea)
            {
                int k = 1;
                string pageCaption = "";

                // Tiles the scrollable area in print-sized pages numbered row by row; with
                // AutoScrollMinSize 250 by 150 and pages of 100 by 100 it draws pages 1 to 6. Both
                // page dimensions must be positive or the loops never advance.
                for (int i = 0; i < AutoScrollMinSize.Height; i += PrintAreaSize.Height)
                {
                    for (int j = 0; j < AutoScrollMinSize.Width; j += PrintAreaSize.Width)
                    {
                        pageCaption = "Page " + k;

                        e.Graphics.DrawRectangle(gridPen, j, i, PrintAreaSize.Width,
                            PrintAreaSize.Height);
                        e.Graphics.DrawString(pageCaption, printAreaFont, Brushes.Silver,
                            j, i);

                        k++;
                    }
                }
            }

            // The pointer is mapped to model coordinates for the model's drawing; with zoom 2,
            // mouse at (100, 40) and horizontal scroll 60, it gives (50 + 30, 20) = (80, 20).
            Point point = new Point(
                (int)(lastMousePos.X / zoomPercent),
                (int)(lastMousePos.Y / zoomPercent));

            app.Model.Draw(e.Graphics,
                point.X + (int)(HorizontalScroll.Value / zoomPercent),
                point.Y + (int)(VerticalScroll.Value / zoomPercent));

            printAreaFont.Dispose();
            gridPen.Dispose();
            tempMatrix.Dispose();
        }

        private void GraphicalPanel_Scroll(object sender, ScrollEventArgs e)
        {
            // Redraws at once, so the content tracks the scroll bars during the scroll.
            Refresh();
        }

        private void GraphicalPanel_SizeChanged(object sender, EventArgs e)
        {
            ActionRecalculateSize();
        }

        /// <summary>
        /// Sets the scrollable area to the furthest Right and Bottom of all objects, unscaled by
        /// zoom; an empty model gives 0 by 0, so AutoScrollMinSize can shrink here but not in
        /// MouseMove.
        /// </summary>
        public void ActionRecalculateSize()
        {
            int width = 0;
            int height = 0;

            foreach (GraphicalObject obj in app.Model.Objects.Values)
            {
                if (obj.Right > width)
                    width = obj.Right;

                if (obj.Bottom > height)
                    height = obj.Bottom;
            }

            AutoScrollMinSize = new Size(width, height);
        }

        public void SetCursorToCross()
        {
            this.Cursor = Cursors.Cross;
        }

        public void SetCursorToDefault()
        {
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// The message argument is not passed on; handlers receive empty EventArgs.
        /// </summary>
        public void SendExitInfluence(string message)
        {
            // Reads the event field directly, so at least one handler must be attached before this
            // is called; this holds for the other two Send methods as well.
            Delegate[] del = ExitInfluenceMode.GetInvocationList();
            foreach (EventHandler handler in del)
            {
                handler(this, new EventArgs());
            }
        }

        public void SendMessage(string message)
        {
            Delegate[] del = Message.GetInvocationList();
            foreach (EventHandler handler in del)
            {
                // The text travels inside a MessageEvent, which handlers must cast the args to.
                handler(this, new MessageEvent(message));
            }
        }

        public void SendModelChanged()
        {
            Delegate[] del = ModelChanged.GetInvocationList();
            foreach (EventHandler handler in del)
            {
                handler(this, new EventArgs());
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // base.OnKeyDown raises KeyDown first, so the modifier flags are already updated when
            // Escape is handled.
            base.OnKeyDown(e);

            if (e.KeyCode == Keys.Escape)
            {
                // Escape before a start point is chosen, or after a refused connection, asks the
                // host to leave the mode; with a start point already chosen, it only drops the
                // pending connection and redraws.
                if (app.Model.ConnectionState == ConnectionState.WaitingForStart || app.Model.ConnectionState == ConnectionState.AbortedIllegal)
                    SendExitInfluence("");
                else if (app.Model.ConnectionState == ConnectionState.WaitingForEnd)
                {
                    app.Model.AbortConnection();
                    Invalidate();
                }
            }
        }
    }
}
