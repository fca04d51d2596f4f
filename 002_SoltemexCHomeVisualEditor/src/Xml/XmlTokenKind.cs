namespace Soltemex.CHomeVisualEditor.Xml
{
    /// <summary>
    /// Stored as short; the member order fixes each numeric value, so new kinds belong at the end
    /// if values are persisted.
    /// </summary>
    public enum XmlTokenKind : short
    {
        Open,                   // <   markup
        Close,                  // </  markup
        SelfClose,              // /> markup
        OpenClose,              // </> markup
        ElementName,            // tag name
        ElementWhitespace,      // whitespaces inside markup tag
        AttributeName,          // attribute name
        Equals,                 // = between attribute name and value
        AttributeValue,         // attribute value
        CommentBegin,           // <!--
        CommentText,            // comment text inside <!-- and -->
        CommentEnd,             // -->
        Entity,                 // &lt; &amp; etc.
        OpenProcessingInstruction,   // <?
        CloseProcessingInstruction,  // ?>
        CDataBegin,             // <![CDATA[
        CDataEnd,               // ]]>
        TextContent,            // raw text content
        /// <summary>
        /// Marks a token cut off by the end of the line being tokenized.
        /// </summary>
        EOF                     // incomplete token
    }
}
