using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using System.Windows.Forms;
using Ixsalix.Windows;

namespace Ixsalix
{
    /// <summary>The application data object for this application. </summary>
    public class Model : IApplicationData
    {
        /// <summary>Environment-independent representation of a new-line characters.</summary>
        public static readonly string NL = System.Environment.NewLine;

        // These are the class and property names for serialization.  DO NOT CHANGE THESE.
        /// <summary>Element name for model.</summary>
        public const string CLASS_NAME = "Model";
        /// <summary>Element name for model name.</summary>
        public const string PROPERTY_NAME = "Name";
        /// <summary>Element name for model description.</summary>
        public const string PROPERTY_DESCRIPTION = "Description";
        /// <summary>Element name for model orientation.</summary>
        public const string PROPERTY_VERTICLE_ORIENTATION = "VerticleOrientation";

        /// <summary>Model name.</summary>
        private string name;
        /// <summary>Model description.</summary>
        private string description;
        /// <summary>List of all graphical objects used in the model.</summary>
        private Dictionary<string, GraphicalObject> objects;
        /// <summary>List of conditions used in the model.</summary>
        private List<Condition> conditions;
        /// <summary>List of actions used in the model.</summary>
        private List<Action> actions;
        /// <summary>The current connection state of this model.</summary>
        private ConnectionState connectionState;
        /// <summary>The connection being looked at while the model is in an intermediate connection state.</summary>
        private Connection workingConnection;

        // Execution variables.
        /// <summary>Stack of condition objects used for execution purposes.</summary>
        private List<Condition> executionStack;
        /// <summary>Text for the prompt during execution.</summary>
        private string executionPrompt;
        /// <summary>Text for the values that are to be queried.</summary>
        private string[] executionValues;
        /// <summary>Indicates when execution is at an 'action' step.</summary>
        private bool atAction;

        /// <summary>Constructor.</summary>
        public Model()
        {
            Construct();
        }

        /// <summary>Copy constructor.</summary>
        /// <param name="o">The model to copy.</param>
        public Model(Model o)
        {
            Construct(o);
        }

        /// <summary>Constructor (XML).</summary>
        /// <param name="element">XmlElement containing the data.</param>
        public Model(XmlElement element)
        {
            Construct(element);
        }

        /// <summary>Default constructor.</summary>
        public void Construct()
        {
            // verticalOrientation is static and atAction is not reset here, so Clear keeps both.
            Name = "";
            Description = "";
            Objects = new Dictionary<string, GraphicalObject>();
            actions = new List<Action>();
            conditions = new List<Condition>();
            // Connection Variables.
            connectionState = ConnectionState.Idle;
            // A fresh working connection ensures a previous half-made connection cannot carry over
            // into the cleared model.
            workingConnection = new Connection();
            // Execution Variables.
            executionStack = null;
            executionPrompt = "";
            executionValues = null;
        }

        /// <summary>Copy constructor.</summary>
        /// <param name="o"></param>
        /// <remarks>
        /// Certain pointers (connections), if they pointed to objects in the original model,
        /// will point to the equivalent objects in the new model.  Null pointers will remain null.  
        /// Any connection to objects outside the model will be lost.
        /// </remarks>
        public void Construct(Model o)
        {
            // Initialize variables to defaults.
            Construct();
            // Hookup everything
            Name = o.Name;
            Description = o.Description;
            connectionState = ConnectionState.Idle;
            // 'cond' and 'act' are used for copying objects from the original model.
            Action act = null;
            Condition cond = null;
            // Add the objects.
            foreach (Action thisAction in o.Actions)
            {
                act = (Action)thisAction.Copy();
                Actions.Add(act);
                // All actions AND conditions need to be put into the object list.
                Objects.Add(act.Id, act);
            }
            foreach (Condition thisCondition in o.Conditions)
            {
                cond = (Condition)thisCondition.Copy();
                Conditions.Add(cond);
                // All actions AND conditions need to be put into the object list.
                Objects.Add(cond.Id, cond);
            }
            // Hook up the connections.
            int i, j;
            // This relies on both condition lists holding the same items at the same indexes.
            // Index i here is the copy of o.Conditions[i], because the copy loop above adds them
            // in the original order.
            for (i = 0; i < o.Conditions.Count; i++)
            {
                for (j = 0; j < o.Conditions[i].Values.Count; j++)
                {
                    // Make sure to use the appropriate ValueIds otherwise you're copying from the original model.
                    conditions[i].ValueIds[j] = o.Conditions[i].ValueIds[j];
                }
            }
            // Now, we need to reconnect the values.
            ReconnectValues();
        }

