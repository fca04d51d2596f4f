/*
 * A text box that keeps a per-line cache of measured, tokenized XML and hands it to a highlight
 * layer in its template. Text changes, size changes and vertical scrolling each run a full pass.
 * The pass first inserts or removes cache slots near the caret, so unchanged lines after an edit
 * keep their cached entries. It then walks every line through one tokenizer, rebuilds only lines
 * whose text or starting mode changed, and gives each line its vertical offset and visibility. The
 * line counts that place those slots are taken by the key handler before the key changes the text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Soltemex.CHomeVisualEditor.Xml;
using System.Text.RegularExpressions;

namespace Soltemex.CHomeVisualEditor.Controls
{
    [Localizability(LocalizationCategory.Text), TemplatePart(Name = HIGHLIGHT_LAYER_NAME, Type = typeof(XmlHighlightLayer))]
    public class XmlHighlightControl : TextBox
    {
        private const string HIGHLIGHT_LAYER_NAME = "PART_HighlightLayer";
        /// <summary>
        /// The standard TextBox content host, expected here to be a ScrollViewer so scrolling can
        /// trigger a new pass.
        /// </summary>
        private const string PART_CONTENT_HOST_NAME = "PART_ContentHost";

        private ScrollViewer _scrollViewer;
        private XmlHighlightLayer _highlightLayer;
        /// <summary>
        /// One entry per text line, in order; freshly inserted slots hold null until the next pass
        /// fills them.
        /// </summary>
        private List<FormattedLine> _formattedLines;

        public static readonly DependencyProperty ScrollViewerTemplateProperty;

        static XmlHighlightControl()
        {
            ScrollViewerTemplateProperty = DependencyProperty.Register("ScrollViewerTemplate", typeof(ControlTemplate), typeof(XmlHighlightControl),
                    new UIPropertyMetadata());
            DefaultStyleKeyProperty.OverrideMetadata(typeof(XmlHighlightControl), new FrameworkPropertyMetadata(typeof(XmlHighlightControl)));
        }

        /// <summary>
        /// Counts of line breaks before the caret and inside the selection, taken at the last key
        /// press.
        /// </summary>
        int lastBeforeLineNumbers = 0;
        int lastSelectionLineNumbers = 0;
        public XmlHighlightControl()
        {
            _formattedLines = new List<FormattedLine>();
            SizeChanged += OnXmlHighlightControlSizeChanged;
            TextChanged += OnXmlHighlightControlTextChanged;
            PreviewKeyDown += XmlHighlightControl_PreviewKeyDown;
        }

        public ControlTemplate ScrollViewerTemplate
        {
            get { return (ControlTemplate)GetValue(ScrollViewerTemplateProperty); }
            set { SetValue(ScrollViewerTemplateProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _highlightLayer = GetTemplateChild(HIGHLIGHT_LAYER_NAME) as XmlHighlightLayer;
            // When the template is reapplied, the old scroll viewer is unhooked so it no longer
            // triggers passes.
            if (null != _scrollViewer)
            {
                _scrollViewer.ScrollChanged -= OnScrollViewerScrollChanged;
            }

            _scrollViewer = GetTemplateChild(PART_CONTENT_HOST_NAME) as ScrollViewer;
            if (null != _scrollViewer)
            {
                _scrollViewer.ScrollChanged += OnScrollViewerScrollChanged;
            }
        }

        void XmlHighlightControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // For example, a caret after two line breaks with a selection spanning one gives 2 and
            // 1. Only '\n' is counted, so "\r\n" counts once.
            lastBeforeLineNumbers = Regex.Matches(Text.Substring(0, SelectionStart), "\n").Count;
            lastSelectionLineNumbers = Regex.Matches(SelectedText, "\n").Count;
        }

        private void OnScrollViewerScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Horizontal scrolling is ignored because visibility depends only on vertical
            // position.
            if (0 != e.VerticalChange)
            {
                DoHighlight();
                e.Handled = true;
            }
        }

        private void OnXmlHighlightControlSizeChanged(object sender, SizeChangedEventArgs e)
        {
            DoHighlight();
        }

        private void OnXmlHighlightControlTextChanged(object sender, TextChangedEventArgs e)
        {
            DoHighlight();
        }

        /// <summary>
        /// Rebuilds the per-line cache from the current text; lines whose text and starting
        /// tokenizer mode are unchanged keep their cached FormattedText, so only the other lines
        /// are re-measured.
        /// </summary>
        private void DoHighlight()
        {
            // Before the template is applied there is no layer, and the cache is left untouched.
            if(null == _highlightLayer)
            {
                return;
            }

            string text = this.Text;
            List<string> lines = new List<string>();
            // ReadLine splits on "\r", "\n" and "\r\n"; empty text yields no lines, and a trailing
            // line break adds no empty last line.
            using(StringReader reader = new StringReader(text))
            {
                string line = null;
                while(null != (line = reader.ReadLine()))
                {
                    lines.Add(line);
                }
            }

            int start;
            int add;
            int index;
            int remove;
            if (_formattedLines.Count < lines.Count)
            {
                start = lastBeforeLineNumbers + lastSelectionLineNumbers;
                // Text set without a key press (a mouse paste, or from code) leaves the counts of
                // an older key press, so the start is clamped to the end of the list.
                if (start > _formattedLines.Count) start = _formattedLines.Count;
                add = lines.Count - _formattedLines.Count;
                for (index = 0; index < add; index++)
                {
                    _formattedLines.Insert(start + index, null);
                }
            }
            else if (_formattedLines.Count > lines.Count)
            {
                start = lastBeforeLineNumbers;
                remove = _formattedLines.Count - lines.Count;
                if (start + remove >= _formattedLines.Count) start = _formattedLines.Count - remove;
                for (index = 0; index < remove; index++)
                {
                    _formattedLines.RemoveAt(start);
                }
            }

            XmlTokenizer tokenizer = new XmlTokenizer();
            XmlTokenizerMode tokenizerMode = XmlTokenizerMode.OutsideElement;
            double offset = 0;
            for(index=0;index<lines.Count;index++)
            {
                string line = lines[index];
                string tmpText = line;
                // Blank or whitespace-only lines are measured with an added tab, while the cache
                // keeps the raw line for comparison.
                if (string.IsNullOrEmpty(line.Trim()))
                {
                    tmpText = line + "\t";
                }

                // The tokenizer mode carries across lines, so a comment or CDATA section opened on
                // one line colours the next ones. Every line goes through it to carry the mode on,
                // and a cached line is rebuilt when its text or the mode it starts in has changed.
                XmlTokenizerMode startMode = tokenizerMode;
                List<XmlToken> tokens = tokenizer.Tokenize(line, ref tokenizerMode);
                // Null slots from an insertion are always rebuilt here.
                if(null == _formattedLines[index] || line != _formattedLines[index].Text || startMode != _formattedLines[index].StartMode)
                {
                    FormattedText formatted = new FormattedText(tmpText, CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                        new Typeface(this.FontFamily, this.FontStyle, this.FontWeight, this.FontStretch), this.FontSize, Brushes.Blue);
                    FormattedLine formattedLine = new FormattedLine(line, offset, tokens, formatted);
                    formattedLine.StartMode = startMode;
                    if(_formattedLines.Count <= index)
                    {
                        _formattedLines.Add(formattedLine);
                    }
                    else
                    {
                        _formattedLines[index] = formattedLine;
                    }
                }

                FormattedLine fline = _formattedLines[index];
                fline.LineOffset = offset;
                // For example, with VerticalOffset 200 and ActualHeight 300, lines starting
                // strictly between 185 and 500 are visible. The 15-unit margin keeps a line
                // starting just above the top edge drawn.
                fline.Visible = offset > VerticalOffset - 15 && offset < VerticalOffset + ActualHeight;
                offset += fline.LineHeight;
            }

            _highlightLayer.SetFormattedLines(_formattedLines);
        }
    }
}
