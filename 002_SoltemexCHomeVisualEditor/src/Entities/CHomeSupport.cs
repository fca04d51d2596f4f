/*
 * Base for items and containers. It holds a fixed ID and the form that owns the object, and
 * exposes expanded, selected and visible flags whose setters raise change notifications. These
 * flags raise PropertyChanged but, unlike TextStage's setters, never call RegisterUndo, so
 * UndoManager records no history for them.
 */
using System.ComponentModel;

namespace Soltemex.CHomeVisualEditor.Entities
{
    public class CHomeSupport : UndoableObject
    {
        /// <summary>
        /// Null is a real state here, used by design mode to mean neither expanded nor collapsed.
        /// </summary>
        bool? _isExpanded;
        bool _isSelected;
        string _id;
        /// <summary>
        /// Objects start visible until the setter is called with false.
        /// </summary>
        bool _visible = true;
        Form _form;

        public CHomeSupport(string name, Form form)
        {
            _id = name;
            _form = form;
        }

        public string ID
        {
            get { return _id; }
        }

        [Browsable(false)]
        public bool? IsExpanded
        {
            get
            {
                return _isExpanded;
            }

            set
            {
                // Assigning the current value returns early, so bindings get no redundant
                // PropertyChanged.
                if (value == _isExpanded)
                    return;

                _isExpanded = value;

                // The name comes from the running setter method, so "set_IsExpanded" becomes
                // "IsExpanded"; this call only works inside a property setter.
                OnPropertyChanged(Util.GetPropertyName(System.Reflection.MethodBase.GetCurrentMethod()));
            }
        }

        [Browsable(false)]
        public virtual bool IsSelected
        {
            get
            {
                return _isSelected;
            }

            set
            {
                if (value == _isSelected)
                    return;

                _isSelected = value;

                OnPropertyChanged(Util.GetPropertyName(System.Reflection.MethodBase.GetCurrentMethod()));
            }
        }

        public bool Visible
        {
            get
            {
                return _visible;
            }

            set
            {
                if (value == _visible)
                    return;

                _visible = value;

                OnPropertyChanged(Util.GetPropertyName(System.Reflection.MethodBase.GetCurrentMethod()));
            }
        }

        [Browsable(false)]
        public Form Form
        {
            get
            {
                return _form;
            }
        }

        [Browsable(false)]
        public ListViewBase MasterView
        {
            get
            {
                // Read through the stored form on every access, so it follows whatever view that
                // form currently exposes.
                return _form.MasterView;
            }
        }

    }
}
