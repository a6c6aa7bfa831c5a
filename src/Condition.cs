/*
 * A diagram node whose Complete flag records whether every outgoing connection has a destination,
 * and the flag picks both the icon (normal or red) and the text box colour. Construction follows
 * the same Construct overload chain as Action, so a new or XML-loaded condition starts incomplete
 * until ExamineComplete runs. Both icons are loaded on the first DrawImage call and shared by all
 * conditions through static fields.
 */
using System;
using System.Drawing;
using System.Xml;
using Ixsalix.Properties;
using Ixsalix.Windows;

namespace Ixsalix
{
    public class Condition : GraphicalObject
    {
        public const String CLASS_NAME = "Condition";
        private static Image image;
        private static Image imageNotDone;
        private static int imageWidth;
        private static int imageHeight;
        private bool complete;

        public Condition() 
        {
            Construct();
        }

        public Condition(Condition o)
        {
            Construct(o);
        }

        public Condition(Model model)
        {
            Construct(model);
        }

        public Condition(XmlElement element)
        {
            Construct(element);
        }

        public override void Construct()
        {
            base.Construct();
            this.Prompt = "";
            width = Resources.condition64.Width;
            height = Resources.condition64.Height;
            complete = false;
        }

        public void Construct(Condition o)
        {
            // base.Construct(o) calls the overridden Construct(), which resets Prompt, size and
            // complete, so these lines must follow it to restore the source's values.
            base.Construct(o);
            Prompt = o.Prompt;
            width = o.Width;
            height = o.Height;
            complete = o.complete;
        }

        public void Construct(Model model)
        {
            Construct();
            Model = model;
        }

        public override void Construct(XmlElement element)
        {
            Construct();
            base.Construct(element);
        }

        public override int ImageWidth
        {
            get
                {
                return imageWidth;
                }
        }

        public override int ImageHeight
        {
            get
                {
                return imageHeight;
                }
        }

        public override string ClassName
        {
            get
                {
                return CLASS_NAME;
                }
        }

        /// <summary>
        /// Read-only from outside; it changes only through ExamineComplete or a copy.
        /// </summary>
        public bool Complete
        {
            get { return complete; }
        }

        public override Color Color
        {
            get
                {
                    // COLOR_ERROR marks a condition that still has a value without a destination.
                    return complete ? COLOR_CONDITION : COLOR_ERROR;
                }
        }

        public override void DrawImage(Graphics g, int offSetX, int offSetY)
        {
            if (image == null)
            {
                image = Resources.condition64;
                imageNotDone = Resources.conditionRed64;
                imageWidth = image.Width;
                imageHeight = image.Height;
            }
            if (complete == true)
            {
                g.DrawImage(image, Left - offSetX, Top - offSetY, image.Width, image.Height);
            }
            else 
            {
                // The size is taken from the normal icon, so the red one is drawn in the same box.
                g.DrawImage(imageNotDone, Left - offSetX, Top - offSetY, image.Width, image.Height);
            }
        }


        public override bool ShowPropertiesDialog()
        {
            using (ConditionDialog dialog = new ConditionDialog(this))
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
                {
                    return false;
                }
                return dialog.Changed;
            }
        }

        public override GraphicalObject Copy()
        {
            return new Condition(this);
        }

        public void ExamineComplete()
        {
            // Starts true and clears at the first value whose Destination is null, so a condition
            // with no values counts as complete. Example: values with destinations set, missing,
            // set give false after the second.
            complete = true;
            for(int i=0; i<Values.Count; i++)
            {
                if (Values[i].Destination == null)
                {
                    this.complete = false;
                    break;
                }
            }
        }
    }
}
