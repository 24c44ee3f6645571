// Stand-in for the host CAD program's API (Autodesk.Revit.UI): the ribbon that an add-in builds at start-up.
// Buttons keep their assembly path and command class name. Not the real API.
// Images are kept in fields of type object, so the stand-in loads where WPF is absent (Mono); only code that reads or
// sets an image needs WPF.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace Autodesk.Revit.UI
{
    public partial class UIControlledApplication
    {
        private readonly Dictionary<string, List<RibbonPanel>> _tabs = new Dictionary<string, List<RibbonPanel>>();

        internal UIControlledApplication(ApplicationServices.Application application) { ControlledApplication = application; }
        public ApplicationServices.Application ControlledApplication { get; }
        public ApplicationServices.LanguageType Language => ControlledApplication.Language;

        /// <summary>Stand-in only: the tabs and their panels, in the order they were made.</summary>
        internal IReadOnlyDictionary<string, List<RibbonPanel>> Tabs => _tabs;

        public void CreateRibbonTab(string tabName)
        {
            if (_tabs.ContainsKey(tabName)) throw new Exceptions.ArgumentException("The tab already exists.");
            _tabs[tabName] = new List<RibbonPanel>();
        }

        public RibbonPanel CreateRibbonPanel(string panelName) => CreateRibbonPanel("Add-Ins", panelName);
        public RibbonPanel CreateRibbonPanel(string tabName, string panelName)
        {
            if (!_tabs.TryGetValue(tabName, out var panels)) _tabs[tabName] = panels = new List<RibbonPanel>();
            if (panels.Any(p => p.Name == panelName)) throw new Exceptions.ArgumentException("The panel already exists.");
            var panel = new RibbonPanel(panelName);
            panels.Add(panel);
            return panel;
        }

        public List<RibbonPanel> GetRibbonPanels(string tabName) => _tabs.TryGetValue(tabName, out var p) ? p.ToList() : new List<RibbonPanel>();
    }

    public abstract partial class RibbonItemData
    {
        protected RibbonItemData(string name) { Name = name; }
        public string Name { get; }
        public string Text { get; set; }
        public string ToolTip { get; set; }
        public string LongDescription { get; set; }
        internal object _toolTipImage;
        public ImageSource ToolTipImage { get => (ImageSource)_toolTipImage; set => _toolTipImage = value; }
    }

    public abstract partial class ButtonData : RibbonItemData
    {
        protected ButtonData(string name, string text) : base(name) { Text = text; }
        internal object _image, _largeImage;
        public ImageSource Image { get => (ImageSource)_image; set => _image = value; }
        public ImageSource LargeImage { get => (ImageSource)_largeImage; set => _largeImage = value; }
    }

    public partial class PushButtonData : ButtonData
    {
        public PushButtonData(string name, string text, string assemblyName, string className) : base(name, text)
        { AssemblyName = assemblyName; ClassName = className; }
        public string AssemblyName { get; set; }
        public string ClassName { get; set; }
        public string AvailabilityClassName { get; set; }
    }

    public partial class PulldownButtonData : ButtonData
    {
        public PulldownButtonData(string name, string text) : base(name, text) { }
    }

    public partial class SplitButtonData : ButtonData
    {
        public SplitButtonData(string name, string text) : base(name, text) { }
    }

    public abstract partial class RibbonItem
    {
        protected RibbonItem(RibbonItemData data) { Name = data.Name; ItemText = data.Text; ToolTip = data.ToolTip; LongDescription = data.LongDescription; }
        public string Name { get; }
        public string ItemText { get; set; }
        public string ToolTip { get; set; }
        public string LongDescription { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
    }

    public partial class RibbonButton : RibbonItem
    {
        protected RibbonButton(ButtonData data) : base(data) { _image = data._image; _largeImage = data._largeImage; }
        internal object _image, _largeImage;
        public ImageSource Image { get => (ImageSource)_image; set => _image = value; }
        public ImageSource LargeImage { get => (ImageSource)_largeImage; set => _largeImage = value; }
    }

    public partial class PushButton : RibbonButton
    {
        internal PushButton(PushButtonData data) : base(data) { AssemblyName = data.AssemblyName; ClassName = data.ClassName; }
        public string AssemblyName { get; set; }
        public string ClassName { get; set; }
        public string AvailabilityClassName { get; set; }
    }

    public partial class PulldownButton : RibbonButton
    {
        internal PulldownButton(ButtonData data) : base(data) { }
        internal List<PushButton> Items { get; } = new List<PushButton>();
        public PushButton AddPushButton(PushButtonData data) { var b = new PushButton(data); Items.Add(b); return b; }
        public IList<RibbonItem> GetItems() => Items.Cast<RibbonItem>().ToList();
        public void AddSeparator() { }
    }

    public partial class SplitButton : PulldownButton
    {
        internal SplitButton(SplitButtonData data) : base(data) { }
        public PushButton CurrentButton { get; set; }
        public bool IsSynchronizedWithCurrentItem { get; set; } = true;
    }

    public partial class RibbonPanel
    {
        internal RibbonPanel(string name) { Name = name; Title = name; }
        public string Name { get; }
        public string Title { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        internal List<RibbonItem> Items { get; } = new List<RibbonItem>();
        public IList<RibbonItem> GetItems() => Items.ToList();

        public RibbonItem AddItem(RibbonItemData data)
        {
            RibbonItem item = data switch
            {
                PushButtonData p => new PushButton(p),
                SplitButtonData s => new SplitButton(s),
                PulldownButtonData d => new PulldownButton(d),
                _ => throw new Exceptions.ArgumentException("Unsupported item.")
            };
            Items.Add(item);
            return item;
        }

        public IList<RibbonItem> AddStackedItems(RibbonItemData a, RibbonItemData b) => new[] { AddItem(a), AddItem(b) };
        public IList<RibbonItem> AddStackedItems(RibbonItemData a, RibbonItemData b, RibbonItemData c) => new[] { AddItem(a), AddItem(b), AddItem(c) };
        public void AddSeparator() { }
        public void AddSlideOut() { }
    }
}
