// Stand-in for Excel's buttons and fonts (no Excel and no COM here): classes implementing the project's own Font,
// Button and Buttons interfaces. A button is kept as its element of the plain XML form; a font sets its owner's.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Reads give back stored text, such as "True", or null when never set, while Excel's Font
    /// reports typed values and the font actually in effect.
    /// </summary>
    public class SheetFont : Font
    {
        private readonly Func<string, object> get;
        private readonly Action<string, object> set;

        internal SheetFont(Func<string, object> get, Action<string, object> set)
        {
            this.get = get;
            this.set = set;
        }

        public object Bold
        {
            get { return get("Bold"); }
            set { set("Bold", value); }
        }

        public object Color
        {
            get { return get("Color"); }
            set { set("Color", value); }
        }

        public object Italic
        {
            get { return get("Italic"); }
            set { set("Italic", value); }
        }

        public object Size
        {
            get { return get("Size"); }
            set { set("Size", value); }
        }
    }

    public class SheetButton : Button
    {
        private readonly XElement button;

        internal SheetButton(XElement button)
        {
            this.button = button;
        }

        public string Name
        {
            get { return (string)button.Attribute("Name"); }
            set { button.SetAttributeValue("Name", value); }
        }

        public string OnAction
        {
            get { return (string)button.Attribute("OnAction"); }
            set { button.SetAttributeValue("OnAction", value); }
        }

        public string Text
        {
            get { return (string)button.Attribute("Text"); }
            set { button.SetAttributeValue("Text", value); }
        }

        public Font Font => new SheetFont(name => (string)button.Attribute(name),
            (name, value) => button.SetAttributeValue(name, Convert.ToString(value, CultureInfo.InvariantCulture)));
    }

    public class SheetButtons : Buttons
    {
        private readonly List<XElement> buttons;

        internal SheetButtons(List<XElement> buttons)
        {
            this.buttons = buttons;
        }

        public Button Add(double Left, double Top, double Width, double Height)
        {
            XElement button = new XElement("Button", new XAttribute("Left", Left), new XAttribute("Top", Top),
                new XAttribute("Width", Width), new XAttribute("Height", Height));
            buttons.Add(button);
            return new SheetButton(button);
        }

        public IEnumerator GetEnumerator()
        {
            return buttons.Select(button => new SheetButton(button)).GetEnumerator();
        }
    }
}
