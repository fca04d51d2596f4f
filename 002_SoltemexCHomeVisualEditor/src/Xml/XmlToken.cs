/*
 * Pairs a token kind with a length; the constructor narrows the int length to short.
 */
namespace Soltemex.CHomeVisualEditor.Xml
{
    public struct XmlToken
    {
        public XmlTokenKind Kind;
        public short Length;
        public XmlToken(XmlTokenKind kind, int length)
        {
            Kind = kind;
            Length = (short)length;
        }
    }
}
