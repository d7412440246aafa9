// Stand-in for the Revit API (Autodesk.Revit.UI ribbon): records the panels and buttons the add-ins add,
// so that the host can print the ribbon and press a button (assembly, class and availability class names).
using System.Windows.Media;

namespace Autodesk.Revit.UI
{
    public abstract class RibbonItemData
    {
        protected RibbonItemData(string name) { Name = name; }

        internal string Name { get; }
        public string ToolTip { get; set; }
    }

    public abstract class ButtonData : RibbonItemData
    {
        protected ButtonData(string name, string text) : base(name) { Text = text; }

        // Images are held as object: a field of a WPF type would make the class unloadable where WPF is missing (Mono).
        private object _largeImage;
        private object _image;

        internal string Text { get; }
        public ImageSource LargeImage { get => (ImageSource)_largeImage; set => _largeImage = value; }
        public ImageSource Image { get => (ImageSource)_image; set => _image = value; }
    }

    public class PushButtonData : ButtonData
    {
        public PushButtonData(string name, string text, string assemblyName, string className) : base(name, text)
        {
            AssemblyName = assemblyName;
            ClassName = className;
        }

        internal string AssemblyName { get; }
        internal string ClassName { get; }
        public string AvailabilityClassName { get; set; }
    }

    public class PulldownButtonData : ButtonData
    {
        public PulldownButtonData(string name, string text) : base(name, text) { }
    }

    public class RibbonItem
    {
        internal RibbonItem(RibbonItemData data)
        {
            Name = data.Name;
            ToolTip = data.ToolTip;
        }

        public string Name { get; }
        public string ItemText { get; set; }
        public string ToolTip { get; set; }
        public bool Enabled { get; set; } = true;
    }

    public class RibbonButton : RibbonItem
    {
        internal RibbonButton(ButtonData data) : base(data) { ItemText = data.Text; }
    }

    public class PushButton : RibbonButton
    {
        internal PushButton(PushButtonData data) : base(data)
        {
            AssemblyName = data.AssemblyName;
            ClassName = data.ClassName;
            AvailabilityClassName = data.AvailabilityClassName;
        }

        public string AssemblyName { get; }
        public string ClassName { get; }
        public string AvailabilityClassName { get; set; }
    }

    public class PulldownButton : RibbonButton
    {
        internal PulldownButton(PulldownButtonData data) : base(data) { }

        /// <summary>Stand-in side: the buttons of the pulldown.</summary>
        public List<PushButton> Items { get; } = new List<PushButton>();

        public PushButton AddPushButton(PushButtonData buttonData)
        {
            var button = new PushButton(buttonData);
            Items.Add(button);
            return button;
        }
    }

    public class RibbonPanel
    {
        internal RibbonPanel(string name)
        {
            Name = name;
            Title = name;
        }

        public string Name { get; }
        public string Title { get; set; }

        /// <summary>Stand-in side: the items of the panel, in the order added.</summary>
        public List<RibbonItem> Items { get; } = new List<RibbonItem>();

        /// <summary>
        /// In this stub, AddItem adds the item whatever its name, while Revit's AddItem rejects an
        /// item whose name is already used in the panel.
        /// </summary>
        public RibbonItem AddItem(RibbonItemData itemData)
        {
            var item = Create(itemData);
            Items.Add(item);
            return item;
        }

        /// <summary>
        /// Here the three items go into Items one after another, as three AddItem calls would, with
        /// no record that they are stacked; Revit shows them stacked in one column of the panel.
        /// </summary>
        public IList<RibbonItem> AddStackedItems(RibbonItemData item1, RibbonItemData item2, RibbonItemData item3) =>
            new List<RibbonItem> { AddItem(item1), AddItem(item2), AddItem(item3) };

        private static RibbonItem Create(RibbonItemData data)
        {
            if (data is PushButtonData push) return new PushButton(push);
            if (data is PulldownButtonData pulldown) return new PulldownButton(pulldown);
            throw new ArgumentException("Unsupported ribbon item data.");
        }
    }
}
