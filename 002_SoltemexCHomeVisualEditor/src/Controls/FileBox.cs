/*
 * A WPF control that holds a file path and lets the user pick it with an open-file dialog. The
 * static constructor registers the Path and Filter dependency properties and points the default
 * style key at the control's own type, so its look comes from a theme style. It also binds a
 * class-level BrowseFile routed command to OnBrowseFile. When that command runs on a FileBox, the
 * dialog opens, and a confirmed choice is written into Path.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using System.ComponentModel;

namespace Soltemex.CHomeVisualEditor.Controls
{
    public class FileBox : Control
    {
        #region Static fields

        static RoutedCommand _browseFile;

        public static readonly DependencyProperty PathProperty;
        public static readonly DependencyProperty FilterProperty;

        static FileBox()
        {
            PathProperty = DependencyProperty.Register("Path", typeof(string), typeof(FileBox),
                new UIPropertyMetadata(string.Empty));

            FilterProperty = DependencyProperty.Register("Filter", typeof(string), typeof(FileBox),
                new UIPropertyMetadata(string.Empty));

            DefaultStyleKeyProperty.OverrideMetadata(typeof(FileBox),
                new FrameworkPropertyMetadata(typeof(FileBox)));

            // The command is created once for the type, and the class binding below is tied to
            // this instance, so executing it with a FileBox as target reaches OnBrowseFile.
            _browseFile = new RoutedCommand("BrowseFile", typeof(FileBox));

            CommandManager.RegisterClassCommandBinding(typeof(FileBox),
                new CommandBinding(_browseFile, OnBrowseFile));
        }

        public static RoutedCommand BrowseFile
        {
            get { return FileBox._browseFile; }
            set { FileBox._browseFile = value; }
        }

        #endregion

        #region Properites

        [Description("Gets or sets the file name.")]
        public string Path
        {
            get { return (string)GetValue(PathProperty); }
            set { SetValue(PathProperty, value); }
        }

        [Description("Gets or sets file browser filter.")]
        public string Filter
        {
            get { return (string)GetValue(FilterProperty); }
            set { SetValue(FilterProperty, value); }
        }
        
        #endregion

        /// <summary>
        /// The dialog filter is read from the command parameter. ShowDialog returns a nullable
        /// bool, so only an explicit true updates Path; cancelling leaves the current path as it
        /// was.
        /// </summary>
        static void OnBrowseFile(object sender, ExecutedRoutedEventArgs e)
        {
            FileBox fileBox = sender as FileBox;

            if (null == fileBox)
            {
                return;
            }

            OpenFileDialog open = new OpenFileDialog();
            open.Filter = e.Parameter as string;

            if (true == open.ShowDialog())
            {
                fileBox.Path = open.FileName;
            }
        }
    }
}
