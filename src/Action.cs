/*
 * A diagram node drawn as an icon with the base class's text box beside it, plus a Used flag that
 * other code sets and reads. Every constructor routes to a Construct overload, and the
 * parameterless one sizes the node from the action icon and clears Used. The icon is loaded on the
 * first DrawImage call and shared by all actions through static fields, so ImageWidth and
 * ImageHeight read 0 until some action has been drawn.
 */
using System;
using System.Drawing;
using System.Xml;
using Ixsalix.Properties;
using Ixsalix.Windows;

namespace Ixsalix
{
    public class Action : GraphicalObject
    {
        public const String CLASS_NAME = "Action";
        private static Image image;
        private static int imageWidth;
        private static int imageHeight;
        private bool used;

        public Action()
        {
            Construct();
        }

        public Action(Action o)
        {
            Construct(o);
        }

        public Action(Model model)
        {
            Construct(model);
        }

        public Action(XmlElement element)
        {
            Construct(element);
        }

        public override void Construct()
        {
            base.Construct();
            // The starting size is the icon's; the base Draw later widens width to take in the
            // text.
            width = Resources.action64.Width;
            height = Resources.action64.Height;
            used = false;
        }

        public void Construct(Action o)
        {
            // base.Construct(o) first calls the overridden Construct(), so the copy takes the icon
            // size and Used false, not the source's values.
            base.Construct(o);
        }

        public void Construct(Model model)
        {
            Construct();
            Model = model;
        }
        public override void Construct(XmlElement element)
        {
            // Defaults run first because the XML reader appends to the lists Construct() creates.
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

        public bool Used
        {
            get { return used; }
            set { used = value; }
        }

        public override void DrawImage(Graphics g, int offSetX, int offSetY)
        {
            if (image == null)
            {
                image = Resources.action64;
                imageWidth = image.Width;
                imageHeight = image.Height;
            }
            g.DrawImage(image, Left - offSetX, Top - offSetY, image.Width, image.Height);
        }

        public override bool ShowPropertiesDialog()
        {
            using (ActionDialog dialog = new ActionDialog(this))
            {
                // Cancel gives false whatever was edited; otherwise Changed tells the caller
                // whether anything was altered.
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
                {
                    return false;
                }
                return dialog.Changed;
            }
        }

        public override GraphicalObject Copy()
        {
            return new Action(this);
        }
    }
}
