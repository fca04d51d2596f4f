/*
 * Code-behind for the main editor window. Menu, toolbar and command handlers forward to the shared
 * document manager singleton, which owns the current document, its form and its undo manager. Cut,
 * copy and paste act on the element selected in the tree, find parent lists through the tree
 * helper, and put clones on the clipboard. Drag start and end events from tree items open and
 * close one bulk undo, so a whole drag is undone at once; the palette double-click handlers wrap
 * each insertion the same way. Registry files can be imported, parsed into name/value collections
 * per key, and applied to the current form.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Soltemex.CHomeVisualEditor.Controls;
using Soltemex.CHomeVisualEditor.Entities;
using Soltemex.CHomeVisualEditor.Extensibility;
using Soltemex.CHomeVisualEditor.Properties;
using Microsoft.Win32;
using System;
using System.Text.RegularExpressions;
using System.Collections.Specialized;
using System.Linq;

namespace Soltemex.CHomeVisualEditor {
    /// <summary>
    /// EditorWindow
    /// </summary>
    public partial class EditorWindow : Window {
        #region private fileds
        /// <summary>
        /// Open bulk-undo ticket, held from a tree item's drag start until its drag end. It is null
        /// while no drag is in progress, and disposing it closes the bulk step.
        /// </summary>
        UndoManager.IUndoRegisterTicket _draggingUndoTicket;
        #endregion

        #region ctor
        public EditorWindow() {
            // Set before InitializeComponent because this property raises no change notification,
            // so bindings created in the markup must find the list already loaded.
            Editors = Util.LoadEditors();
            InitializeComponent();

            // wallpaper file name pattern: stwater desktop(.jpg/.png/.gif)
            string[] wallpapers = Util.GetFiles(Util.ApplicationDirectory,
                                                "stwater*.jpg|stwater*.png|stwater*.gif", SearchOption.AllDirectories);
            // Only the first match is used. With none, the background stays as the markup defines
            // it.
            if (wallpapers.Length > 0) {
                SetWallpaper(wallpapers[0]);
            }

            // These class handlers receive the drag events routed up from tree items in this
            // window, pairing each drag with one bulk undo step.
            EventManager.RegisterClassHandler(typeof(EditorWindow),
                CHomeTreeViewItem.StartDraggingEvent, new RoutedEventHandler(OnStartDraggingElement));
            EventManager.RegisterClassHandler(typeof(EditorWindow),
                CHomeTreeViewItem.EndDraggingEvent, new RoutedEventHandler(OnEndDraggingElement));
        }
        #endregion

        #region properties
        private ObservableCollection<IElementEditor> _editors;
        public ObservableCollection<IElementEditor> Editors {
            get { return _editors; }
            set { _editors = value; }
        }
        #endregion

        #region event handlers
        private void OnStartDraggingElement(object sender, RoutedEventArgs e) {
            // A second start without an end reuses the open ticket, so repeated start events still
            // give one undo step.
            if (null == _draggingUndoTicket) {
                _draggingUndoTicket = UndoManager.StartBulkUndo();
            }
        }

        private void OnEndDraggingElement(object sender, RoutedEventArgs e) {
            // An end without a matching start is ignored.
            if (null != _draggingUndoTicket) {
                _draggingUndoTicket.Dispose();
                _draggingUndoTicket = null;
            }
        }

        private void OnEditorWindowClosing(object sender, CancelEventArgs e) {
            Configuration.Instance.Save();
        }

        private void OnEditModeChanged(object sender, RoutedEventArgs e) {
            // -1 means nothing is selected. Each item's Tag must hold an EditMode, or the cast
            // throws.
            if (-1 != EditModeBox.SelectedIndex) {
                ChangeEditMode((EditMode)((ListBoxItem)EditModeBox.SelectedItem).Tag);
            }
        }

        private void ChangeEditMode(EditMode editMode) {
            // With no document open, only the panels are switched.
            if (null != CprDocumentManager.Instance.CurrentDocument) {
                CprDocumentManager.Instance.CurrentDocument.Form.SetEditMode(editMode);
            }

            switch (editMode) {
                case EditMode.Design:
                case EditMode.Preview:
                    TextEditor.Visibility = Visibility.Hidden;
                    ScalingPanel.Visibility = Visibility.Visible;
                    break;
                case EditMode.Source:
                    // Source mode rebuilds the text from the current document on every switch, so
                    // it shows edits made in Design mode.
                    TextEditor.Text = CprDocumentManager.Instance.SaveCurrentToString();
                    TextEditor.Visibility = Visibility.Visible;
                    ScalingPanel.Visibility = Visibility.Hidden;
                    break;
            }
        }

        private void OnSaveClick(object sender, RoutedEventArgs e) {
            if (null == CprDocumentManager.Instance.CurrentDocument) {
                return;
            }

            // When the current path cannot be written, fall back to Save As so the user can choose
            // another location.
            try {
                CprDocumentManager.Instance.SaveCurrentDocument();
            }
            catch (System.UnauthorizedAccessException) {
                OnSaveAsClick(sender, e);
            }
        }

        private void OnSaveAsClick(object sender, RoutedEventArgs e) {
            SaveFileDialog sfd = new SaveFileDialog();
            // ShowDialog returns false or null on cancel; only an explicit true saves.
            if (sfd.ShowDialog() == true) {
                CprDocumentManager.Instance.SaveCurrentDocument(sfd.FileName);
            }
        }

        private void OnOpenClick(object sender, RoutedEventArgs e) {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "Windows Mobile 6.5 CPR|*.cpr";

            if (ofd.ShowDialog() == true) {
                CprDocumentManager.Instance.OpenDocument(ofd.FileName);
            }
        }

        private void OnAboutClick(object sender, RoutedEventArgs e) {
            MessageBox.Show("CHome Visual Editor - by Soltemex\r\nhttp://www.editorhome.example");
        }

        private void OnExitClick(object sender, RoutedEventArgs e) {
            // Shutdown happens only after the user confirms with Yes.
            if (MessageBoxResult.Yes == MessageBox.Show(Lang.Warning_QuitMessage, Lang.Warning_QuitTitle, MessageBoxButton.YesNo))
                App.Current.Shutdown();
        }

        private void OnExpandClick(object sender, RoutedEventArgs e) {
            TreeViewHelper.Toggle(CHomeTree, true);
        }

        private void OnCollapsedClick(object sender, RoutedEventArgs e) {
            TreeViewHelper.Toggle(CHomeTree, false);
        }

        private void OnUndo(object sender, RoutedEventArgs e) {
            if (null != CprDocumentManager.Instance.UndoManager) {
                CprDocumentManager.Instance.UndoManager.Undo();
            }
        }

        private void OnRedo(object sender, RoutedEventArgs e) {
            if (null != CprDocumentManager.Instance.UndoManager) {
                CprDocumentManager.Instance.UndoManager.Redo();
            }
        }

        private void OnCut(object sender, RoutedEventArgs e) {
            if (!IsElementFocused(true)) {
                return;
            }

            IEnumerable parent = TreeViewHelper.GetParent(CHomeTree, CHomeTree.SelectedValue);
            // When no parent list is found, the element stays where it is.
            if (parent != null && parent is IList) {
                // The clone is placed on the clipboard before removal, so the clipboard holds an
                // independent copy rather than the removed instance.
                Clipboard.SetData(Util.CLIPBOARD_CHOME_DATA_FORMAT, Util.Clone<Element>(CHomeTree.SelectedValue as Element));
                (parent as IList).Remove(CHomeTree.SelectedValue);
            }
        }

        private void OnCopy(object sender, RoutedEventArgs e) {
            if (!IsElementFocused(true)) {
                return;
            }

            Clipboard.SetData(Util.CLIPBOARD_CHOME_DATA_FORMAT, Util.Clone<Element>(CHomeTree.SelectedValue as Element));
        }

        private void OnPaste(object sender, RoutedEventArgs e) {
            if (!CHomeTree.IsKeyboardFocusWithin && !ScreenList.IsKeyboardFocusWithin) {
                return;
            }

            if (null == CHomeTree.SelectedValue) {
                return;
            }

            // A Layer, CHomeItem, CHomeItemContainer or CHomeTemplateContainer selection receives
            // the paste as a child. Any other selection pastes as a sibling into the selected
            // item's parent list. For example, with an Image inside layer L selected, the paste
            // lands in L's children.
            object parent = CHomeTree.SelectedValue;
            IList children = null;
            if (parent is Layer) {
                children = (parent as Layer).Children;
            }
            else if (parent is CHomeItem) {
                children = (parent as CHomeItem).Children;
            }
            else if (parent is CHomeItemContainer) {
                children = (parent as CHomeItemContainer).Children;
            }
            else if (parent is CHomeTemplateContainer) {
                children = (parent as CHomeTemplateContainer).Children;
            }

            if (null == children) {
                children = TreeViewHelper.GetParent(CHomeTree, CHomeTree.SelectedValue) as IList;
            }

            if (null == children) {
                return;
            }

            Element element = Clipboard.GetData(Util.CLIPBOARD_CHOME_DATA_FORMAT) as Element;
            if (null == element) {
                return;
            }

            // Cleared before cloning so the inserted copy does not arrive already marked selected.
            element.IsSelected = false;
            // A fresh clone is inserted, so pasting twice never adds the same instance to the tree
            // twice. The inserted clone is the one selected.
            Element pasted = Util.Clone<Element>(element);
            children.Add(pasted);
            TreeViewHelper.SelectItem(CHomeTree, pasted);
        }

        private void OnDelete(object sender, RoutedEventArgs e) {
            if (!IsElementFocused(true)) {
                return;
            }

            IEnumerable parent = TreeViewHelper.GetParent(CHomeTree, CHomeTree.SelectedValue);
            if (parent != null && parent is IList) {
                (parent as IList).Remove(CHomeTree.SelectedValue);
            }
        }

        private void OnCutCanExecute(object sender, CanExecuteRoutedEventArgs e) {
            // Enablement checks only for a selected element; the Executed handlers also require
            // keyboard focus in the tree or the screen list.
            e.CanExecute = IsElementFocused(false);
        }

        private void OnCopyCanExecute(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = IsElementFocused(false);
        }

        private void OnPasteCanExecute(object sender, CanExecuteRoutedEventArgs e) {
            // Enablement depends on focus alone; the Executed handler also checks the selection
            // and the clipboard contents.
            e.CanExecute = (CHomeTree.IsKeyboardFocusWithin || ScreenList.IsKeyboardFocusWithin);
        }

        private void OnDeleteCanExecute(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = IsElementFocused(false);
        }

        /// <summary>
        /// True when the tree's selection is an Element and, if requireKeyboardFocus is set,
        /// keyboard focus lies within the tree or the screen list.
        /// </summary>
        private bool IsElementFocused(bool requireKeyboardFocus) {
            Element element = CHomeTree.SelectedValue as Element;
            return (element != null &&
                (false == requireKeyboardFocus || (CHomeTree.IsKeyboardFocusWithin || ScreenList.IsKeyboardFocusWithin)));
        }

        private void OnSetWallpaper(object sender, RoutedEventArgs e) {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "Images (*.bmp;*.jpg;*.png)|*.bmp;*.jpg;*.png|All Files (*.*)|*.*";
            if (ofd.ShowDialog() == true) {
                SetWallpaper(ofd.FileName);
            }
        }

        private void OnImportRegistryClick(object sender, RoutedEventArgs e) {
            if (null == CprDocumentManager.Instance.CurrentDocument) {
                return;
            }

            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "*.rgu,*.reg|*.rgu;*.reg";
            if (ofd.ShowDialog() == true) {
                string content = null;

                string fileName = ofd.FileName;
                // The whole file is read as text, using StreamReader's default UTF-8 decoding,
                // which honours a byte order mark.
                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                using (StreamReader sr = new StreamReader(fs)) {
                    content = sr.ReadToEnd();
                }

                Dictionary<string, NameValueCollection> values = LoadRegistryValues(content);
                CprDocumentManager.Instance.ResolveRegistryValues(
                    CprDocumentManager.Instance.CurrentDocument.Form, values);
            }
        }

        /// <summary>
        /// Parses registry export text into a map from the first key segment to the name/value
        /// pairs found under it.
        /// </summary>
        private static Dictionary<string, NameValueCollection> LoadRegistryValues(string content) {
            Dictionary<string, NameValueCollection> dictOut = new Dictionary<string, NameValueCollection>();

            // [HKEY_LOCAL_MACHINE\Software\Microsoft\CHome\*\*]
            // "*"="^.+?$"
            Regex reValue = new Regex(@"\[HKEY_LOCAL_MACHINE(?:(?:\\Software\\Microsoft\\CHome)|(?:\\Security\\CHome\\DefaultSettings))\\(.+?)](\r\n""(.+?)""=((?:"".+?"")|(?:dword:\d+)))+");
            // The pattern matches a section header under either root and captures its subpath in
            // group 1. It then matches one or more CRLF-separated "name"=value lines whose value
            // is a quoted string or dword:digits. Groups 3 and 4 collect every name and value as
            // parallel captures. Lines split by a lone LF do not match.
            MatchCollection matches = reValue.Matches(content);

            foreach (Match mv in matches) {
                string key = mv.Groups[1].Value;
                // Only the first path segment is kept, so Clock\Face becomes Clock and subkeys
                // merge into their parent's collection.
                if (key.Contains(@"\")) {
                    key = key.Split(new char[] { '\\' })[0];
                }

                if (!dictOut.ContainsKey(key)) {
                    dictOut.Add(key, new NameValueCollection());
                }

                NameValueCollection col = dictOut[key];
                // Capture i of group 3 and capture i of group 4 come from the same line.
                for (int i = 0; i < mv.Groups[3].Captures.Count; i++) {
                    string subKey = mv.Groups[3].Captures[i].Value;
                    string subValue = mv.Groups[4].Captures[i].Value;

                    // The first value seen for a name wins. Later duplicates are skipped,
                    // including those from other sections merged into the same key.
                    if (string.IsNullOrEmpty(col[subKey])) {
                        // Surrounding quotes are stripped, so "red" becomes red, while dword:10 is
                        // kept as is.
                        col[subKey] = subValue.Trim(new char[] { '"' });
                    }
                }
            }

            return dictOut;
        }

        private void SetWallpaper(string fileName) {
            // new Uri needs an absolute path; a relative file name throws UriFormatException.
            ImageBrush ib = new ImageBrush(new BitmapImage(new Uri(fileName)));
            ib.TileMode = TileMode.Tile;
            ib.Stretch = Stretch.UniformToFill;
            ScreenList.Background = ib;
        }

        private void OnLayerButtonDoubleClick(object sender, MouseButtonEventArgs e) {
            object selectedValue = CHomeTree.SelectedValue;
            // Insertion happens only when a Layer is selected; other selections ignore the
            // double-click.
            if (selectedValue is Layer) {
                Layer layer = selectedValue as Layer;

                // The bulk scope makes the addition a single undo step.
                using (UndoManager.StartBulkUndo()) {
                    layer.Children.Add(new Entities.Layer() { ID = "NEW_LAYER" });
                }
            }
        }

        private void OnImageButtonDoubleClick(object sender, MouseButtonEventArgs e) {
            object selectedValue = CHomeTree.SelectedValue;
            if (selectedValue is Layer) {
                Layer layer = selectedValue as Layer;

                using (UndoManager.StartBulkUndo()) {
                    // New images and texts start at 50 by 30 with a fixed ID, so repeated
                    // insertions share that ID.
                    layer.Children.Add(new Entities.Image() { ID = "NEW_IMAGE", Width = 50d, Height = 30d });
                }
            }
        }

        private void OnTextButtonDoubleClick(object sender, MouseButtonEventArgs e) {
            object selectedValue = CHomeTree.SelectedValue;
            if (selectedValue is Layer) {
                Layer layer = selectedValue as Layer;

                using (UndoManager.StartBulkUndo()) {
                    layer.Children.Add(new Entities.Text() { ID = "NEW_TEXT", Width = 50d, Height = 30d });
                }
            }
        }

        private void OnDragEnter(object sender, DragEventArgs e) {
            if (e.Data.GetData(DataFormats.FileDrop) is string[] filenames
                && filenames.Length > 0) {
                // Effects start at None and become Copy if any dropped file ends in .cpr or .xml,
                // compared case-insensitively. Drags that carry no file list leave Effects
                // untouched.
                e.Effects = DragDropEffects.None;
                foreach (var filename in filenames) {
                    if (filename.EndsWith(".cpr", StringComparison.InvariantCultureIgnoreCase)
                        || filename.EndsWith(".xml", StringComparison.InvariantCultureIgnoreCase)) {
                        e.Effects = DragDropEffects.Copy;
                    }
                }
            }
        }

        private void OnDrop(object sender, DragEventArgs e) {
            if (e.Data.GetData(DataFormats.FileDrop) is string[] filenames
                && filenames.Length > 0) {
                // Each matching file is opened in drop order, and other files are skipped
                // silently.
                foreach (var filename in filenames) {
                    if (filename.EndsWith(".cpr", StringComparison.InvariantCultureIgnoreCase)
                        || filename.EndsWith(".xml", StringComparison.InvariantCultureIgnoreCase)) {
                        CprDocumentManager.Instance.OpenDocument(filename);
                    }
                }
            }
        }
        #endregion
    }
}
