/*
 * Base for the drawable nodes: it holds a node's id, texts, position, size and outgoing
 * connections, and it handles name wrapping, drawing, hit testing and XML reading and writing.
 * Construct() fills defaults and a fresh id, and the copy and XML overloads build on it;
 * subclasses override it to set their own size. Connections live in two parallel lists: Values
 * holds Connection objects whose Destination may be unset, and ValueIds holds destination ids from
 * XML or a copy, index for index. Draw measures the wrapped name and rewrites width and height,
 * which moves Right and Bottom for hit tests.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;

namespace Ixsalix
{
    public partial class GraphicalObject : IComparable
    {
        public const String PROPERTY_ID = "Id";
        public const String PROPERTY_NAME = "Name";
        public const String PROPERTY_PROMPT = "Prompt";
        public const String PROPERTY_DESCRIPTION = "Description";
        public const String PROPERTY_LEFT = "Left";
        public const String PROPERTY_TOP = "Top";
        public const String PROPERTY_WIDTH = "Width";
        public const String PROPERTY_HEIGHT = "Height";
        public const String PROPERTY_SELECTED = "Selected";
        public const String PROPERTY_LINE_1 = "";
        public const String PROPERTY_LINE_2 = "";
        public const String PROPERTY_LINE_3 = "";
        public const String PROPERTY_VALUENAME = "ValueName";
        public const String PROPERTY_VALUEOBJECT = "ValueObject";
        public static readonly Color SELECTED_COLOR = Color.Silver;
        public static readonly Color SELECTED_BACKGROUND_COLOR = Color.DarkGray;
        public static readonly SolidBrush SELECTED_BRUSH = new SolidBrush(SELECTED_COLOR);
        public static readonly SolidBrush SELECTED_BACKGROUND_BRUSH = new SolidBrush(SELECTED_BACKGROUND_COLOR);
        public static readonly SolidBrush TEXT_BRUSH = new SolidBrush(Color.Black);
        public static readonly Color COLOR_ANSWER = Color.LightGreen;
        public static readonly Color COLOR_CONDITION = Color.LightBlue;
        public static readonly Color COLOR_ERROR = Color.Pink;
        /// <summary>
        /// TEXT_SPACE pads text from the icon and between lines; TEXT_SIZE is the font size in
        /// points and also the extra width Draw adds to the text box.
        /// </summary>
        public const int TEXT_SPACE = 5;
        public const int TEXT_SIZE = 10;
        public const String TEXT_FONT_NAME = "Courier New";
        /// <summary>
        /// Longest line, in characters, that CreateLinesForGraphics puts on any of the three lines.
        /// </summary>
        private const int MAX_CHARACTER_LENGTH = 25;
        /// <summary>
        /// Shared by all objects; CreateIndex pre-increments it, so its first call returns 1.
        /// </summary>
        private static int nextIndex = 0;
        /// <summary>
        /// Zero until the first CreateId call seeds it from the clock; shared by all objects.
        /// </summary>
        private static Int64 nextId;
        private String id;
        private String name;
        private String prompt;
        private String description;
        private int left;
        private int top;
        /// <summary>
        /// Internal so subclass Construct methods can set the starting size; Draw overwrites both
        /// with the measured text width and the icon height.
        /// </summary>
        internal int width;
        internal int height;
        private bool selected;
        private Model model;
        private String line1;
        private String line2;
        private String line3;
        /// <summary>
        /// Entry i is the destination id for values[i], filled by the copy and XML paths.
        /// </summary>
        private List<String> valueIds;
        private List<Connection> values;

        /// <summary>
        /// Sets nothing; the lists and id that other members use come from a Construct overload,
        /// which the subclass constructors call.
        /// </summary>
        public GraphicalObject()
            : base()
        {
        }

        public GraphicalObject(GraphicalObject o)
        {
            Construct(o);
        }

        public GraphicalObject(XmlElement element)
        {
            // Defaults first, so the lists exist for the reader to append to and absent elements
            // keep their default values.
            Construct();
            Construct(element);
        }

        public virtual void Construct()
        {
            Name = "";
            Prompt = "";
            Description = "";
            Left = 0;
            Top = 0;
            Selected = false;
            line1 = "";
            line2 = "";
            line3 = "";
            values = new List<Connection>();
            valueIds = new List<String>();
            // A fresh id on each call; the copy path then overwrites it with the source's.
            id = CreateId();
        }

        public void Construct(GraphicalObject o)
        {
            // This is the virtual call, so an overriding subclass resets its own fields here too,
            // before anything is copied.
            Construct();
            Name = o.Name;
            Prompt = o.Prompt;
            Description = o.Description;
            Left = o.Left;
            Top = o.Top;
            Selected = o.Selected;
            // The copy keeps the source's id, so both objects share one id.
            id = o.id;
            model = o.model;
            CreateLinesForGraphics();
            values = new List<Connection>();
            valueIds = new List<String>();
            Connection c = null;
            // Each new connection points back at the copy and carries only the text; the
            // destination is recorded by id in valueIds (empty when there was none) and is not
            // linked, so the copy starts unconnected.
            foreach (Connection v in o.Values)
            {
                c = new Connection();
                c.Source = this;
                c.Text = v.Text;
                values.Add(c);
                if (v.Destination == null)
                {
                    valueIds.Add("");
                }
                else 
                {
                    valueIds.Add(v.Destination.Id);
                }
            }
        }

        public virtual void Construct(XmlElement element)
        {
            Connection c = null;
            // Children are matched by tag name and unknown tags are skipped; a repeated tag
            // overwrites a single property but appends to the value lists.
            foreach (XmlElement child in element.ChildNodes)
            {
                switch (child.Name)
                {
                    case PROPERTY_ID:
                        id = child.InnerText;
                        break;
                    case PROPERTY_NAME:
                        name = child.InnerText;
                        break;
                    case PROPERTY_PROMPT:
                        Prompt = child.InnerText;
                        break;
                    case PROPERTY_DESCRIPTION:
                        Description = child.InnerText;
                        break;
                    case PROPERTY_LEFT:
                        // A Left that does not parse as an integer is ignored, and the earlier
                        // value, 0 from Construct(), stays.
                        try
                        {
                            Left = Int32.Parse(child.InnerText);
                        }
                        catch
                        {
                        }
                        break;
                    case PROPERTY_TOP:
                        try
                        {
                            Top = Int32.Parse(child.InnerText);
                        }
                        catch
                        {
                        }
                        break;
                    case PROPERTY_VALUENAME:
                        // ValueName and ValueObject children go into separate lists, so they stay
                        // paired only when the XML lists them in matching order, as
                        // CreateXmlElements writes them.
                        c = new Connection();
                        c.Text = child.InnerText;
                        c.Source = this;
                        values.Add(c);
                        break;
                    case PROPERTY_VALUEOBJECT:
                        valueIds.Add(child.InnerText);
                        break;
                }
            }

            // Lines are rebuilt because Name may have changed.
            CreateLinesForGraphics();
        }

        public String Id
        {
            get { return id; }
            set { id = value; }
        }

        public String Name
        {
            get { return name; }
            set { name = value; }
        }

        public String Prompt
        {
            get { return prompt; }
            set { prompt = value; }
        }
        public String Description
        {
            get { return description; }
            set { description = value; }
        }
        public int Left
        {
            get { return left; }
            set { left = value; }
        }
        public int Right
        {
            // Right and Bottom follow width and height, which Draw resets, so they reflect the
            // last drawn size.
            get { return left + width; }
        }
        public int Top
        {
            get { return top; }
            set { top = value; }
        }
        public int Bottom
        {
            get { return top + height; }
        }
        public int Width
        {
            get { return width; }
        }
        public int Height
        {
            get { return height; }
        }
        public bool Selected
        {
            get { return selected; }
            set { selected = value; }
        }

        public Rectangle Rect
        {
            get
                {
                return new Rectangle (this.Left, this.Top, this.Width, this.Height);
                }
        }

        public Model Model
        {
            get { return model; }
            internal set { model = value; }
        }

        public virtual int ImageWidth
        {
            get
                {
                return 0;
                }
        }

        public virtual int ImageHeight
        {
            get
                {
                return 0;
                }
        }

        public virtual int ImageHalfWidth
        {
            get
                {
                return 0;
                }
        }

        public virtual int ImageHalfHeight
        {
            get
                {
                return 0;
                }
        }

        public virtual Color Color
        {
            get 
                {
                return COLOR_ANSWER;
                }
        }

        public virtual String ClassName
        {
            get
                {
                return "GraphicalObject";
                }
        }

        public String Line1
        {
            get { return line1; }
        }
        public String Line2
        {
            get { return line2; }
        }
        public String Line3
        {
            get { return line3; }
        }
        /// <summary>
        /// Wraps Name into Line1 to Line3 of at most MAX_CHARACTER_LENGTH characters each, broken
        /// at the last space that fits, or mid-word when there is none. Text past the third line is
        /// not shown.
        /// </summary>
        public void CreateLinesForGraphics()
        {
            String[] lines = new String[3];
            String rest = Name.Trim();
            for (int i = 0; i < 3; i++)
            {
                if (rest.Length <= MAX_CHARACTER_LENGTH)
                {
                    lines[i] = rest;
                    rest = "";
                    continue;
                }
                int cut = rest.LastIndexOf(' ', MAX_CHARACTER_LENGTH);
                // A result of -1 means no space in the first 26 characters, and the line is then
                // cut hard at 25, splitting a word.
                if (cut <= 0)
                {
                    cut = MAX_CHARACTER_LENGTH;
                }
                lines[i] = rest.Substring(0, cut).TrimEnd();
                rest = rest.Substring(cut).TrimStart();
            }
            line1 = lines[0];
            line2 = lines[1];
            line3 = lines[2];
        }

        public List<String> ValueIds
        {
            get { return valueIds; }
        }
        public List<Connection> Values
        {
            get { return values; }
        }

        public void CreateXml(XmlDocument doc, XmlNode node)
        {
            node.AppendChild(CreateXml(doc));
        }

        /// <summary>
        /// Virtual so subclasses can write more children. The order is Id, Name, Prompt,
        /// Description, Left, Top, then one ValueName/ValueObject pair per connection, which is the
        /// order Construct(XmlElement) relies on to pair them again.
        /// </summary>
        public virtual void CreateXmlElements(XmlDocument doc, XmlNode node)
        {
            XmlElement element = null;
            element = doc.CreateElement(PROPERTY_ID);
            element.InnerText = Id;
            node.AppendChild(element);
            element = doc.CreateElement(PROPERTY_NAME);
            element.InnerText = Name;
            node.AppendChild(element);
            element = doc.CreateElement(PROPERTY_PROMPT);
            element.InnerText = Prompt;
            node.AppendChild(element);
            element = doc.CreateElement(PROPERTY_DESCRIPTION);
            element.InnerText = Description;
            node.AppendChild(element);
            element = doc.CreateElement(PROPERTY_LEFT);
            element.InnerText = Left.ToString();
            node.AppendChild(element);
            element = doc.CreateElement(PROPERTY_TOP);
            element.InnerText = Top.ToString();
            node.AppendChild(element);
            for (int i = 0; i < values.Count; i++)
            {
                element = doc.CreateElement(PROPERTY_VALUENAME);
                element.InnerText = values[i].Text;
                node.AppendChild(element);
                element = doc.CreateElement(PROPERTY_VALUEOBJECT);
                // An unconnected value is written as the text NULL, while the copy path records an
                // empty string for the same case.
                element.InnerText = values[i].Destination != null ? values[i].Destination.Id : "NULL";
                node.AppendChild(element);
            }
        }

        public XmlElement CreateXml(XmlDocument doc)
        {
            // The tag is the object's ClassName, for example Action or Condition.
            XmlElement element = doc.CreateElement(this.ClassName);
            CreateXmlElements(doc, element);
            return element;
        }

        public void SaveXml(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            // The empty encoding and standalone arguments leave those attributes off the
            // declaration.
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "", ""));
            doc.AppendChild(CreateXml(doc));
            doc.Save(fileName);
        }

        public void LoadXml(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, external DTDs and entities are not fetched during loading.
            doc.XmlResolver = null;
            doc.Load(fileName);
            // The declaration comes first, so LastChild is the root element that SaveXml wrote.
            // Construct() is not run here, so this loads into an object that is already
            // constructed and appends to its existing values.
            Construct(doc.LastChild as XmlElement);
        }

        public virtual void Draw (Graphics g, Model model)
        {
            Draw(g, model, 0, 0);
            // The outline uses Width after the inner Draw has recomputed it, so it surrounds both
            // the icon and the text box.
            if (Selected == true)
            {
                Pen pen = new Pen(SELECTED_BRUSH, 1);
                g.DrawRectangle(pen, Left, Top, Width, Height);
                pen.Dispose();
            }
        }

        public virtual void Draw(Graphics g, Model model, int offSetX, int offSetY)
        {
            SizeF s = new SizeF(0, 0);
            Font drawFont = new Font(TEXT_FONT_NAME, TEXT_SIZE);
            SolidBrush brush = this.Selected ? SELECTED_BRUSH : TEXT_BRUSH;
            SolidBrush backgroundBrush = this.Selected ? SELECTED_BACKGROUND_BRUSH :new SolidBrush(this.Color);
            // DrawImage must come first, because subclasses load their icon and set ImageWidth and
            // ImageHeight there, and the layout below reads those values.
            this.DrawImage(g, offSetX, offSetY);
            int[] lineY = new int[3];
            int[] lineX = new int[3];
            int y = top;
            // width is rebuilt from the widest of the three measured lines.
            width = 0;
            for (int i = 0; i < 3; i++)
            {
                // Text starts TEXT_SPACE to the right of the icon, and lines stack one font height
                // plus TEXT_SPACE apart from top.
                lineX[i] = left + ImageWidth + TEXT_SPACE - offSetX;
                lineY[i] = y - offSetY;
                y += drawFont.Height + TEXT_SPACE;
                switch (i)
                {
                    case 0:
                        s = g.MeasureString(this.Line1, drawFont);
                        break;
                    case 1:
                        s = g.MeasureString(this.Line2, drawFont);
                        break;
                    case 2:
                        s = g.MeasureString(this.Line3, drawFont);
                        break;
                }
                if (width < s.Width)
                {
                    width = (int)s.Width;
                }
            }
            height = ImageHeight;
            // Example: a 64-pixel icon and a widest line of 150 give width 64 + 10 + 150 = 224,
            // and the text box spans the 160 pixels to the right of the icon.
            width = ImageWidth + TEXT_SIZE + width;
            Pen p = new Pen(brush);
            g.FillRectangle (backgroundBrush, left + ImageWidth - offSetX, top - offSetY, width - ImageWidth, height - 1);
            g.DrawRectangle(p, left + ImageWidth - offSetX, top - offSetY, width - ImageWidth, height-1);
            if (this.Line1.Length > 0)
            {
                g.DrawString(this.Line1, drawFont, brush, lineX[0], lineY[0]);
            }
            if (this.Line2.Length > 0)
            {
                g.DrawString(this.Line2, drawFont, brush, lineX[1], lineY[1]);
            }
            if (this.Line3.Length > 0)
            {
                g.DrawString(this.Line3, drawFont, brush, lineX[2], lineY[2]);
            }
            drawFont.Dispose();
            p.Dispose();
            // The selected brush is a shared static, so only the colour brush made for this call
            // is disposed.
            if (backgroundBrush != SELECTED_BACKGROUND_BRUSH) backgroundBrush.Dispose();
        }

        public virtual void DrawImage(Graphics g)
        {
            DrawImage(g, 0, 0);
        }

        /// <summary>
        /// Empty in the base; subclasses draw their icon here and set their image size.
        /// </summary>
        public virtual void DrawImage(Graphics g, int offSetX, int offSetY)
        {
        }

        public bool WithinBlock(Point point, float zoomPercent, int horizontalScroll, int verticalScroll)
        {
            // Maps a control point to model coordinates by adding the scroll offset and dividing
            // by the zoom factor. Example: point (300, 200), scroll (0, 100) and zoom 2 give (150,
            // 150). Edges count as inside.
            int x = (int) ((point.X + horizontalScroll) / zoomPercent);
            int y = (int) ((point.Y + verticalScroll) / zoomPercent);
            return x >= this.Left && x <= this.Right && y >= this.Top && y <= this.Bottom;
        }
        public bool WireWithin(Point point)
        {
            // Unlike WithinBlock, the point is taken as already being in model coordinates, with
            // no scroll or zoom applied.
            int x = point.X;
            int y = point.Y;
            int left = this.Left;
            int right = this.Right;
            int top = this.Top;
            int bottom = this.Bottom;
            return x >= left && x <= right && y >= top && y <= bottom;
        }

        public bool Intersects(Point start, Point end)
        {
            /* The line has to either be Vertical or Horizontal */
            if(start.X == end.X)
            {
                // Assumes start is the upper end. The segment hits when its Y span overlaps the
                // box and its X lies within Left..Right.
                if (start.Y <= Bottom && end.Y >= Top)
                {
                    return start.X >= Left && start.X <= Right;
                }
                return false;
            }
            // Any segment whose ends differ in X is treated as horizontal at start.Y, with start
            // as its left end.
            if (start.X <= Right && end.X >= Left)
            {
                return start.Y >= Top && start.Y <= Bottom;
            }
            return false;
        }

        public virtual bool ShowPropertiesDialog()
        {
            return false;
        }

        public virtual int CompareTo(Object obj)
        {
            // Orders by Name with the culture-sensitive String.CompareTo; obj must be a
            // GraphicalObject.
            return Name.CompareTo(((GraphicalObject)obj).Name);
        }

        public static String CreateId()
        {
            if (nextId == 0)
            {
                // Seeded once from the current clock ticks and then incremented on each call, so
                // ids made within a run differ. Example: a seed of 1000 gives _$1000$_ and then
                // _$1001$_.
                nextId = DateTime.Now.Ticks;
            }
            return "_$" + (nextId++).ToString() + "$_";
        }

        public static int CreateIndex()
        {
            return ++nextIndex;
        }

        public virtual GraphicalObject Copy()
        {
            // The base returns null; Action and Condition return a copy through their copy
            // constructors.
            return null;
        }

    }
}
