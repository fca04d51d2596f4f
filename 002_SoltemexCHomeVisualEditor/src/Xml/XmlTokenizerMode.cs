namespace Soltemex.CHomeVisualEditor.Xml
{
    /// <summary>
    /// Tokenizer state carried from one line to the next so constructs spanning lines continue
    /// correctly.
    /// </summary>
    public enum XmlTokenizerMode
    {
        InsideComment,          // we are inside <!-- ... comment
        InsideProcessingInstruction, // we are inside <? ... ?>

        AfterOpen,              // "<" followed by element name ahead, <tag
        AfterAttributeName,     // name of attribute <tag x
        AfterAttributeEquals,   // = <tag x=
        InsideElement,          // attribute value <tag x=""
        OutsideElement,          // text content
        InsideCData         // we are inside <[CDATA[  
    }
}
