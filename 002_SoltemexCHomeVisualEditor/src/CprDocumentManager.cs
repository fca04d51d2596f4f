/*
 * Holds the single shared list of open CPR documents and tracks which one is current through the
 * list's default collection view. Opening a file loads a Form from XML, fills design-time image
 * paths from the configured directory mappings, and adds a CprDocument. Any add or remove makes
 * the last document current a moment later through a one-shot timer. Each current-item change
 * publishes CurrentDocument and its undo manager. Saving writes the current Form back as XML.
 * ResolveRegistryValues separately fills design-time texts and images from per-key value
 * collections, matched through ElementMapping.xml.
 */
using Soltemex.CHomeVisualEditor.Entities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Data;
using System.Windows.Threading;
using System.Xml.Serialization;

namespace Soltemex.CHomeVisualEditor
{
    /// <summary>
    /// Class for manage opened CPR documents.
    /// </summary>
    public class CprDocumentManager: NotifyPropertyChangedObject
    {
        /// <summary>
        /// The handlers are attached to the default view of Documents. WPF controls bound to
        /// Documents share that view by default, and OpenDocument moves the same view, so a change
        /// of current item from either side reaches OnCurrentDocumentChanged.
        /// </summary>
        private CprDocumentManager()
        {
            Documents = new ObservableCollection<CprDocument>();
            ICollectionView defaultView = CollectionViewSource.GetDefaultView(Documents);
            // Update current command
            defaultView.CurrentChanged += OnCurrentDocumentChanged;
            // Update undo/redo command state
            defaultView.CollectionChanged += OnDocumentCollectionChanged;
            // Create close document command
            _closeCommand = new DelegateCommand<CprDocument>(OnCloseDocument);
        }

        /// <summary>
        /// Created when the type is first used; the private constructor makes this the only
        /// manager.
        /// </summary>
        private static CprDocumentManager _instance = new CprDocumentManager();
        /// <summary>
        /// Gets instance.
        /// </summary>
        public static CprDocumentManager Instance { get { return _instance; } }

        private CprDocument _currentDocument;
        /// <summary>
        /// Gets current opended document.
        /// </summary>
        public CprDocument CurrentDocument { get { return _currentDocument; } private set { if (value != _currentDocument) { _currentDocument = value; OnPropertyChanged(Util.GetPropertyName(MethodBase.GetCurrentMethod())); } } }

        private UndoManager _undoManager;
        /// <summary>
        /// Gets undo manager.
        /// </summary>
        public UndoManager UndoManager { get { return _undoManager; } private set { if (value != _undoManager) { _undoManager = value; OnPropertyChanged(Util.GetPropertyName(MethodBase.GetCurrentMethod())); } } }

        /// <summary>
        /// Handed to every new CprDocument. Running it with a document removes that document, and
        /// the removal then makes the last remaining document current.
        /// </summary>
        private DelegateCommand<CprDocument> _closeCommand;

        private ObservableCollection<CprDocument> _documents;
        /// <summary>
        /// Gets documents.
        /// </summary>
        public ObservableCollection<CprDocument> Documents { get { return _documents; } private set { _documents = value; } }

        private void OnCurrentDocumentChanged(object sender, EventArgs e)
        {
            ICollectionView view = sender as ICollectionView;
            if (null == view)
                return;
            // When the view has no current item, for example after the last document is closed,
            // CurrentDocument becomes null. UndoManager and the static current undo manager keep
            // their previous values.
            CurrentDocument = view.CurrentItem as CprDocument;
            if (null != CurrentDocument)
            {
                UndoManager = CurrentDocument.UndoManager;
                // The static SetCurrent is updated together with the UndoManager property, so both
                // always name the same document's manager.
                Soltemex.CHomeVisualEditor.UndoManager.SetCurrent(CurrentDocument.UndoManager);
            }
        }

        private void OnCloseDocument(CprDocument document)
        {
            this.Documents.Remove(document);
        }

        private void OnDocumentCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // This DispatcherTimer constructor starts the timer at once. About 10 ms later the
            // callback runs on the application dispatcher, moves the current item to the last
            // document and stops the timer, so it fires once per change. For example, after
            // opening three files the newest is current, and closing the second leaves the third
            // current.
            DispatcherTimer timer = new DispatcherTimer(TimeSpan.FromMilliseconds(10), DispatcherPriority.Normal,
                (obj, args) =>
                {
                    ICollectionView view = sender as ICollectionView;
                    if (null != view) view.MoveCurrentToLast();
                    (obj as DispatcherTimer).Stop();
                }, Application.Current.Dispatcher);
        }

