/*
 * Watches a WPF window and turns clicks on buttons and toggle buttons, and user selections in
 * combo boxes, into analytics events. Each layout pass rescans the window's visual tree and hooks
 * any control not seen before. A handler builds an event name from the control and its parents. It
 * builds an extra-info string from the window title, selected list item, selected tabs and nearest
 * header. It cleans both with FormatName and sends them through Ga4Helper. When the window closes,
 * the helper flushes pending events and drops its references.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using MilaTix.ElementUtils;

namespace MilaTix.DataAnalytics.GoogleAnalytics
{
    public class Ga4TrackerHelper : IDisposable
    {
        /// <summary>
        /// Static, so every tracked window shares it; each handler overwrites it and SendEvent
        /// resets it to empty.
        /// </summary>
        public static string AdditionalInfo { get; set; } = "None";
        /// <summary>
        /// Appended to the extra info only by helpers created with addOwner true; shared by all
        /// windows like AdditionalInfo.
        /// </summary>
        public static string OwnerInfo { get; set; } = "";
        private Window _window;
        /// <summary>
        /// Controls already hooked, so a control seen again in a later layout pass gets no second
        /// handler.
        /// </summary>
        private HashSet<FrameworkElement> _trackedElements;
        /// <summary>
        /// Elements from the most recent scan; the tab and list lookups read this instead of
        /// rescanning.
        /// </summary>
        private List<FrameworkElement> _windowElements;
        private bool _addOwner;

        public Ga4TrackerHelper()
        {
        }

        public Ga4TrackerHelper(Window window, bool addOwner)
        {
            _window = window;
            _trackedElements = new HashSet<FrameworkElement>();
            _windowElements = new List<FrameworkElement>();
            _addOwner = addOwner;
        }

        /// <summary>
        /// The window's event handlers keep the helper alive until the window closes. A null window
        /// gets no tracking.
        /// </summary>
        public static void AttachGATrakcingToWindow(Window window, bool addOwner = false)
        {
            Ga4TrackerHelper ga4TrackerHelper = new Ga4TrackerHelper(window, addOwner);

            if (window != null)
            {
                ga4TrackerHelper.AttachElementTracking();
                ga4TrackerHelper.DisposeGAHelperOnWindowClose();
            }
        }

        private void AttachElementTracking()
        {
            // LayoutUpdated fires often and each pass walks the whole tree; the HashSet stops a
            // control from being hooked twice. Controls of other types are not tracked.
            _window.LayoutUpdated += (sender, e) =>
            {
                _windowElements = FindElements<FrameworkElement>(_window).ToList();
                foreach (var element in _windowElements)
                {
                    try
                    {
                        if (true == _trackedElements.Contains(element))
                            continue; // Already tracking

                        // CheckBox and RadioButton are ToggleButtons, so they go to the toggle
                        // handler.
                        if (element is Button button)
                        {
                            _trackedElements.Add(element);
                            button.Click += GATrackButtonClick;
                        }
                        else if (element is ToggleButton toggleButton)
                        {
                            _trackedElements.Add(element);
                            toggleButton.Click += GATrackToggleButtonChecked;
                        }
                        else if (element is ComboBox comboBox)
                        {
                            _trackedElements.Add(element);
                            comboBox.SelectionChanged += GATrackComboBoxSelection;
                        }
                    }
                    catch
                    {
                        // An element that throws is skipped and the scan goes on.
                        continue;
                    }
                }
            };
        }

        private void DisposeGAHelperOnWindowClose()
        {
            _window.Closed += (sender, e) =>
            {
                // Dispose runs on the window's thread about 100 ms after close and flushes any
                // pending events.
                System.Threading.Tasks.Task.Delay(100).ContinueWith(_ => Dispose(), System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
            };
        }

        public void GATrackButtonClick(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;

            string sourceWindowTitle = GetSourceWindowTitle(button);
            string sourceListTitle = GetSourceListTitle(button);
            string sourceTabTitle = GetSourceTabTitle(button);
            string sourceParent = FormatParentName(GetSourceParent(sender) ?? string.Empty);
            string sourceParentHeader = GetSourceParentHeader(button);
            string buttonName = FormatButtonName(button);

            // Parent part first, then the control name, so "Main" and "SaveBtn" make
            // "MainSaveBtn".
            string eventName = $"{sourceParent}{buttonName}";
            eventName = FormatName(eventName);

            // Parts are joined with no separator, and empty parts simply vanish.
            AdditionalInfo = $"{sourceWindowTitle}{sourceListTitle}{sourceTabTitle}{sourceParentHeader}";

            if (_addOwner)
            {
                AdditionalInfo += OwnerInfo;
            }

            AdditionalInfo = FormatName(AdditionalInfo);

            // SendEvent also clears Ga4Helper's last event name, so a second click on the same
            // control still counts.
            SendEvent(eventName, AdditionalInfo);
        }

        public void GATrackToggleButtonChecked(object sender, RoutedEventArgs e)
        {
            // Skips the toggle inside a ComboBox template, since the selection handler reports
            // combo boxes.
            if ((sender as FrameworkElement).TemplatedParent is ComboBox)
                return;

            ToggleButton toggleButton = sender as ToggleButton;

            string sourceWindowTitle = GetSourceWindowTitle(toggleButton);
            string sourceListTitle = GetSourceListTitle(toggleButton);
            string sourceTabTitle = GetSourceTabTitle(toggleButton);

            string sourceParent = FormatParentName(GetSourceParent(sender) ?? string.Empty);
            string sourceParentHeader = GetSourceParentHeader(toggleButton);
            string toggleButtonName = FormatToggleButtonName(toggleButton);

            string eventName = $"{sourceParent}{toggleButtonName}";
            eventName = FormatName(eventName);

            AdditionalInfo = $"{sourceWindowTitle}{sourceListTitle}{sourceTabTitle}{sourceParentHeader}";

            if (_addOwner)
            {
                AdditionalInfo += OwnerInfo;
            }

            AdditionalInfo = FormatName(AdditionalInfo);

            SendEvent(eventName, AdditionalInfo);
        }

        public void GATrackComboBoxSelection(object sender, RoutedEventArgs e)
        {
            var comboBox = sender as ComboBox;
            // Only selections made with the drop-down open are reported; a selection set from code
            // while it is closed sends nothing.
            if (comboBox.IsDropDownOpen)
            {
                string sourceWindowTitle = GetSourceWindowTitle(comboBox);
                string sourceListTitle = GetSourceListTitle(comboBox);
                string sourceTabTitle = GetSourceTabTitle(comboBox);
                string sourceParentHeader = GetSourceParentHeader(comboBox);

                string comboBoxName = FormatComboBoxName(comboBox);
                string comboBoxSelectedValue = GetComboBoxSelectedValue(comboBox);

                // Name then selected value, so "sizeCoBx" and "Large" give "sizeCoBxLarge".
                string eventName = $"{comboBoxName}{comboBoxSelectedValue}";
                eventName = FormatName(eventName);

                AdditionalInfo = $"{sourceWindowTitle}{sourceListTitle}{sourceTabTitle}{sourceParentHeader}";

                if (_addOwner)
                {
                    AdditionalInfo += OwnerInfo;
                }

                AdditionalInfo = FormatName(AdditionalInfo);

                SendEvent(eventName, AdditionalInfo);
            }
        }

        private string GetSourceWindowTitle(FrameworkElement element)
        {
            string sourceWindowTitle = string.Empty;
            if (_window != null)
            {
                // Nearest Window above the element in the visual tree; a null title adds nothing
                // to the joined text.
                sourceWindowTitle = this.FindVisualParent<Window>(element)?.Title;
            }

            return sourceWindowTitle;
        }

        private string GetSourceTabTitle(FrameworkElement element)
        {
            string sourceTabTitle = string.Empty;
            if (_window != null)
            {
                // Uses every selected tab from the last scan, not only tabs around the element.
                // Walking backwards puts a nested tab, found after its outer tab in the scan,
                // ahead of it.
                List<TabItem> activeWindowsTabItems = this.FindElementsInActiveWindow<TabItem>().Where(x => x.IsSelected).ToList();
                for (var i = activeWindowsTabItems.Count - 1; i >= 0; i--)
                {
                    // A non-empty string header is used as it is. Any other header supplies a
                    // DisplayName property by reflection, or nothing.
                    if (activeWindowsTabItems[i]?.Header is string && activeWindowsTabItems[i]?.Header.ToString() != "")
                    {
                        sourceTabTitle += activeWindowsTabItems[i]?.Header.ToString();
                    }
                    else
                    {
                        sourceTabTitle += GetPropertyValue<string>(activeWindowsTabItems[i]?.Header, "DisplayName") ?? string.Empty;
                    }
                }
            }

            return sourceTabTitle;
        }

        private string GetSourceListTitle(FrameworkElement element)
        {
            string sourceListTitle = string.Empty;
            if (_window != null)
            {
                // Name property of the content of the first selected ListViewItem in the last
                // scan, or empty.
                sourceListTitle = GetPropertyValue<string>(this.FindElementsInActiveWindow<ListViewItem>().FirstOrDefault(x => x.IsSelected)?.Content, "Name") ?? string.Empty;
            }

            return sourceListTitle;
        }

        /// <summary>
        /// Follows the logical Parent chain and appends full type names with no separator. An
        /// element with no Parent but a DataContext gives that DataContext's text instead of its
        /// own type. Example: a Button in a StackPanel in a window whose DataContext is
        /// App.ViewModels.MainVM yields
        /// "System.Windows.Controls.ButtonSystem.Windows.Controls.StackPanelApp.ViewModels.MainVM".
        /// FormatParentName then keeps "MainVM", and FormatName turns that into "Main".
        /// </summary>
        private string GetSourceParent(object element, int parentLevel = 0)
        {
            string sourceParent = $"{element?.GetType()}";

            if (element is FrameworkElement frameworkElement)
            {
                if (frameworkElement.Parent != null)
                {
                    sourceParent += $"{GetSourceParent(frameworkElement.Parent, parentLevel + 1)}";
                }
                else if (frameworkElement.DataContext != null)
                {
                    sourceParent = frameworkElement.DataContext.ToString();
                }
            }

            return sourceParent;
        }

        private string GetSourceParentHeader(FrameworkElement element)
        {
            string sourceParentHeader = string.Empty;

            // Nearest HeaderedContentControl ancestor, such as a TabItem, Expander or GroupBox.
            var headerContentControl = this.FindVisualParent<HeaderedContentControl>(element);
            if (headerContentControl != null)
            {
                sourceParentHeader = headerContentControl.Header?.ToString() ?? string.Empty;
            }

            return sourceParentHeader;
        }

        public static string FormatButtonName(Button button)
        {
            // String content wins and gets "Btn" at once. Otherwise the element Name is used, and
            // if that is empty, the text of the first Label or TextBlock inside. Content "Save
            // File" gives "SaveFileBtn"; an unnamed button with no text gives "Btn".
            string buttonName = button.Content is string ? (button.Content as string) + "Btn" : button.Name;

            if (string.IsNullOrEmpty(buttonName))
            {
                buttonName = GetChildText(button);
            }

            buttonName = buttonName.Replace(" ", "");

            // "okButton" becomes "okBtn"; "Btn" is appended only when no form of it is present.
            buttonName = buttonName.Replace("Button", "Btn");
            buttonName = buttonName.Replace("button", "Btn");
            if (!buttonName.Contains("Btn"))
            {
                buttonName += "Btn";
            }

            return buttonName;
        }

        private string FormatToggleButtonName(ToggleButton toggleButton)
        {
            string toggleButtonName = toggleButton.Content is string ? toggleButton.Content as string : toggleButton.Name;

            // Spaces are removed before the empty check, so a name made only of spaces falls back
            // to the DataContext's Name.
            toggleButtonName = toggleButtonName.Replace(" ", "");

            if (toggleButtonName == null || toggleButtonName == "")
            {
                toggleButtonName = GetPropertyValue<string>(toggleButton.DataContext, "Name") ?? string.Empty;
            }

            // CheckBox names carry "Chk" or "UnChk"; other toggle buttons, RadioButton included,
            // get "Tgl" appended.
            if (toggleButton is CheckBox)
            {
                toggleButtonName = toggleButtonName.Replace("CheckBox", "Chk");
                toggleButtonName = toggleButtonName.Replace("checkBox", "Chk");
                if (!toggleButtonName.Contains("Chk"))
                    toggleButtonName += "Chk";

                // An unchecked box gets "UnChk", for example "ShowChk" becomes "ShowUnChk".
                // A three-state box in the null state keeps "Chk".
                if (toggleButton.IsChecked == false)
                {
                    // Click is raised after the toggle, so this is the state the user just chose.
                    toggleButtonName = toggleButtonName.Replace("Chk", "UnChk");
                }
            }
            else
            {
                toggleButtonName += "Tgl";
            }

            return toggleButtonName;
        }

        private string FormatComboBoxName(ComboBox comboBox)
        {
            // Uses only the Name; an unnamed combo box yields "CoBx".
            string comboBoxName = comboBox.Name;

            comboBoxName = comboBoxName.Replace(" ", "");

            comboBoxName = comboBoxName.Replace("ComboBox", "CoBx");
            comboBoxName = comboBoxName.Replace("comboBox", "CoBx");
            if (!comboBoxName.Contains("CoBx"))
            {
                comboBoxName += "CoBx";
            }

            return comboBoxName;
        }

        private string GetComboBoxSelectedValue(ComboBox comboBox)
        {
            string comboBoxSelectedValue = "";
            var comboBoxSelectedItem = comboBox.SelectedItem;

            // Tries Name, DisplayName, ConfigurationName, Description, Value and ValueKPROP in
            // that order and keeps the first non-empty one; Value may be of any type and is turned
            // into text.
            comboBoxSelectedValue = GetPropertyValue<string>(comboBoxSelectedItem, "Name");

            if (string.IsNullOrEmpty(comboBoxSelectedValue))
            {
                comboBoxSelectedValue = GetPropertyValue<string>(comboBoxSelectedItem, "DisplayName");
            }

            if (string.IsNullOrEmpty(comboBoxSelectedValue))
            {
                comboBoxSelectedValue = GetPropertyValue<string>(comboBoxSelectedItem, "ConfigurationName");
            }

            if (string.IsNullOrEmpty(comboBoxSelectedValue))
            {
                comboBoxSelectedValue = GetPropertyValue<string>(comboBoxSelectedItem, "Description");
            }
            if (string.IsNullOrEmpty(comboBoxSelectedValue))
            {
                comboBoxSelectedValue = GetPropertyValue<object>(comboBoxSelectedItem, "Value")?.ToString();
            }
            if (string.IsNullOrEmpty(comboBoxSelectedValue))
            {
                comboBoxSelectedValue = GetPropertyValue<string>(comboBoxSelectedItem, "ValueKPROP");
            }
            // Last resort is the item's own text. With no selection ToString throws, and the empty
            // or null value is returned instead.
            if (string.IsNullOrEmpty(comboBoxSelectedValue))
            {
                try
                {
                    return comboBoxSelectedItem.ToString();
                }
                catch
                {
                    return comboBoxSelectedValue;
                }
            }

            return comboBoxSelectedValue;
        }

        public static string FormatParentName(string parent)
        {
            // Keeps the text after the last dot, so "App.ViewModels.MainVM" becomes "MainVM"
            // before cleaning.
            return FormatName(parent.Split('.').LastOrDefault() ?? string.Empty);
        }

        /// <summary>
        /// Removes the fixed words first, then "View" unless followed by "s", then "VM",
        /// punctuation, spaces and line breaks. Order matters: "MainViewVM" loses "View" and then
        /// "VM", leaving "Main", while "ItemViews" stays whole.
        /// </summary>
        public static string FormatName(string name)
        {
            return Regex.Replace(
                name.Replace("TreeViewNodeProvider", string.Empty)
                .Replace("DisplayNameKey", string.Empty)
                .Replace("CustomConnectionBase", string.Empty)
                .Replace("RuleParameterExtended", string.Empty)
                .Replace("NameIRuleParameterProviderExtended", string.Empty)
                .Replace("ScrollerWINDOWWIDTH", string.Empty)
                .Replace("String", string.Empty)
                .Replace("TextNotes", string.Empty)
                .Replace("VConnectionsrule", string.Empty)
                , "View(?!s)", string.Empty)
                .Replace("VM", string.Empty)
                .Replace("__", string.Empty)
                .Replace("_", string.Empty)
                .Replace("-", string.Empty)
                .Replace("[", string.Empty)
                .Replace("]", string.Empty)
                .Replace("(", string.Empty)
                .Replace(")", string.Empty)
                .Replace("/", string.Empty)
                .Replace("|", string.Empty)
                .Replace(" ", string.Empty)
                .Replace("  ", string.Empty)
                .Replace("\n", string.Empty)
                .Replace("\r", string.Empty)
                .Replace("$", string.Empty);
        }

        public static string FormatCommandName(string name)
        {
            // Cleans with FormatName, drops one leading lowercase "c" and ensures a "Cmd" ending.
            // For example, "cSave" gives "SaveCmd" and "ExportCmd" stays as it is.
            name = FormatName(name);

            if (name.StartsWith("c"))
            {
                name = name.Substring(1);
            }

            if (!name.EndsWith("Cmd"))
            {
                name = name + "Cmd";
            }
            return name;
        }

        private void SendEvent(string eventName, string additionalInfo)
        {
            // Every UI event is reported as a success; clearing the last name right after lets
            // identical clicks each count.
            Ga4Helper.SendSuccessEventToGa(eventName, additionalInfo);
            Ga4Helper.ClearCurrentEventName();

            AdditionalInfo = "";
        }

        /// <summary>
        /// Flushes every event Ga4Helper holds, not only this window's, then clears references.
        /// </summary>
        public void Dispose()
        {
            Ga4Helper.SendEvents();
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _window = null;
                _trackedElements = null;
                AdditionalInfo = "";
            }
        }

        private static T GetPropertyValue<T>(object obj, string propName)
        {
            // Returns default, null for the reference types used here, when the object is null or
            // has no public property of that name.
            return (T)obj?.GetType().GetProperty(propName)?.GetValue(obj, null);
        }

        /// <summary>
        /// Nearest visual ancestor of type T, skipping the child itself; null at the root.
        /// </summary>
        private T FindVisualParent<T>(DependencyObject child)
          where T : DependencyObject //<--- Specify constraint as DependencyObject
        {
            if (child == null)
                return null;

            var parent = VisualTreeHelper.GetParent(child);

            if (parent == null)
                return null;

            var parentOfType = parent as T;

            return parentOfType ?? FindVisualParent<T>(parent);
        }

        /// <summary>
        /// Depth-first, each element before its children, and the parent itself is not returned.
        /// The Visual check is needed because VisualTreeHelper accepts only Visual or Visual3D
        /// objects.
        /// </summary>
        private IEnumerable<T> FindElements<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent == null)
                yield break;

            if (parent is Visual || parent is Visual3D)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
                {
                    var child = VisualTreeHelper.GetChild(parent, i);

                    if (child is T t)
                        yield return t;

                    foreach (var childOfChild in FindElements<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }

        private IEnumerable<T> FindElementsInActiveWindow<T>() where T : FrameworkElement
        {
            // Reads the last LayoutUpdated scan, so it may be stale, or empty before the first
            // pass.
            return this._windowElements.OfType<T>();
        }

        private static string GetChildText(FrameworkElement parent)
        {
            if (parent == null)
                return string.Empty;

            // The first Label or TextBlock in depth-first order wins.
            foreach (var child in FindVisualChildren<FrameworkElement>(parent))
            {
                if (child is System.Windows.Controls.Label label)
                {
                    return label.Content?.ToString() ?? string.Empty;
                }
                else if (child is System.Windows.Controls.TextBlock textBlock)
                {
                    return textBlock.Text ?? string.Empty;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Same depth-first order as FindElements, without the Visual check.
        /// </summary>
        private static IEnumerable<T> FindVisualChildren<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent != null)
            {
                for (var i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
                {
                    var child = VisualTreeHelper.GetChild(parent, i);
                    if (child != null)
                    {
                        var specifiedChild = child as T;
                        if (specifiedChild != null)
                            yield return specifiedChild;
                    }
                    foreach (var childOfChild in FindVisualChildren<T>(child))
                        yield return childOfChild;
                }
            }
        }
    }
}
