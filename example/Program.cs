// Stand-in for the host program that loads the plug-in: it builds the main form, creates the real
// AppExtender and sets it going, and does no more.
using System;
using System.Windows.Forms;
using AlnoZa.AppFxApi;
using AlnoZa.Presets;
using AlnoZa.YTConverterAppExt;

namespace AlnoZa.ExampleHost
{
    /// <summary>
    /// Writes every level to the console behind a fixed-width tag, and reports info and trace as
    /// enabled, so callers that check these flags send everything.
    /// </summary>
    class ConsoleLog : ILogWriter
    {
        public bool IsInfoEnabled { get { return true; } }
        public bool IsTraceEnabled { get { return true; } }
        public void Info(string message) { Console.WriteLine("INFO  " + message); }
        public void Trace(string message) { Console.WriteLine("TRACE " + message); }
        public void Error(string message) { Console.WriteLine("ERROR " + message); }
    }

    static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment on its UI thread, for example for the
        /// clipboard and common dialogs.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Form form = new Form { Text = "Example host", ClientSize = new System.Drawing.Size(560, 50) };
            // The names btnPaste and cmbPreset are the same ones the tests put on their form
            // before Init.
            form.Controls.Add(new Button { Name = "btnPaste", Text = "Paste", Left = 12, Top = 12, Width = 75 });
            form.Controls.Add(new ComboBox { Name = "cmbPreset", Left = 100, Top = 13, DropDownStyle = ComboBoxStyle.DropDownList });

            // DefaultPreset is an index; the tests expect it to pick a category's second preset
            // when no preset has been stored.
            PresetCollection presets = new PresetCollection { DefaultPreset = 1 };
            foreach (string category in new[] { "CATEGORY_VIDEO", "CATEGORY_AUDIO", "Devices" })
                presets.Categories.Add(category);
            presets.Presets.Add(new Preset { Category = "CATEGORY_VIDEO", Name = "MP4 720p" });
            presets.Presets.Add(new Preset { Category = "CATEGORY_VIDEO", Name = "MP4 1080p" });
            presets.Presets.Add(new Preset { Category = "CATEGORY_AUDIO", Name = "MP3 192 kbps" });
            presets.Presets.Add(new Preset { Category = "CATEGORY_AUDIO", Name = "OGG" });
            presets.Presets.Add(new Preset { Category = "Devices", Name = "Phone" });

            // Init comes first and gets the log, form and settings, here with no localized form
            // list or property manager. Only then does INIT_APP_COMPONENTS receive the presets.
            IAppExtender extender = new AppExtender();
            extender.Init(new ConsoleLog(), form, null, new PropsProvider(), null, "ExampleHost");
            extender.DoAction("INIT_APP_COMPONENTS", form, presets, null);
            // Blocks until the form is closed.
            Application.Run(form);
        }
    }
}