        /// <summary>
        /// Open new document.
        /// </summary>
        public void OpenDocument(string fileName)
        {
            // FileName is compared ignoring case, so "A.xml" and "a.xml" count as one document;
            // the open one is only made current and the file is not loaded again.
            bool isCurrent = false;
            foreach (CprDocument document in this.Documents)
            { 
                if (document.FileName.Equals(fileName, StringComparison.InvariantCultureIgnoreCase))
                {
                    isCurrent = true;
                    CollectionViewSource.GetDefaultView(Documents).MoveCurrentTo(document);
                    break;
                }
            }
            if (isCurrent)
                return;

            // Loading and resolving run inside the ticket from StopUndo, and the ticket is
            // disposed when the block ends, even if loading throws.
            using (UndoManager.IUndoRegisterTicket ticket = Soltemex.CHomeVisualEditor.UndoManager.StopUndo())
            {
                Form form = Util.LoadXml<Form>(fileName);
                // Only a loaded form is resolved and added; a path that does not load adds nothing.
                if (null != form)
                {
                    // Flat values are resolved before the CprDocument is built, so the new
                    // document already carries the filled DesignTimeSource values.
                    ResolveFlatValues(form);
                    Documents.Add(new CprDocument(fileName, form, _closeCommand));
                }
            }
        }
        /// <summary>
        /// Save current document.
        /// </summary>
        public void SaveCurrentDocument()
        {
            // Overwrites the file the document was opened from; with no current document nothing
            // is written.
            if (null != CurrentDocument)
                SaveCurrentDocument(CurrentDocument.FileName);
        }
        /// <summary>
        /// Save current document to another file.
        /// </summary>
        /// <param name="fileName">File name.</param>
        public void SaveCurrentDocument(string fileName)
        {
            if (null != CurrentDocument)
                Util.SaveXml(fileName, CurrentDocument.Form);
        }
        /// <summary>
        /// Save current document to string.
        /// </summary>
        /// <returns>String of current document.</returns>
        public string SaveCurrentToString()
        {
            string result = string.Empty;
            if (null != CurrentDocument)
            {
                StringBuilder builder = new StringBuilder();
                // A StringWriter reports UTF-16 as its encoding, so the XML declaration in the
                // result names utf-16. With no current document the method returns an empty
                // string.
                XmlSerializer serializer = new XmlSerializer(typeof(Form));
                using (StringWriter writer = new StringWriter(builder))
                    serializer.Serialize(writer, CurrentDocument.Form);
                result = builder.ToString();
            }
            return result;
        }
        /// <summary>
        /// Resolve registry values.
        /// </summary>
        /// <param name="form">Form.</param>
        /// <param name="itemValues">Values.</param>
        public void ResolveRegistryValues(Form form, Dictionary<string, NameValueCollection> itemValues)
        {
            // ElementMapping.xml is read from the application directory on every call; when it
            // does not load, the form is left unchanged.
            ElementMapping mapping = Util.LoadXml<ElementMapping>(Path.Combine(Util.ApplicationDirectory, "ElementMapping.xml"));
            if (null == mapping)
                return;

            // Only the direct children of the form are examined here; the items and layers below
            // them are handled in the loop further down.
            foreach (NotifyPropertyChangedObject obj in form.Children)
            {
                if (obj is CHomeTemplateContainer)
                {
                    CHomeTemplateContainer ctc = obj as CHomeTemplateContainer;
                    // A template container's "Focus" layer image gets a fixed design-time source
                    // from Util.GetImageSource, independent of itemValues.
                    if (null != ctc.MasterView && null != ctc.MasterView["Focus"])
                    {
                        Image image = (ctc.MasterView["Focus"] as Layer)["Image Default"] as Image;
                        if (null != image) image.DesignTimeSource = Util.GetImageSource("3000");
                    }
                }
                if (obj is CHomeItemContainer)
                {
                    CHomeItemContainer container = obj as CHomeItemContainer;
                    foreach (CHomeItem item in container.Children)
                    {
                        NameValueCollection valueCollection = null;
                        // The item's ID is looked up in the top-level mapping entries, ignoring
                        // case. An item is skipped when it has no entry or when itemValues has no
                        // collection under the entry's RegistryKey.
                        ElementMapping itemMapping = mapping.Mappings[item.ID];
                        if (null != itemMapping && itemValues.ContainsKey(itemMapping.RegistryKey))
                        {
                            valueCollection = itemValues[itemMapping.RegistryKey];
                        }
                        if (null == valueCollection)
                            continue;
                        foreach (Layer child in item.Children)
                        {
                            // Each Layer directly under the item is resolved with the nested
                            // entries of that item's mapping.
                            ResolveRegistryValues(child, valueCollection, itemMapping.Mappings);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resolve registry value.
        /// </summary>
        /// <param name="layer">Layer.</param>
        /// <param name="keyValues">Value collection.</param>
        private void ResolveRegistryValues(Layer layer, NameValueCollection keyValues, MappingCollection mapping)
        {
            // Walks the layer depth-first: nested layers recurse with the same values and mapping,
            // and only Text and Image elements are filled. Elements of other types are left
            // unchanged.
            foreach (Element child in layer.Children)
            {
                if (child is Layer)
                {
                    ResolveRegistryValues(child as Layer, keyValues, mapping);
                    continue;
                }

                string id = child.ID;
                // An element without an ID is skipped; its later siblings are still resolved.
                if (string.IsNullOrEmpty(id))
                    continue;
                // The element ID is mapped to a key when the item mapping has an entry for it, and
                // is used directly otherwise. For example, with entry id="title"
                // registryKey="Caption", keyValues["Caption"] is read; without an entry,
                // keyValues["title"] is read.
                string registryValue = mapping[id] != null ? keyValues[mapping[id].RegistryKey] : keyValues[id];
                if (child is Text)
                {
                    ResolveRegistryText(child as Text, registryValue);
                }
                else if (child is Image)
                {
                    ResolveRegistryImage(child as Image, registryValue);
                }
            }
        }
        private static void ResolveRegistryText(Text text, string registryValue)
        {
            // The registry value always replaces the previous design value, even when it is empty;
            // the fallback below only applies after that.
            text.DesignTimeValue = registryValue;
            // The pattern is not anchored and needs one or more characters, a comma and digits
            // anywhere in Value: "Label,12" matches, "12" does not.
            if (string.IsNullOrEmpty(text.DesignTimeValue)
                && !string.IsNullOrEmpty(text.Value) && Regex.IsMatch(text.Value, @".+?,\d+"))
            {
                text.DesignTimeValue = Util.GetString(text.Value);
            }
        }

        /// <summary>
        /// Resolver image.
        /// </summary>
        /// <param name="image">Image.</param>
        /// <param name="registryValue">Registry value.</param>
        private void ResolveRegistryImage(Image image, string registryValue)
        {
            string imageSource = Util.GetImageSource(registryValue);
            // An image that already has a design-time source keeps it, and an empty resolved
            // source changes nothing.
            if (!string.IsNullOrEmpty(imageSource) && string.IsNullOrEmpty(image.DesignTimeSource))
                image.DesignTimeSource = imageSource;
        }

        /// <summary>
        /// Resolve flat values.
        /// </summary>
        /// <param name="form">Form.</param>
        private void ResolveFlatValues(Form form)
        {
            // Each configured directory is lowercased as a key, and its mapping directories are
            // listed in configuration order. Entries that differ only in case are merged into one
            // list, so every mapping directory of both entries is tried.
            Dictionary<string/*location*/, List<string>/*Mappings*/> mappings = new Dictionary<string, List<string>>();
            Configuration config = Configuration.Instance;
            foreach (Configuration.DirectoryMapping dm in config.Directories)
            {
                string key = dm.Directory.ToLower();
                if (!mappings.ContainsKey(key))
                    mappings.Add(key, new List<string>());
                foreach (var item in dm.Mappings)
                {
                    mappings[key].Add(item);
                }
            }

            // Only the form's Items are walked. Images are resolved directly and layers recurse;
            // other element types are ignored.
            foreach (Element child in form.Items)
            {
                if (child is Image)
                {
                    ResolveFlatImage(child as Image, mappings);
                }
                else if (child is Layer)
                {
                    ResolveFlatValues(child as Layer, mappings);
                }
            }
        }

        /// <summary>
        /// Resolve flat values.
        /// </summary>
        /// <param name="layer">Layer.</param>
        private void ResolveFlatValues(Layer layer, Dictionary<string/*location*/, List<string>/*Mappings*/> mappings)
        {
            // Same rule one level down, repeated for every nested layer.
            foreach (Element child in layer.Children)
            {
                if (child is Image)
                {
                    ResolveFlatImage(child as Image, mappings);
                }
                else if (child is Layer)
                {
                    ResolveFlatValues(child as Layer, mappings);
                }
            }
        }

        /// <summary>
        /// Resolve flat image.
        /// </summary>
        /// <param name="image">Image.</param>
        private void ResolveFlatImage(Image image, Dictionary<string, List<string>> mappings)
        {
            string imageSource = image.Source;
            if (string.IsNullOrEmpty(imageSource))
                return;
            string location = imageSource.ToLower();
            // Starting with the whole lowercased source, the loop moves to the parent directory
            // until the text equals a configured key. GetDirectoryName returns null at a root,
            // which ends the loop, and a path it rejects also ends the search. The match is plain
            // string equality on lowercased text.
            while (!string.IsNullOrEmpty(location) && !mappings.ContainsKey(location))
            {
                try
                {
                    location = Path.GetDirectoryName(location);
                }
                catch
                {
                    location = null;
                    break;
                }
            }
            if (string.IsNullOrEmpty(location))
                return;
            // The relative part is cut from the original-case source. Example: key "c:\res" with
            // mappings "D:\Skin1" and "D:\Skin2", source "C:\Res\img\a.png", gives relative path
            // "img\a.png".
            string relativePath = imageSource.Substring(location.Length + 1);
            List<string> locationMappings = mappings[location];
            foreach (string mapping in locationMappings)
            {
                // GetFullPath resolves a relative mapping against the current directory. Mappings
                // are tried in order, and the first existing file becomes the design-time source;
                // when none exists the image is left unchanged.
                string path = Path.GetFullPath(Path.Combine(mapping, relativePath));
                if (File.Exists(path))
                {
                    image.DesignTimeSource = path;
                    break;
                }
            }
        }
    }
}
