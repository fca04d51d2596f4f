/*
 * Represents one open form file in the editor: its path, display name, form model, close command
 * and its own undo history. Setting EditMode passes the mode on to the form.
 */
using System.Windows.Controls;
using System.Windows.Input;
using System.IO;
using System.Windows;
using Soltemex.CHomeVisualEditor.Entities;

namespace Soltemex.CHomeVisualEditor
{
	public class CprDocument
	{
        private EditMode _editMode;

        public CprDocument(string fileName, Soltemex.CHomeVisualEditor.Entities.Form form, ICommand closeCommand)
		{
            Form = form;
            FileName = fileName;
            // Name is just the file part, so forms\main.cpr gives main.cpr.
            Name = Path.GetFileName(fileName);
            CloseCommand = closeCommand;

            UndoManager = Soltemex.CHomeVisualEditor.UndoManager.Create();

        }

        public EditMode EditMode
        {
            get { return _editMode; }
            set
            {   
                _editMode = value;

                // Form may be null, in which case the mode is only stored.
                if (null != Form)
                {
                    Form.SetEditMode(_editMode);
                }
                
            }
        }

        public string Name { get; private set; }

        public string FileName { get; private set; }

        public Form Form { get; private set; }

        public ICommand CloseCommand { get; private set; }

        public UndoManager UndoManager { get; private set; }
    }


}
