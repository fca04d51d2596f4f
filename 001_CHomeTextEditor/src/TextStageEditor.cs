/*
 * Registers an editor for Text elements with the visual editor's element-editor framework. It
 * supplies a localized display name and the target type, plus the template key and resource
 * dictionary location that the base class reads through the overridden members. Both of those
 * values are fixed when the editor is constructed.
 */
using System;
using Soltemex.CHomeVisualEditor.Entities;
using Soltemex.CHomeVisualEditor.Extensibility;
using System.Reflection;

namespace CHomeTextEditor
{
    public class TextStageEditor : ElementEditorBase
    {
        private string _templateKey;
        private Uri _resourceUri;

        public TextStageEditor()
        {
            _templateKey = "TextStageEditorTemplate";

            // Builds a relative component URI from the running assembly's short name, so an
            // assembly named CHomeTextEditor yields
            // "/CHomeTextEditor;component/Themes/ElementEditors.xaml".
            _resourceUri = new Uri(string.Format("/{0};component/Themes/ElementEditors.xaml",
                Assembly.GetExecutingAssembly().GetName().Name), UriKind.Relative);
        }

        public override string EditorName
        {
            get
            {
                return Properties.Lang.ElementEditor_TextStageEditor;
            }
        }

        public override Type TargetType
        {
            get
            {
                return typeof(Text);
            }
        }

        protected override string EditorTemplateKey
        {
            get
            {
                return _templateKey;
            }
        }

        protected override Uri EditorResourceUri
        {
            get
            {
                return _resourceUri;
            }
        }
    }
}
