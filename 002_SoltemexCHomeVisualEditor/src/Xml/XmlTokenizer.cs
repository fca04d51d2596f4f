using System.Collections.Generic;

namespace Soltemex.CHomeVisualEditor.Xml
{
    /// <summary>
    /// Splits one line of XML into tokens. It starts in the mode the previous line left behind and
    /// leaves its own end mode in the same variable, so comments, processing instructions, CDATA
    /// sections and tags can span lines. The token lengths add up to the line's length exactly.
    /// </summary>
    public class XmlTokenizer
    {
        private string _line;
        private int _position;
        private List<XmlToken> _tokens;

        /// <summary>
        /// For example "&lt;a x="1"&gt;" gives Open, ElementName, ElementWhitespace, AttributeName,
        /// Equals, AttributeValue and OpenClose, the "&gt;" that ends a start or end tag.
        /// </summary>
        public List<XmlToken> Tokenize(string line, ref XmlTokenizerMode mode)
        {
            _line = line ?? string.Empty;
            _position = 0;
            _tokens = new List<XmlToken>();

            while (_position < _line.Length)
            {
                switch (mode)
                {
                    case XmlTokenizerMode.InsideComment:
                        mode = ReadUntil("-->", XmlTokenKind.CommentText, XmlTokenKind.CommentEnd, mode);
                        break;
                    case XmlTokenizerMode.InsideCData:
                        mode = ReadUntil("]]>", XmlTokenKind.TextContent, XmlTokenKind.CDataEnd, mode);
                        break;
                    case XmlTokenizerMode.OutsideElement:
                        mode = ReadOutsideElement();
                        break;
                    default:
                        mode = ReadInsideMarkup(mode);
                        break;
                }
            }
            return _tokens;
        }

        /// <summary>
        /// Text up to the end marker is one token of textKind; the marker ends the section. With
        /// no marker on the line the rest of it is text and the section goes on.
        /// </summary>
        private XmlTokenizerMode ReadUntil(string end, XmlTokenKind textKind, XmlTokenKind endKind, XmlTokenizerMode mode)
        {
            int index = _line.IndexOf(end, _position);
            if (-1 == index)
            {
                Add(textKind, _line.Length - _position);
                return mode;
            }
            if (index > _position)
            {
                Add(textKind, index - _position);
            }
            Add(endKind, end.Length);
            return XmlTokenizerMode.OutsideElement;
        }

        private XmlTokenizerMode ReadOutsideElement()
        {
            if (StartsWith("<!--"))
            {
                Add(XmlTokenKind.CommentBegin, 4);
                return XmlTokenizerMode.InsideComment;
            }
            if (StartsWith("<![CDATA["))
            {
                Add(XmlTokenKind.CDataBegin, 9);
                return XmlTokenizerMode.InsideCData;
            }
            if (StartsWith("<?"))
            {
                Add(XmlTokenKind.OpenProcessingInstruction, 2);
                // The target right after "<?", such as "xml", is named like an element.
                ReadName(XmlTokenKind.ElementName);
                return XmlTokenizerMode.InsideProcessingInstruction;
            }
            if (StartsWith("</"))
            {
                Add(XmlTokenKind.Close, 2);
                return XmlTokenizerMode.AfterOpen;
            }
            if (StartsWith("<"))
            {
                Add(XmlTokenKind.Open, 1);
                return XmlTokenizerMode.AfterOpen;
            }
            if (StartsWith("&"))
            {
                // "&amp;" is an entity; an "&" whose ";" is not on the line is cut off.
                int end = _position + 1;
                while (end < _line.Length && ';' != _line[end] && !IsWhitespace(_line[end]) && '<' != _line[end] && '&' != _line[end])
                {
                    end++;
                }
                if (end == _line.Length)
                {
                    Add(XmlTokenKind.EOF, end - _position);
                }
                else if (';' == _line[end])
                {
                    Add(XmlTokenKind.Entity, end + 1 - _position);
                }
                else
                {
                    Add(XmlTokenKind.TextContent, end - _position);
                }
                return XmlTokenizerMode.OutsideElement;
            }

            int next = _line.IndexOfAny(new char[] { '<', '&' }, _position);
            Add(XmlTokenKind.TextContent, (-1 == next ? _line.Length : next) - _position);
            return XmlTokenizerMode.OutsideElement;
        }

