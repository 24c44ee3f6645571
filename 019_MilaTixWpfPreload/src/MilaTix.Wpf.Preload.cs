/*
 * Load creates one instance of each listed type and discards it at once, so the assemblies behind
 * these types load and their constructors run when Load is called.
 */
using MilaTix.TreeListViewControl.TreeListViewCustom;
using MilaTix.HelpWindow.ToolTipModlessWindow;
using Microsoft.Xaml.Behaviors.Media;

namespace MilaTix.Wpf.Preload
{
  public static class Preloader
  {
    public static void Load()
    {
      // None of these instances is stored, so only what loading and construction do has any
      // effect.
      new Extensions.WpfStylesPreload();
      new Styles.WpfStylesPreload();
      new Controls.Preload();
      new Common.Preload();

      new Ac.WpfControls.IntegerUpDown();

      new TextChangedBehavior();
      new HelpItem();
      new PlaySoundAction();
    }
  }
}
