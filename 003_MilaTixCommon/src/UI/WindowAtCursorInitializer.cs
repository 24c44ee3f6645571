/*
 * Moves a WPF window's top-left corner to the mouse cursor once the window has a presentation
 * source.
 */
using System.Windows;
using System.Windows.Forms;

namespace MilaTix.Common.UI
{
    public class WindowAtCursorInitializer
    {
        public WindowAtCursorInitializer(Window window)
        {
            try
            {
                if (window is not null)
                {
                    Point relativePoint = GetMousePosition();

                    // Control.MousePosition is in device pixels; TransformFromDevice converts to
                    // device-independent units, so cursor (300, 150) at 150% scaling becomes (200,
                    // 100). Without a source, the window stays put.
                    if (System.Windows.PresentationSource.FromVisual(window)?.CompositionTarget?.TransformFromDevice is { } matrix)
                    {
                        relativePoint = matrix.Transform(relativePoint);

                        window.Left = relativePoint.X;
                        window.Top = relativePoint.Y;
                    }
                }
            }
            catch { }
        }

        public static void Init(Window window)
        {
            if (window is not null)
            {
                // Waiting for SourceInitialized gives FromVisual a source to return.
                window.SourceInitialized += (o, e) => { new WindowAtCursorInitializer(window); };
            }
        }

        private Point GetMousePosition()
        {
            var mppos = Control.MousePosition;
            return new Point(mppos.X, mppos.Y);

        }
    }

}