        /// <summary>
        /// Inside a tag or a processing instruction: names, whitespace, "=", values and the markup
        /// that ends them.
        /// </summary>
        private XmlTokenizerMode ReadInsideMarkup(XmlTokenizerMode mode)
        {
            bool instruction = XmlTokenizerMode.InsideProcessingInstruction == mode;
            char c = _line[_position];

            if (IsWhitespace(c))
            {
                int end = _position;
                while (end < _line.Length && IsWhitespace(_line[end]))
                {
                    end++;
                }
                Add(XmlTokenKind.ElementWhitespace, end - _position);
                return mode;
            }
            if (instruction && StartsWith("?>"))
            {
                Add(XmlTokenKind.CloseProcessingInstruction, 2);
                return XmlTokenizerMode.OutsideElement;
            }
            if (!instruction && StartsWith("/>"))
            {
                Add(XmlTokenKind.SelfClose, 2);
                return XmlTokenizerMode.OutsideElement;
            }
            if (!instruction && '>' == c)
            {
                Add(XmlTokenKind.OpenClose, 1);
                return XmlTokenizerMode.OutsideElement;
            }
            if ('=' == c)
            {
                Add(XmlTokenKind.Equals, 1);
                return instruction ? mode : XmlTokenizerMode.AfterAttributeEquals;
            }
            if ('"' == c || '\'' == c)
            {
                // A value whose closing quote is not on the line is cut off.
                int close = _line.IndexOf(c, _position + 1);
                if (-1 == close)
                {
                    Add(XmlTokenKind.EOF, _line.Length - _position);
                }
                else
                {
                    Add(XmlTokenKind.AttributeValue, close + 1 - _position);
                }
                return instruction ? mode : XmlTokenizerMode.InsideElement;
            }

            switch (mode)
            {
                case XmlTokenizerMode.AfterOpen:
                    if (ReadName(XmlTokenKind.ElementName))
                    {
                        return XmlTokenizerMode.InsideElement;
                    }
                    break;
                case XmlTokenizerMode.AfterAttributeEquals:
                    // An unquoted value runs up to whitespace or the end of the tag.
                    if (ReadName(XmlTokenKind.AttributeValue))
                    {
                        return XmlTokenizerMode.InsideElement;
                    }
                    break;
                default:
                    if (ReadName(XmlTokenKind.AttributeName))
                    {
                        return instruction ? mode : XmlTokenizerMode.AfterAttributeName;
                    }
                    break;
            }

            // A stray character, such as a "/" alone, is passed over as text.
            Add(XmlTokenKind.TextContent, 1);
            return mode;
        }

        /// <summary>
        /// Adds a name token for the run of characters up to whitespace, markup or a quote; false
        /// when no name starts here.
        /// </summary>
        private bool ReadName(XmlTokenKind kind)
        {
            int end = _position;
            while (end < _line.Length && !IsWhitespace(_line[end]) && -1 == "<>/=\"'".IndexOf(_line[end])
                && !(('?' == _line[end]) && end + 1 < _line.Length && '>' == _line[end + 1]))
            {
                end++;
            }
            if (end == _position)
            {
                return false;
            }
            Add(kind, end - _position);
            return true;
        }

        private bool StartsWith(string value)
        {
            return string.CompareOrdinal(_line, _position, value, 0, value.Length) == 0;
        }

        private static bool IsWhitespace(char c)
        {
            return ' ' == c || '\t' == c || '\r' == c || '\n' == c;
        }

        private void Add(XmlTokenKind kind, int length)
        {
            _tokens.Add(new XmlToken(kind, length));
            _position += length;
        }
    }
}
