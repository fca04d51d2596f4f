/*
 * Hosts the control that edits the list of text stages on a bound Text element, plus a converter
 * that turns a stage's offset type into a localized effect name. Choosing an effect in a combo box
 * appends a new stage with default settings inside one bulk undo scope, then resets the combo.
 * Pressing Delete in the list removes the selected stage. The Lang indexer lets markup look up
 * resource strings by name.
 */
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Soltemex.CHomeVisualEditor;
using Soltemex.CHomeVisualEditor.Entities;
using System;
using System.Globalization;

namespace CHomeTextEditor
{
    public class EffectToLangConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not a TextStage, or an offset type that matches no case, comes back
            // as an empty string.
            string result = string.Empty;

            var ts = value as TextStage;
            if (null == ts) return result;

            switch (ts.TextOffsetType)
            {
                case Util.TEXT_OFFSET_DROP_BOTTOM_RIGHT:
                    result = Properties.Lang.Effect_TextOffsetDropBottomRight;
                    break;
                case Util.TEXT_OFFSET_DROP_BOTTOM:
                    result = Properties.Lang.Effect_TextOffsetDropBottom;
                    break;
                case Util.TEXT_OFFSET_OUTLINE:
                    result = Properties.Lang.Effect_TextOffsetOutline;
                    break;
                case Util.TEXT_OFFSET_NONE:
                    result = Properties.Lang.Effect_TextOffsetNone;
                    break;
            }
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
    /// <summary>
    /// Interaction logic for TextStageEditorControl.xaml
    /// </summary>
    public partial class TextStageEditorControl : System.Windows.Controls.UserControl
    {
        #region SelectedColorHolder
        public class SelectedColorHolder
        {
            public SelectedColorHolder()
            {
                SelectedColorIndex = 0;
            }

            /// <summary>
            /// The index is stored in a static field, so every holder shares one value, and
            /// constructing any holder resets it to 0.
            /// </summary>
            private static int _selectedColorIndex;

            public static int SelectedColorIndex
            {
                get { return _selectedColorIndex; }
                set { _selectedColorIndex = value; }
            }
        }

        /// <summary>
        /// Backs TextElement so markup can bind the Text being edited; it has no default value or
        /// change callback.
        /// </summary>
        public static readonly DependencyProperty TextElementProperty = DependencyProperty.Register("TextElement",
            typeof(Text), typeof(TextStageEditorControl),
            new FrameworkPropertyMetadata());

        public static SelectedColorHolder ColorHolder { get; set; }
        #endregion

        static TextStageEditorControl()
        {
            ColorHolder = new SelectedColorHolder();
        }

        public TextStageEditorControl()
        {
            Lang = new LangWrapper();
            InitializeComponent();
        }

        public LangWrapper Lang { get; private set; }

        public class LangWrapper
        {
            public string this[string name]
            {
                get
                {
                    // Looks the name up in the Lang resources using the current UI culture.
                    return Properties.Lang.ResourceManager.GetString(name);
                }
            }
        }

        public Text TextElement
        {
            set { this.SetValue(TextElementProperty, value); }
            get { return (Text)this.GetValue(TextElementProperty); }
        }

        private void OnEffectSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var cbx = sender as ComboBox;
            // Index 0 acts as a placeholder entry, so selecting it, or having no selection at all
            // (-1), does nothing. When the handler later resets the combo to 0, it fires again but
            // stops at this check.
            if (null != cbx && 0 < cbx.SelectedIndex)
            {
                string type = cbx.SelectedValue as string;
                // Grouping the creation and the add under one bulk undo scope lets them be undone
                // as a single step.
                using (UndoManager.StartBulkUndo())
                {
                    var newTextStage = new TextStage();

                    // A new stage starts fully opaque and black, with blur 3, offset 1, and the
                    // chosen value as its offset type.
                    newTextStage.Alpha = 1.0;
                    newTextStage.BlurFactor = 3;
                    newTextStage.Color = "#FF000000";
                    newTextStage.TextOffsetType = type;
                    newTextStage.TextOffset = 1;

                    TextElement.TextStage.Add(newTextStage);
                }
                cbx.SelectedIndex = 0;
            }
        }

        private void OnEffectListKeyUp(object sender, KeyEventArgs e)
        {
            var listBox = sender as ListBox;
            if (null != listBox && -1 != listBox.SelectedIndex && Key.Delete == e.Key)
            {
                // The list's selected index is used directly as the position in
                // TextElement.TextStage.
                TextElement.TextStage.RemoveAt(listBox.SelectedIndex);
            }
        }
    }
}
