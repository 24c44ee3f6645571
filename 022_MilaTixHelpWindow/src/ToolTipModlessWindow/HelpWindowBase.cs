/*
 * Base window that feeds the shared help view with context from the control under the mouse. When
 * the chrome help button publishes a payload whose ViewId equals this window's Guid, it toggles
 * the help view through HelpWindowController. If the view is then shown, it keeps the payload,
 * watches layout changes and publishes its own position. While help is shown, visual children
 * marked with IsHelperKey get a MouseEnter handler: hovering for 700 ms publishes a help key, and
 * leaving first cancels it. Closing this window hides the help view if it is shown.
 */
using MilaTix.HelpWindow.Events;
using MilaTix.Wpf.Common;
using Prism.Events;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace MilaTix.HelpWindow.ToolTipModlessWindow
{
    public class HelpWindowBase : Window
    {
        private Guid _guid = Guid.NewGuid();
        /// <summary>
        /// Identifies this window in the help button payload; the value is random per instance
        /// unless set.
        /// </summary>
        public Guid Guid
        {
            get { return _guid; }
            set { _guid = value; }
        }

        private string _formFunctionName;
        public string FormFunctionName
        {
            get { return _formFunctionName; }
            set { _formFunctionName = value; }
        }

        /// <summary>
        /// Holds the last matching help button payload. Until one arrives its FormFunctionName is
        /// null, so keys begin with just the underscore.
        /// </summary>
        PressWindowsChromeHelpButtonPayload _payload = new PressWindowsChromeHelpButtonPayload();

        /// <summary>
        /// Elements that currently carry a MouseEnter handler, kept so the handlers can be removed
        /// later.
        /// </summary>
        System.Collections.Generic.List<FrameworkElement> fwElements = new System.Collections.Generic.List<FrameworkElement>();

        private readonly Debouncer _interactiveHelpExecuteDeboucer = new Debouncer(700);

        public HelpWindowBase()
        {
            EventAggregatorProvider.GetGlobalEventAggregator().GetEvent<PressWindowsChromeHelpButtonEvent>().Subscribe(WindowsChromeHelpButtonPressed);

            Loaded += HelpWindowBase_Loaded;

            Closing += ViewClosing;


        }
        private void HelpWindowBase_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            SetTriggerOnOpenned();
        }
        private void ViewClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (HelpWindowController.Instance.IsShown())
                {
                    HelpWindowController.Instance.Hide(this);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Depth-first walk of the whole visual tree that yields elements with a Name, or with a
        /// helper key and a NameProperty value. Descendants are searched whether or not their
        /// parent matched.
        /// </summary>
        private System.Collections.Generic.IEnumerable<FrameworkElement> FindVisualChildren(DependencyObject depObj)
        {
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    var child = VisualTreeHelper.GetChild(depObj, i);

                    if (IsFrameworkEementAndHasName(child) || HasNamePropertySet(child))
                        yield return child as FrameworkElement;

                    foreach (var childOfChild in FindVisualChildren(child))
                        yield return childOfChild as FrameworkElement;
                }
            }
        }
        private bool HasNamePropertySet(DependencyObject child)
        {
            return NameProperties.GetNameProperty(child) != null && HelperProperties.GetIsHelperKey(child);
        }
        private bool IsFrameworkEementAndHasName(DependencyObject child)
        {
            var fwElement = child as FrameworkElement;
            return fwElement != null && !string.IsNullOrWhiteSpace(fwElement.Name);
        }
        /// <summary>
        /// Runs on Loaded, so a window opened while the help view is already shown gets its
        /// handlers at once.
        /// </summary>
        private void SetTriggerOnOpenned()
        {
            if (HelpWindowController.Instance.IsShown())
            {
                SetTriggerEvent();
                this.LayoutUpdated += OnLayoutUpdated;
            }
        }
        private void SetTriggerEvent()
        {
            var fwElements = FindVisualChildren(this);
            foreach (FrameworkElement control in fwElements)
            {
                if (HelperProperties.GetIsHelperKey(control))
                {
                    SetTriggerEvent(control);
                    this.fwElements.Add(control);
                }
            }
        }
        private void SetTriggerEvent(FrameworkElement control)
        {
            control.MouseEnter += Control_MouseEnter;
        }

        private void Control_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            var originalSource = e.OriginalSource as FrameworkElement;
            // Removing before adding keeps one MouseLeave handler per element, however often the
            // mouse enters it.
            originalSource.MouseLeave -= Control_MouseLeave;
            originalSource.MouseLeave += Control_MouseLeave;

            if (originalSource != null)
            {
                // Example: with FormFunctionName Orders and Name SaveButton the key is
                // Orders_SaveButton; with no Name and a NameProperty of Save Button, the spaces
                // are removed and the key is the same.
                var key = !string.IsNullOrEmpty(originalSource.Name) ? _payload.FormFunctionName + "_" + originalSource.Name : _payload.FormFunctionName + "_" + NameProperties.GetNameProperty(originalSource).Replace(" ", "");

                // Debounce cancels any pending call first, so only the last element hovered for
                // the full 700 ms publishes its key, and that publish runs on a thread-pool
                // thread.
                _interactiveHelpExecuteDeboucer.Debounce(() => { InteractiveHelpExecute(key); });
            }
        }

        private void Control_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            _interactiveHelpExecuteDeboucer.Cancel();
        }

        private void RemoveTriggers()
        {
            foreach (var fwElement in fwElements)
            {
                fwElement.MouseEnter -= Control_MouseEnter;
            }
            fwElements.Clear();
        }

        private void InteractiveHelpExecute(string param)
        {
            UpdatePayload(param?.ToString());
        }

        private void UpdatePayload(string param)
        {
            EventAggregatorProvider.GetGlobalEventAggregator().GetEvent<UpdateToolTipHelpWindowEvent>().Publish(new UpdateToolTipHelpWindowPayload { HelpKey = param });
        }
        /// <summary>
        /// When the recorded elements no longer match a fresh scan of the tree, all handlers are
        /// dropped and attached again, so controls created after loading also get one.
        /// </summary>
        private void OnLayoutUpdated(object sender, EventArgs e)
        {
            try
            {
                if (HelpWindowController.Instance.IsShown())
                {
                    if (!fwElements.SequenceEqual(FindVisualChildren(this)))
                    {
                        RemoveTriggers();
                        SetTriggerEvent();
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        private void WindowsChromeHelpButtonPressed(PressWindowsChromeHelpButtonPayload payload)
        {
            try
            {
                if (payload.ViewId != _guid)
                {
                    return;
                }

                HelpWindowController.Instance.ShowOrHide(this);

                if (HelpWindowController.Instance.IsShown())
                {
                    _payload = payload;
                    // Removing before adding keeps a single LayoutUpdated handler across repeated
                    // presses.
                    this.LayoutUpdated -= OnLayoutUpdated;
                    this.LayoutUpdated += OnLayoutUpdated;

                    HelpWindowLocationChanged();
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Asks for the help view at this window's right edge: with Left 100 and ActualWidth 800
        /// the published Left is 900.
        /// </summary>
        private void HelpWindowLocationChanged()
        {
            EventAggregatorProvider.GetGlobalEventAggregator().GetEvent<MainWindowLocationChangedEvent>().Publish(new MainWindowLocationChangedPayload { Top = this.Top, Left = this.Left + this.ActualWidth });
        }

        public void TreeConfigMainWindow_OnLocationChanged(object sender, EventArgs e)
        {
            HelpWindowLocationChanged();
        }

        private void GetWindowLocation(string eventName)
        {
            HelpWindowLocationChanged();
        }

        public void TreeConfigMainWindow_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            HelpWindowLocationChanged();
        }

    }
}