        /// <summary>Default constructor (XML).</summary>
        public void Construct(XmlElement element)
        {
            // First, clear the model.
            Construct();
            // 'cond' and 'act' are used for loading objects from the XML.
            Action act = null;
            Condition cond = null;
            
            // The 'mod' tag is the parent of all the other tags.  We ignore it by starting at the child nodes.
            foreach (XmlElement node in element.ChildNodes)
            {
                switch (node.Name)
                {
                    case Model.PROPERTY_NAME:
                        Name = node.InnerText;
                        break;
                    case Model.PROPERTY_DESCRIPTION:
                        Description = node.InnerText;
                        break;
                    // VerticalOrientation is static, so loading a model changes the orientation
                    // for every Model in the process. bool.Parse accepts the "True"/"False" text
                    // that CreateXml writes. Unreadable text keeps the current value.
                    case PROPERTY_VERTICLE_ORIENTATION:
                        try
                        {
                            VerticalOrientation = bool.Parse(node.InnerText);
                        }
                        catch
                        {
                            // DO NOTHING.  KEEP THE CURRENT SETTING.
                        }
                        break;
                    // An entry that fails to load is dropped without a message, and loading goes
                    // on with the rest.
                    case Action.CLASS_NAME:
                        try
                        {
                            act = new Action(node);
                            act.Model = this;
                            actions.Add(act);
                            // All actions AND conditions need to be put into the object list.
                            Objects.Add(act.Id, act);
                        }
                        catch
                        {
                            // DO NOTHING
                        }
                        break;
                    case Condition.CLASS_NAME:
                        try
                        {
                            cond = new Condition(node);
                            cond.Model = this;
                            conditions.Add(cond);
                            // All actions AND conditions need to be put into the object list.
                            Objects.Add(cond.Id, cond);
                        }
                        catch
                        {
                            // DO NOTHING
                        }
                        break;
                    // Anything else, just ignore it.
                }
            }
            // Now, we need to reconnect the values.
            ReconnectValues();
            // Last, but not least, examine to see which conditions are complete.
            ExamineComplete();
        }

        /// <summary>The model's list of actions.</summary>
        public List<Action> Actions
        {
            get { return actions; }
        }

        /// <summary>The model's list of conditions.</summary>
        public List<Condition> Conditions
        {
            get { return conditions; }
        }

        /// <summary>Gets or sets the model's description.</summary>
        public string Description
        {
            get { return description; }
            set { description = value; }
        } 

        /// <summary>Gets or sets the model's name.</summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>The model's list of graphical objects used in the model (conditions and actions).</summary>
        public Dictionary<string,GraphicalObject> Objects
        {
            get { return objects; }
            set { objects = value; }
        }


        /// <summary>Gets or sets the model's vertical orientation flag.</summary>
        private static bool verticalOrientation = true;
        public static bool VerticalOrientation
        {
            get { return verticalOrientation; }
            set { verticalOrientation = value; }
        }

        /// <summary>Gets the model's connection state.</summary>
        public ConnectionState ConnectionState
        {
            get { return connectionState; }
        }

        /// <summary>Gets the prompt for the current execution step.</summary>
        public string ExecutionPrompt
        {
            get { return executionPrompt; }
        }

        /// <summary>Gets the values (strings) for the current execution step.</summary>
        public string[] ExecutionValues
        {
            get { return executionValues; }
        }

        /// <summary>
        /// Used to create an XmlElement for this object.
        /// </summary>
        /// <param name="doc">The owner document.</param>
        /// <param name="node">The node to append the XML to.</param>
        public void CreateXml(XmlDocument doc, XmlNode node)
        {
            node.AppendChild(CreateXml(doc));
        }

