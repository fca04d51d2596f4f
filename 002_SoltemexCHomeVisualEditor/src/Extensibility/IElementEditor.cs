/*
 * The contract for an element editor: its display name, the entity type it edits, and a template
 * selector.
 */
using System;
using System.Windows.Controls;

namespace Soltemex.CHomeVisualEditor.Extensibility
{
    public interface IElementEditor
    {
        string EditorName { get; }
        Type TargetType { get; }
        DataTemplateSelector TemplateSelector { get; }
    }
}
