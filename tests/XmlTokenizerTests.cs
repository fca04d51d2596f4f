/*
 * Checks the line-by-line XML tokenizer whose tokens are used for colouring. Each line is split
 * into kinded tokens whose lengths cover it, and a mode passed by reference carries an unfinished
 * comment, CDATA section or tag into the next line. The helper asserts that coverage on every
 * call, and the tests chain calls through one mode variable.
 */
using System.Collections.Generic;
using System.Linq;
using Soltemex.CHomeVisualEditor.Xml;
using Xunit;

namespace Soltemex.CHomeVisualEditor.Tests
{
    public class XmlTokenizerTests
    {
        /// <summary>
        /// Uses a fresh tokenizer per call, so any state carried between lines lives only in mode.
        /// </summary>
        private static List<XmlToken> Tokenize(string line, ref XmlTokenizerMode mode)
        {
            List<XmlToken> tokens = new XmlTokenizer().Tokenize(line, ref mode);
            // FormattedLine colours each token's span, so together they cover the line exactly.
            Assert.Equal(line.Length, tokens.Sum(t => t.Length));
            return tokens;
        }

        /// <summary>
        /// Joins kind names with spaces so that a whole line's token sequence is compared as one
        /// string.
        /// </summary>
        private static string Kinds(List<XmlToken> tokens)
        {
            return string.Join(" ", tokens.Select(t => t.Kind));
        }

        [Fact]
        public void ATagLineIsSplitIntoMarkupNamesAndValues()
        {
            XmlTokenizerMode mode = XmlTokenizerMode.OutsideElement;
            List<XmlToken> tokens = Tokenize(@"<Text ID=""a"" Value='x &amp; y'/>&amp;</Text>", ref mode);

            Assert.Equal("Open ElementName ElementWhitespace AttributeName Equals AttributeValue ElementWhitespace AttributeName Equals AttributeValue SelfClose Entity Close ElementName OpenClose", Kinds(tokens));
            // Quotes count in a value's length: "a" is 3, and the single-quoted 'x &amp; y' is 11
            // with its entity not split out. Outside a tag, &amp; is its own 5-long Entity, and </
            // is a 2-long Close.
            Assert.Equal(new short[] { 1, 4, 1, 2, 1, 3, 1, 5, 1, 11, 2, 5, 2, 4, 1 }, tokens.Select(t => t.Length));
            Assert.Equal(XmlTokenizerMode.OutsideElement, mode);
        }

        [Fact]
        public void ACommentAndATagGoOnOnTheNextLine()
        {
            XmlTokenizerMode mode = XmlTokenizerMode.OutsideElement;
            // The first line ends inside a comment, so the mode records that and the next line
            // starts as CommentText.
            Assert.Equal("Open ElementName OpenClose CommentBegin CommentText",
                Kinds(Tokenize("<a><!-- one", ref mode)));
            Assert.Equal(XmlTokenizerMode.InsideComment, mode);

            Assert.Equal("CommentText CommentEnd TextContent Open ElementName ElementWhitespace AttributeName",
                Kinds(Tokenize("two --> tail <b x", ref mode)));
            // A tag cut off after an attribute name leaves the next line to begin at its Equals.
            Assert.Equal(XmlTokenizerMode.AfterAttributeName, mode);

            Assert.Equal("Equals AttributeValue OpenClose",
                Kinds(Tokenize(@"=""1"">", ref mode)));
            Assert.Equal(XmlTokenizerMode.OutsideElement, mode);
        }

        [Fact]
        public void InstructionsAndCDataAreMarkedAndAnOpenValueIsCutOff()
        {
            XmlTokenizerMode mode = XmlTokenizerMode.OutsideElement;
            // The xml declaration reuses the element, attribute and value kinds between its
            // instruction markers, and the <a> after the CDATA begin is text, not a tag.
            Assert.Equal("OpenProcessingInstruction ElementName ElementWhitespace AttributeName Equals AttributeValue CloseProcessingInstruction CDataBegin TextContent",
                Kinds(Tokenize(@"<?xml version=""1.0""?><![CDATA[<a>", ref mode)));
            Assert.Equal(XmlTokenizerMode.InsideCData, mode);

            // An attribute value still unclosed at the end of the line is not an AttributeValue.
            // An EOF token takes its span instead, since the lengths must still cover the line.
            Assert.Equal("TextContent CDataEnd Open ElementName ElementWhitespace AttributeName Equals EOF",
                Kinds(Tokenize(@"x]]><c y=""open", ref mode)));
        }
    }
}
