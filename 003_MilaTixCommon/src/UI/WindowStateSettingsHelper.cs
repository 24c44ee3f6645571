/*
 * Persists a WPF window's size and position through an XML file repository. The constructor
 * applies the saved settings at once and hooks Closing, so the current bounds are saved when the
 * window closes. SetWindowStatePersister builds the repository from a file name in the application
 * data folder and creates the helper, which stays reachable only through the Closing handler. Load
 * and save errors are swallowed, so a missing or unreadable file just leaves the window's default
 * placement. Two static helpers centre a window on the mouse pointer and keep it inside that
 * screen's working area.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Forms;
using MilaTix.Repository.Data.Xml.Implemantations;
using MilaTix.Repository.Repositories.Implementations;
using MilaTix.Repository.Repositories.Interfaces;
using MilaTix.Utilities;
using ScreenPoint = System.Drawing.Point;
using ScreenSize = System.Drawing.Size;

namespace MilaTix.Common.UI;

public class WindowStateSettingsHelper
{
	private IRepository<WindowStateSettings> _windowSettingsRep;

	private Window _window;

	public static void SetWindowStatePersister(string configName, Window window)
	{
	    var fileConfigPath = AppDomainUtils.ApplicationData.GetFileName(configName, false);
	    var repositoryWindowState = ConstructRepository(fileConfigPath);
	    new WindowStateSettingsHelper(window, repositoryWindowState);
	}

	public WindowStateSettingsHelper(Window window, IRepository<WindowStateSettings> windowSettingsRep)
	{
		// With a null window the helper neither loads settings nor subscribes to Closing.
		if (window != null)
		{
			_window = window;
			_windowSettingsRep = windowSettingsRep;
			ApplySettings();
			_window.Closing += form_Closing;
		}
	}

	public void ApplySettings()
	{
		try
		{
			var windowStateSettings = _windowSettingsRep.Load();
			if (windowStateSettings == null) return;

			var windowSize = windowStateSettings.WindowSize;
			// An empty saved size means nothing usable was stored, so the window keeps its own
			// layout.
			if (windowSize.IsEmpty) return;

			// Manual stops WPF from recalculating the size from content, so the saved Width and
			// Height stand.
			_window.SizeToContent = SizeToContent.Manual;
			_window.Width = windowStateSettings.WindowSize.Width;
			_window.Height = windowStateSettings.WindowSize.Height;

			// Centers the window when the saved corner would put it wholly off the virtual screen,
			// e.g. X of -800 for an 800-wide window when the virtual screen starts at 0.
			if (windowStateSettings.WindowLocation.X <= SystemParameters.VirtualScreenLeft - windowSize.Width ||
			    windowStateSettings.WindowLocation.Y <= SystemParameters.VirtualScreenTop - windowSize.Height ||
			    SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth <= windowStateSettings.WindowLocation.X ||
			    SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight <= windowStateSettings.WindowLocation.Y)
				_window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			else
			{
				// Manual makes WPF place the window at the Left and Top set next, rather than at a
				// default position.
				_window.WindowStartupLocation = WindowStartupLocation.Manual;
				_window.Left = windowStateSettings.WindowLocation.X;
				_window.Top = windowStateSettings.WindowLocation.Y;
			}
		}
		catch
		{
		}
	}

	public void form_Closing(object sender, CancelEventArgs e)
	{
		try
		{
			if (_window == null) return;

			// These are the same WPF units that ApplySettings later writes back to Width, Height,
			// Left and Top.
			var settings = new WindowStateSettings
				{
					WindowSize = new Size(_window.Width, _window.Height),
					WindowLocation = new Point(_window.Left, _window.Top)
				};
			_windowSettingsRep.Save(settings);
		}
		catch
		{
		}
	}

	public static IRepository<WindowStateSettings> ConstructRepository(string path)
	{
		var xmlFullReader = new XmlFullReader<WindowStateSettings>(path);
		var result = XmlFileRepository<WindowStateSettings>.Create(path);
		return result;
	}

	public static void SetFormLocationByMouse(Window window)
	{
		// The window size is cast to whole pixels to fit the System.Drawing types used for the
		// mouse position and the screen.
		var mousePosition = Control.MousePosition;
		var point = CalcUpperCornerFromCenterPoint(mousePosition, new ScreenSize((int)window.Width, (int)window.Height));
		var screen = Screen.FromPoint(mousePosition);
		var rectangle = screen.WorkingArea;
		// Clamps the corner to the working area of the screen under the pointer. For example, a
		// pointer at x 50 with a 400-wide window gives a corner at -150, which is moved to the
		// area's left edge.
		if (point.X < rectangle.Left)
		{
			point = new ScreenPoint(rectangle.Left, point.Y);
		}
		else if (point.X + window.Width > rectangle.Right)
			point = new ScreenPoint(rectangle.Right - (int)window.Width, point.Y);

		// The same clamp applies vertically, with the top edge tested before the bottom.
		if (point.Y < rectangle.Top)
			point = new ScreenPoint(point.X, rectangle.Top);
		else if (point.Y + window.Height > rectangle.Bottom)
			point = new ScreenPoint(point.X, rectangle.Bottom - (int)window.Height);

		window.Left = point.X;
		window.Top = point.Y;
	}

	public static ScreenPoint CalcUpperCornerFromCenterPoint(ScreenPoint center, ScreenSize size)
	{
		// Uses integer halving: a centre of 500,300 and a size of 400,200 give a corner at
		// 300,200.
		return new ScreenPoint(center.X - size.Width / 2, center.Y - size.Height / 2);
	}
}
