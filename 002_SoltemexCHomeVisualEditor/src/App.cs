/*
 * Sets up the application before any window opens. The constructor hooks a handler that appends
 * each unhandled exception to error.log in the application directory, with a timestamp header and
 * a blank line after it. When the configuration sets a language, the constructor also makes it the
 * UI culture of the constructing thread.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Windows;
using System.IO;
using System.Threading;
using System.Globalization;

namespace Soltemex.CHomeVisualEditor
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            AppDomain.CurrentDomain.UnhandledException += OnCurrentDomainUnhandledException;
            Configuration config = Configuration.Instance;
            if (null != config.Language)
            {
                // GetCultureInfo throws for a name it does not recognise, so an invalid configured
                // language stops the application from being constructed.
                Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(config.Language);
            }
        }

        private void OnCurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // FileMode.Append creates error.log when it does not exist and otherwise writes after
            // its existing content.
            using (FileStream fileStream = new FileStream(Util.ApplicationDirectory + @"\error.log", FileMode.Append))
            {
                string log = string.Format("========={0}=========\r\n{1}\r\n\r\n", DateTime.Now.ToString(), e.ExceptionObject.ToString());
                byte[] array = System.Text.Encoding.Default.GetBytes(log);
                fileStream.Write(array, 0, array.Length);
            }
        }
    }
}
