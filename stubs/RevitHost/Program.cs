// Stand-in for the host CAD program's own part: it loads the add-in assembly, creates its start-up class by
// reflection and starts it, prints the ribbon it built, opens a model file, runs a command by its class name through
// IExternalCommand.Execute, prints the result and saves the model. The user's part in dialogs is played by answering
// each with its default button (the dialog's text is printed first).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using RevitApplication = Autodesk.Revit.ApplicationServices.Application;

namespace RevitHost
{
    public static class Program
    {
        private const string StartUpClassName = "StartUp";

        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("usage: RevitHost.exe <add-in.dll> <model.xml> [command class name] [saved model.xml]");
                return 2;
            }
            string addInPath = Path.GetFullPath(args[0]);
            string modelPath = Path.GetFullPath(args[1]);
            string commandName = args.Length > 2 ? args[2] : null;
            string savePath = args.Length > 3 ? Path.GetFullPath(args[3]) : Path.ChangeExtension(modelPath, ".saved.xml");

            // the add-in's own libraries are found in its folder, whatever version its files ask for
            string addInFolder = Path.GetDirectoryName(addInPath);
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
            {
                string file = Path.Combine(addInFolder, new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(file) ? Assembly.LoadFrom(file) : null;
            };

            var app = new RevitApplication();
            var controlled = new UIControlledApplication(app);

            using (new DialogAnswerer())
            {
                // 1. load the add-in and start it: its application class is the one its manifest names, "StartUp"
                Assembly addIn = Assembly.LoadFrom(addInPath);
                Console.WriteLine("Add-in: " + addIn.GetName().Name);
                foreach (Type startUpType in LoadableTypes(addIn).Where(t => t.Name == StartUpClassName && typeof(IExternalApplication).IsAssignableFrom(t)))
                {
                    var startUp = (IExternalApplication)Activator.CreateInstance(startUpType);
                    Result started = startUp.OnStartup(controlled);
                    Console.WriteLine($"{startUpType.FullName}.OnStartup: {started}");
                }

                // 2. the ribbon it built
                foreach (var tab in controlled.Tabs)
                {
                    Console.WriteLine($"Tab \"{tab.Key}\"");
                    foreach (RibbonPanel panel in tab.Value)
                    {
                        Console.WriteLine($"  Panel \"{panel.Title}\"");
                        foreach (RibbonItem item in panel.GetItems())
                            PrintItem(item, "    ");
                    }
                }

                // 3. the model
                Document doc = app.OpenDocumentFile(modelPath);
                var uiApp = new UIApplication(app) { ActiveUIDocument = new UIDocument(doc) };
                Console.WriteLine($"Model \"{doc.Title}\": {doc.Elements.Count()} elements, active view: {doc.ActiveView?.Name ?? "none"}");
                if (commandName == null) return 0;

                // 4. the command, as a ribbon button runs it: its class from the button's assembly
                PushButton button = controlled.Tabs.Values.SelectMany(p => p).SelectMany(p => p.GetItems()).SelectMany(Buttons)
                    .FirstOrDefault(b => b.Name == commandName || b.ClassName == commandName);
                Type commandType = button != null
                    ? Assembly.LoadFrom(button.AssemblyName).GetType(button.ClassName, true)
                    : LoadableTypes(addIn).FirstOrDefault(t => (t.Name == commandName || t.FullName == commandName) && typeof(IExternalCommand).IsAssignableFrom(t));
                if (commandType == null || !typeof(IExternalCommand).IsAssignableFrom(commandType))
                {
                    Console.WriteLine($"No command class \"{commandName}\" in the add-in.");
                    return 1;
                }
                var command = (IExternalCommand)Activator.CreateInstance(commandType);
                string message = "";
                var elements = new ElementSet();
                Result result;
                try
                {
                    result = command.Execute(new ExternalCommandData(uiApp), ref message, elements);
                }
                catch (Exception e)
                {
                    // as the host does: a command that throws has failed, and the user is told why
                    Console.WriteLine("The command failed: " + e);
                    result = Result.Failed;
                }
                Console.WriteLine($"{commandType.FullName}.Execute: {result}" + (string.IsNullOrEmpty(message) ? "" : " - " + message));

                // 5. save the model
                doc.SaveAs(savePath);
                Console.WriteLine($"Model saved: {savePath} ({doc.Elements.Count()} elements)");
                return result == Result.Failed ? 1 : 0;
            }
        }

        // where WPF is absent (Mono), the add-in's classes that hold WPF objects can't load; the others can
        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try { return assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        private static IEnumerable<PushButton> Buttons(RibbonItem item) =>
            item is PulldownButton pulldown ? pulldown.Items : item is PushButton push ? new[] { push } : Enumerable.Empty<PushButton>();

        private static void PrintItem(RibbonItem item, string indent)
        {
            if (item is PushButton push)
                Console.WriteLine($"{indent}Button {push.Name} \"{push.ItemText}\" -> {push.ClassName}");
            else
                Console.WriteLine($"{indent}{item.GetType().Name} {item.Name} \"{item.ItemText}\"");
            if (item is PulldownButton pulldown)
                foreach (var b in pulldown.Items) PrintItem(b, indent + "  ");
        }

        /// <summary>Plays the user in modal dialogs: prints each open form's texts and closes it.</summary>
        private sealed class DialogAnswerer : IDisposable
        {
            private readonly Thread _thread;
            private volatile bool _stop;

            public DialogAnswerer()
            {
                _thread = new Thread(Run) { IsBackground = true };
                _thread.Start();
            }

            private static IEnumerable<string> Texts(Control c) =>
                new[] { c.Text }.Concat(c.Controls.Cast<Control>().SelectMany(Texts)).Where(t => !string.IsNullOrEmpty(t));

            private void Run()
            {
                var answered = new HashSet<Form>();
                while (!_stop)
                {
                    Thread.Sleep(200);
                    try
                    {
                        foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                        {
                            if (!f.IsHandleCreated || !f.Visible || !answered.Add(f)) continue;
                            f.BeginInvoke((Action)(() =>
                            {
                                Console.WriteLine("Dialog: " + string.Join(" | ", Texts(f).Distinct()));
                                f.Close();
                            }));
                        }
                    }
                    catch (InvalidOperationException)
                    {
                    }
                }
            }

            public void Dispose()
            {
                _stop = true;
                _thread.Join();
            }
        }
    }
}