        /// <summary>
        /// Converts the current object to an XML element.
        /// </summary>
        /// <param name="doc">The document to create the element in.</param>
        /// <returns>The populated XmlElement, which is ready to append to another node.</returns>
        public XmlElement CreateXml(XmlDocument doc)
        {
            XmlElement ret = doc.CreateElement(Model.CLASS_NAME);
            XmlElement el;
            // The name.
            el = doc.CreateElement(Model.PROPERTY_NAME);
            el.InnerText = Name;
            ret.AppendChild(el);
            // The description.
            el = doc.CreateElement(Model.PROPERTY_DESCRIPTION);
            el.InnerText = Description;
            ret.AppendChild(el);
            // The display orientation.
            el = doc.CreateElement(Model.PROPERTY_VERTICLE_ORIENTATION);
            el.InnerText = verticalOrientation.ToString();
            ret.AppendChild(el);
            // Then all the objects.
            foreach (GraphicalObject thisObj in Objects.Values)
            {
                thisObj.CreateXml(doc, ret);
            }
            // Put everything into a <mod> pair.
            return ret;
        }

        /// <summary>Saves the model as an XML file.</summary>
        /// <param name="fileName">The file to save.</param>
        public void SaveXml(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "", ""));
            doc.AppendChild(CreateXml(doc));
            doc.Save(fileName);
        }

        /// <summary>Loads the model from an XML file.</summary>
        /// <param name="fileName">The file to load.</param>
        public void LoadXml(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, DTDs and external entities named in the file are not fetched while
            // loading.
            doc.XmlResolver = null;
            doc.Load(fileName);
            // The declaration is appended first and the model element last, so LastChild is the
            // model element. Any node after the model element in the file would make this cast
            // fail.
            Construct((XmlElement)doc.LastChild);
            // Although not part of serialization, we put the file name in the model name.
            Name = Application.GetFilenameWithoutExtension(fileName);
        }

        /// <summary>Clears the model of all its objects and connections (keeps options though).</summary>
        public void Clear()
        {
            Construct();
        }

        /// <summary>Draws the model using the specified graphics object.</summary>
        /// <param name="x">The x coordinate of the mouse pointer.</param>
        /// <param name="y">The y coordinate of the mouse pointer.</param>
        /// <param name="g">The graphics object to use to draw.</param>
        public void Draw(Graphics g, int x,int y)
        {
            if (Objects == null)
                return;
            foreach (GraphicalObject obj in Objects.Values)
            {
                obj.Draw(g, this);
                // Then, if the object has any outgoing connections...
                foreach (Connection con in obj.Values)
                {
                    // Unconnected values have no destination and draw nothing.
                    if (con.Destination == null)
                        continue;
                    con.DrawWithOffSet (g, 0, 0);
                }
            }
            // If we're still waiting for the connect to end, draw the partial connection.
            if (connectionState == ConnectionState.WaitingForEnd)
            {
                workingConnection.Draw(g, x, y);
            }
        }

        /// <summary>Draws the model using the specified graphics object only if it's within the given rectangle.</summary>
        /// <param name="left">The left coordinate of the visible area.</param>
        /// <param name="top">The top coordinate of the visible area.</param>
        /// <param name="width">The width of the visible area.</param>
        /// <param name="height">The height of the visible area.</param>
        /// <param name="g">The graphics object to use to draw.</param>
        public void Draw(Graphics g,int left,int top,int width,int height)
        {
            if (Objects == null)
                return;
            Rectangle r = new Rectangle(left, top, width, height);
            foreach (GraphicalObject obj in Objects.Values)
            {
                // Culling is by the source object only. Connections out of off-screen objects are
                // not drawn, even when their destinations are visible.
                if (r.IntersectsWith(obj.Rect))
                {
                    // Coordinates are shifted by left and top, so drawing is relative to the
                    // visible area. This overload never draws the partial connection.
                    obj.Draw(g, this, left, top);
                    // Then, if the object has any outgoing connections...
                    foreach (Connection con in obj.Values)
                    {
                        if (con.Destination == null)
                            continue;
                        con.DrawWithOffSet(g, left, top);
                    }
                }
            }
        }

        /// <summary>Adds a new object to the model.</summary>
        /// <param name="o">The object to add.</param>
        /// <remarks>The method will change the location of the object to avoid colliding with existing objects.</remarks>
        public void AddObject(GraphicalObject o)
        {
            bool done = false;
            GraphicalObject collObj = null;
            // Start off first in the corner.
            o.Left = 0;
            o.Top = 0;
            // Check for collisions.
            do{
                collObj = CheckCollision(o);
                done = (collObj == null);
                if (!done)
                {
                    o.Top = collObj.Bottom;
                }
            } while (!done);
            o.Model = this;
            // A duplicate Id makes this Add throw after the position has already changed and
            // before the object reaches either list.
            Objects.Add(o.Id, o);
            // Also, add this item to the condition or action list if its the correct type.
            if (o is Action)
            {
                actions.Add((Action)o);
            }
            else if (o is Condition)
            {
                conditions.Add((Condition)o);
            }
        }

        /// <summary>
        /// Returns a boolean that indicates whether the object will collide (IntersectWith) 
        /// an object within the model at the given point or not.
        /// </summary>
        /// <param name="left">The left coordinate to test.</param>
        /// <param name="top">The top coordinate to test.</param>
        /// <param name="o">The object to test against.</param>
        /// <returns></returns>
        public bool CheckCollision(int left, int top, GraphicalObject o)
        {
            Rectangle myRect = new Rectangle (left, top, o.Width, o.Height);
            foreach (GraphicalObject obj in Objects.Values)
            {
                // Don't intersect against youself, of course.
                if (o == obj)
                    continue;
                // Test against existing objects.
                Rectangle thisRect = new Rectangle(obj.Left, obj.Top, obj.Width, obj.Height);
                if (myRect.IntersectsWith(thisRect))
                {
                    return true;
                }
            }
            // If we got this far, no collision occurred.
            return false;
        }

        /// <summary>
        /// Checks for collision over the entire model for the given object, returning the first 
        /// object that has a collision, or null if none found.
        /// </summary>
        /// <param name="o">The object to test.</param>
        /// <returns></returns>
        public GraphicalObject CheckCollision(GraphicalObject o)
        {
            Rectangle myRect = new Rectangle(o.Left, o.Top, o.Width, o.Height);
            foreach (GraphicalObject obj in Objects.Values)
            {
                // Don't intersect against youself, of course.
                if (o == obj)
                    continue;
                // Test against existing objects.
                Rectangle thisRect = new Rectangle(obj.Left, obj.Top, obj.Width, obj.Height);
                if (myRect.IntersectsWith(thisRect))
                {
                    return obj;
                }
            }
            // If we got this far, no collision occurred.
            return null;
        }

        /// <summary>Aborts the current connection.</summary>
        public void AbortConnection()
        {
            // This basically just resets everything.
            connectionState = ConnectionState.WaitingForStart;
        }
        
        /// <summary>Ends the connection.  No more clicks will be processed this way.</summary>
        public void EndConnection()
        {
            connectionState = ConnectionState.Idle;
        }

        /// <summary>
        /// Processes the connection given the current state.  
        /// 'Obj' is the object the user has just clicked on.
        /// The connections will be made, error checking done, and current state will be changed if necessary.
        /// The return parameter is an error message.
        /// </summary>
        /// <param name="obj">The GraphicalObject the user had clicked on.</param>
        /// <returns></returns>
        public string ProcessConnection(GraphicalObject obj)
        {
            string output = ""; // Default is success.
            Condition condition = null;
            List<string> values = null;
            AcquireStringComboBoxDialog dlg = null;
            string value = "";
            // Note that we're not checking if the actual conditions are valid here.  
            // This is because that's being done by the user interface (drag and drop function).
            switch (connectionState)
            {
                case ConnectionState.WaitingForStart:
                    // Do a size check but only if its a condition.
                    if (obj is Condition)
                    {
                        condition = (Condition)obj;
                        if (condition.Complete)
                        {
                            return "All values for the condition have been connected.  You cannot make another connection on this condition.";
                        }
                    }
                    // First, we're going to get a list of available connections to use for clicking
                    // on for this particular source object.  E.g. combo box will only contain connections not already used on this particular object.
                    values = new List<string>();
                    // For an action, every value already has a destination, so this list is built
                    // but not shown.
                    for (int i = 0; i < obj.Values.Count; i++)
                    {
                        if (obj.Values[i].Destination == null)
                        {
                            values.Add(obj.Values[i].Text);
                        }
                    }
                    // Now, we're going to ask the user which specific connection type to use.
                    // But only if its a condition (should have been checked before).
                    if (obj is Condition)
                    { 
                        dlg = new AcquireStringComboBoxDialog("Select the value to connect.", "Value connection", values.ToArray());
                        // On cancel, the empty return means no error. The state stays
                        // WaitingForStart, so the next click starts over.
                        if (dlg.ShowDialog() == DialogResult.Cancel)
                        {
                            // Otherwise, reset the connection and cancel this particular type of hookup.
                            workingConnection = new Connection();
                            connectionState = ConnectionState.WaitingForStart;
                            return "";
                        }
                        value = dlg.Value;
                    }
                    else
                    {
                        // Actions have no named values. The empty Text makes their connections
                        // append rather than replace a slot.
                        value = "";
                    }
                    // Then, print out our connection type and start the end connection.
                    workingConnection.Text = value;
                    workingConnection.Source = obj;
                    connectionState = ConnectionState.WaitingForEnd;
                    break;
                case ConnectionState.WaitingForEnd:
                    // check to see the user isn't clicking back on the same condition or the same 
                    // destination as previously.  There should be no loops.
                    for (int i = 0; i < workingConnection.Source.Values.Count; i++)
                    {
                        if (workingConnection.Source.Values[i].Destination == null)
                            continue;

                        if (workingConnection.Source.Values[i].Destination.Id == obj.Id)
                        {
                            // After AbortedIllegal, later clicks fall to the default branch and
                            // return "Unknown state." until StartConnection or AbortConnection
                            // sets WaitingForStart.
                            connectionState = ConnectionState.AbortedIllegal;
                            workingConnection = new Connection();
                            return "The condition is already connected to this object.  " +
                                "It cannot be connected to the same object twice.";
                        }
                        
                    }
                    // check to see if the user is clicking on the same object.  Conditions/actions
                    // cannot be hooked up to themselves!
                    if (workingConnection.Source.Id == obj.Id)
                    {
                        connectionState = ConnectionState.AbortedIllegal;
                        workingConnection = new Connection();
                        return "The condition cannot be connected to itself.";
                    }
                    // Check and see if we're trying to hookup actions to conditions.  This 
                    // is not allowed.
                    if (workingConnection.Source is Action)
                    {
                        if (obj is Condition)
                        {
                            connectionState = ConnectionState.AbortedIllegal;
                            workingConnection = new Connection();
                            return "Actions cannot be connected to conditions.";
                        }
                    }
                    // Set up the rest of the connection.
                    workingConnection.Destination = obj;
                    // Check to see if we're doing a condition connection or an action connection.  
                    // Conditions are organized in a list, whereas actions are not.  
                    if (workingConnection.Source is Condition)
                    {
                        // The slot is found by the Text chosen in the start step. That slot is
                        // replaced by the working connection, so Text must be unique within a
                        // condition's values.
                        for (int i = 0; i < workingConnection.Source.Values.Count; i++)
                        {
                            if (workingConnection.Source.Values[i].Text == workingConnection.Text)
                            {
                                workingConnection.Source.Values[i] = workingConnection;
                                workingConnection.Source.ValueIds[i] = obj.Id;
                                break;
                            }
                        }
                        // Make sure we check to see if we're complete or not.
                        ((Condition)workingConnection.Source).ExamineComplete();
                    }
                    else
                    {
                        // Action-based connection.  Simply add the object.
                        workingConnection.Source.Values.Add(workingConnection);
                        // *** IMPORTANT *** Because the values are *NOT* serialized, we also need to keep 
                        // a list of the destination ids that the connections point to.
                        workingConnection.Source.ValueIds.Add(obj.Id);
                    }
                    // Create a new blank connection and wait for the next start.
                    workingConnection = new Connection();
                    connectionState = ConnectionState.WaitingForStart;
                    break;
                // Idle is also handled here, so clicks outside a connection operation return this
                // message.
                default:
                    output = "Unknown state.";
                    break;
            }
            // ... and return the value.
            return output;
        }

        /// <summary>Begins a connection operation.</summary>
        public void StartConnection()
        {
            connectionState = ConnectionState.WaitingForStart;
        }

        /// <summary>Starts execution of the model.</summary>
        /// <returns></returns>
        public string ExecutionStart()
        {
            string output = "";
            Condition start = GetStart();
            atAction = false;
            // First, we are going to identify a "start" condition.  A start condition is one that 
            // has all values connected *AND*, isn't the destination of a condition value.
            if (start == null)
            {
                if (conditions.Count == 0)
                    output = "There are no conditions defined.";
                else if (actions.Count == 0)
                    output = "There are no actions defined.";
                else
                {
                    output = "The model is invalid or not complete.  The model cannot be executed." + Model.NL;
                    output += "All conditions must have all their values connected; the conditions must be blue, not red." + Model.NL;
                    output += "The following conditions are not completely connected:" + Model.NL;
                    // The list can come out empty when every condition is complete but there are
                    // zero or several starts.
                    foreach (Condition cond in conditions)
                    {
                        if (cond.Complete == false)
                        {
                            output += cond.Name + Model.NL;
                        }
                    }
                }
                return output;
            }
            else
            {
                // Inefficient, but who cares?
                foreach (Action act in Actions)
                {
                    act.Used = false;
                }
                // Set up the first question.
                executionStack = new List<Condition>();
                executionStack.Add(start);
                executionPrompt = start.Prompt;
                executionValues = new string[start.Values.Count];
                for (int i = 0; i < start.Values.Count; i++)
                {
                    executionValues[i] = start.Values[i].Text;
                }
                return "";
            }
        }

        /// <summary>Moves execution to the next step.</summary>
        /// <param name="value">Text value of the step to go to.</param>
        /// <returns>True if there are more conditions, false if the end has been reached.</returns>
        public bool ExecutionNext(string value)
        {
            // Find the item we want to travel to.
            Condition cond = executionStack[executionStack.Count - 1];
            int i;
            for (i = 0; i < cond.Values.Count; i++)
            {
                if (cond.Values[i].Text == value)
                    break;
            }
            // If this was an action, we're done.
            if (cond.Values[i].Destination is Action)
            {
                atAction = true;
                executionPrompt = BuildPrompt((Action)cond.Values[i].Destination, cond.Values[i].Destination.Prompt);
                executionValues = null;
                return false;
            }
            // Otherwise move on to the next step.
            else
            {
                cond = (Condition)cond.Values[i].Destination;
                executionStack.Add(cond);
                executionPrompt = cond.Prompt;
                executionValues = new string[cond.Values.Count];
                for (int j = 0; j < cond.Values.Count; j++)
                {
                    executionValues[j] = cond.Values[j].Text;
                }
                return true;
            }
        }

        /// <summary>Recursively builds the (output) prompt that tells you what further actions to perform beyond the current one.</summary>
        /// <param name="action">The action object in question.</param>
        /// <param name="str">The string to append to.</param>
        /// <returns></returns>
        private string BuildPrompt(Action action, string str)
        {
            string ret = str;
            // Some actions are links, ignore them in prompting (so it doesn't repeat a lot).
            if (action.Used)
                return ret;
            action.Used = true;
            for (int i = 0; i < action.Values.Count; i++)
            {
                ret += Environment.NewLine + action.Values[i].Destination.Prompt;
                ret = BuildPrompt((Action)action.Values[i].Destination, ret);
            }
            return ret;
        }

        /// <summary>Moves execution to the previous step.</summary>
        /// <returns>Returns true if there are previous steps, false if this is the beginning of execution.</returns>
        public bool ExecutionPrevious()
        {
            // Leaving an action screen does not pop, because the action was never pushed. Clearing
            // Used lets the next answer rebuild the full prompt.
            if (atAction)
            {
                foreach (Action act in Actions)
                {
                    act.Used = false;
                }
                atAction = false;
            }
            else
            {
                // The start condition is never removed, so the stack always keeps at least one
                // entry.
                if (executionStack.Count > 1)
                {
                    executionStack.RemoveAt(executionStack.Count - 1);
                }
            }
            Condition cond = executionStack[executionStack.Count - 1];
            executionPrompt = cond.Prompt;
            executionValues = new string[cond.Values.Count];
            for (int j = 0; j < cond.Values.Count; j++)
            {
                executionValues[j] = cond.Values[j].Text;
            }
            // False means the start condition is showing and there is nothing further back.
            return executionStack.Count > 1;
        }

        /// <summary>Finds a valid start condition.</summary>
        /// <returns>Returns the object.</returns>
        private Condition GetStart()
        {
            // zero is by default.
            bool[] isDestination = new bool[conditions.Count];
            // Starts that have unconnected values are not allowed.
            bool AllComplete = true;
            // So, first we're going to populate a boolean array indicating whether a condition is a destination or not.
            // Assume at first every one is a start.
            Dictionary<string, int> indices = new Dictionary<string, int>();
            int i = 0;
            for (; i < conditions.Count; i++)
            {
                indices.Add(conditions[i].Id, i);
                isDestination[i] = false;
                // Examine each condition to see if its complete.
                conditions[i].ExamineComplete();
                if (!conditions[i].Complete)
                {
                    AllComplete = false;
                }
            }
            for ( i = 0; i < conditions.Count; i++)
            {
                for (int j = 0; j < conditions[i].Values.Count; j++)
                {
                    // Skip over values that have no connection yet.
                    if (conditions[i].Values[j].Destination == null)
                        continue;
                    // Skip over actions.
                    if (conditions[i].Values[j].Destination is Action)
                        continue;
                        isDestination[indices[conditions[i].Values[j].Destination.Id]] = true;
                }
            }
            // Now, we need to figure out what remains.
            int start = -1;
            // Exactly one unmarked condition is the start. For example, with A→B, A→C and B→C,
            // only A stays false. Two unmarked conditions return null. So does a cycle that marks
            // every condition.
            for (i = 0; i < isDestination.Length; i++)
            {
                if (!isDestination[i])
                {
                    if (start == -1)
                        start = i;
                    else if (start >= 0)
                        return null;  // Two "valid" starts, report an error and abort.
                }
            }
            // Even with a single start, any incomplete condition makes the model unrunnable.
            if (start < 0 || AllComplete == false)
                return null;  // none found.
            else
                return conditions[start];
        }

        /// <summary>Examine each condition object to determine if it's complete. 
        /// Complete conditions have all their values pointing to other objects.</summary>
        public void ExamineComplete()
        {
            foreach (Condition cond in conditions)
            {
                cond.ExamineComplete();
            }
        }

        /// <summary>After a "reconstruct" or copy, the values from the ids don't get reconnected. This fixes it.</summary>
        public void ReconnectValues()
        {
            int i;
            foreach (Condition cond in conditions)
            {
                // This requires Values and ValueIds to be parallel lists, with ValueIds[i] naming
                // the destination of Values[i]. An id not found in Objects clears that destination
                // instead of throwing.
                for (i = 0; i < cond.ValueIds.Count; i++)
                {
                    if (objects.ContainsKey(cond.ValueIds[i]))
                    {
                        cond.Values[i].Destination = Objects[cond.ValueIds[i]];
                    }
                    else
                    {  
                        cond.Values[i].Destination = null;
                    }
                }
            }
            foreach (Action act in actions)
            {
                for (i = 0; i < act.ValueIds.Count; i++)
                {
                    if (objects.ContainsKey(act.ValueIds[i]))
                    {
                        act.Values[i].Destination = Objects[act.ValueIds[i]];
                    }
                    else
                    {
                        act.Values[i].Destination = null;
                    }
                }
            }
        }
    
        /// <summary>Returns a copy of the object.</summary>
        /// <returns></returns>
        public IApplicationData Duplicate()
        {
            Model obj = new Model(this);
            return obj;
        }
    }
}
