/*
 * Holds one line of text from an XML view, together with its tokens and a WPF FormattedText, and
 * turns them into a DrawingVisual. EnsureVisual is the entry point. Its first call colours the
 * FormattedText token by token. Each later call rebuilds the visual only if LineOffset has changed
 * since the last drawing. The token formatting flag is never reset, so colours are applied once,
 * while moving a line only costs a redraw.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using Soltemex.CHomeVisualEditor.Xml;
using System.Windows;

namespace Soltemex.CHomeVisualEditor.Controls
{
    public class FormattedLine
    {
        #region Fields

        private bool _visualCreated;
        private bool _tokenFormatted;
        private double _lineOffset;
        private List<XmlToken> _tokens;
        private FormattedText _formattedText;

        #endregion

        #region Constructor

        public FormattedLine(string text, double lineOffset, List<XmlToken> tokens, FormattedText formattedText)
        {
            _tokens = tokens;
            _formattedText = formattedText;
            Text = text;
            LineOffset = lineOffset;
            // Height is taken from the supplied FormattedText, so the caller must pass a non-null
            // text already built for this line.
            LineHeight = formattedText.Height;
        }

        #endregion

        #region Properties

        public bool Visible { get; set; }

        public double LineOffset
        {
            get { return _lineOffset; }
            set
            {
                // Only a real change clears _visualCreated, so assigning the same offset does not
                // force a redraw on the next EnsureVisual.
                if (value != _lineOffset)
                {
                    _lineOffset = value;
                    _visualCreated = false;
                }
            }
        }

        public double LineHeight { get; set; }

        public string Text { get; set; }

        /// <summary>
        /// The tokenizer mode the line's colours were built from, e.g. InsideComment when an
        /// earlier line opened a comment.
        /// </summary>
        public XmlTokenizerMode StartMode { get; set; }

        public DrawingVisual Visual { get; set; }

        #endregion

        #region Public methods

        public void EnsureVisual()
        {
            if (!_tokenFormatted)
            {
                FormatToken();
                _tokenFormatted = true;
            }

            if (!_visualCreated)
            {
                CreateVisual();
                _visualCreated = true;
            }
        }

        #endregion

        #region Private methods

        private void CreateVisual()
        {
            // A fresh visual replaces the previous one, and the text is drawn 2 units in from the
            // left at the line's vertical offset.
            Visual = new DrawingVisual();

            DrawingContext dc = Visual.RenderOpen();
            dc.DrawText(_formattedText, new Point(2, LineOffset));
            dc.Close();
        }

        private void FormatToken()
        {
            // Enumerate tokens, and change color of corresponding letters
            int pos = 0;

            SolidColorBrush brush;

            // pos is the start of the current token within the line, which assumes the tokens
            // cover Text contiguously from index 0. Example: with tokens '<' (length 1) and 'root'
            // (length 4), '<' maps to blue and is skipped, pos becomes 1, and then brown is set on
            // characters 1 to 4.
            foreach (XmlToken token in _tokens)
            {
                brush = ColorForToken(token, Text);
                // Null and blue results leave those characters with whatever foreground the
                // FormattedText already has.
                if ((null != brush) && (Brushes.Blue != brush))
                {
                    _formattedText.SetForegroundBrush(brush, pos, token.Length);
                }
                pos += token.Length;
            }
        }

        private static SolidColorBrush ColorForToken(XmlToken token, string tokenText)
        {
            // Token kinds not named in the switch keep this black default.
            SolidColorBrush brush = Brushes.Black;

            switch (token.Kind)
            {
                case XmlTokenKind.Open:
                case XmlTokenKind.Close:
                case XmlTokenKind.SelfClose:
                case XmlTokenKind.OpenClose:
                case XmlTokenKind.Equals:
                case XmlTokenKind.AttributeValue:
                case XmlTokenKind.CommentBegin:
                case XmlTokenKind.CommentEnd:
                case XmlTokenKind.OpenProcessingInstruction:
                case XmlTokenKind.CloseProcessingInstruction:
                case XmlTokenKind.CDataBegin:
                case XmlTokenKind.CDataEnd:
                    brush = Brushes.Blue;
                    break;

                case XmlTokenKind.ElementName:
                    brush = Brushes.Brown;
                    break;
                case XmlTokenKind.TextContent:
                    brush = Brushes.Black;
                    break;

                case XmlTokenKind.AttributeName:
                case XmlTokenKind.Entity:
                    brush = Brushes.Red;
                    break;

                case XmlTokenKind.CommentText:
                    brush = Brushes.Green;
                    break;
                
            }

            if (XmlTokenKind.ElementWhitespace == token.Kind)
            {
                brush = null;
            }

            // tokenText is the whole line's Text as passed by FormatToken, so TextContent goes
            // uncoloured only when the entire line is blank, not when the token alone is
            // whitespace.
            if ((XmlTokenKind.TextContent == token.Kind) && (string.Empty == tokenText.Trim()))
            {
                brush = null;
            }

            return brush;
        }

        #endregion
    }
}
