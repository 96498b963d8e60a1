/*
 * Models one checklist row of a lift inspection: a Code, a Title, three mutually exclusive answer
 * flags (Pass, Fail, NA), and an optional free-text comment, all raising PropertyChanged for data
 * binding. Value is a string view of the flags, using Texts resource strings in both directions,
 * so setting it routes through the flag setters. Each setter raises notifications for every
 * computed property that reads it, such as IsValid or IsErrorVisible, because those have no
 * setters of their own. Rows with a blank Code act as headings and always count as valid.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using JetBrains.Annotations;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Resources;

namespace TelnoTor.Mobile.MelleMex.Models.UI
{
    public class InspectionRow : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields for the answer flags; the flag setters keep at most one of them true.
        /// </summary>
        private bool _pass;
        private bool _fail;
        private bool _na;
        /// <summary>
        /// Handler passed to the constructor, kept so the finalizer can detach the same delegate.
        /// </summary>
        private PropertyChangedEventHandler _propertyChangedAction;
        private string _otherComments;

        public InspectionRow()
        {
        }

        public InspectionRow(LiftInspectionQuestion question, PropertyChangedEventHandler propChanged = null)
        {
            Code = question.Code;
            Title = question.Question;
            Value = question.Value;
            // A whitespace-only comment would pass the OtherComments equality check and then clear
            // the Value just loaded, so only non-blank comments are copied.
            if (!string.IsNullOrWhiteSpace(question.OtherComment))
            {
                OtherComments = question.OtherComment;
            }            
            
            // The handler is attached after the fields are populated, so it gets no notifications
            // raised during construction.
            if (propChanged != null)
            {
                _propertyChangedAction = propChanged;                
                PropertyChanged += _propertyChangedAction;
            }
            
        }

        /// <summary>
        /// Detaches the handler the constructor attached, if there was one.
        /// </summary>
        ~InspectionRow()
        {
            if (_propertyChangedAction != null)
                PropertyChanged -= _propertyChangedAction;
        }

        private string _title;
        public string Title
        {
            get
            {
                return this._title;
            }

            set
            {
                // Check if currently assigned value is same as assigned value
                // If true return to avoid property changed
                if ((object.Equals(this._title, value) || this._title != null && this._title.Equals((object)value))) return;
                this._title = value;

                OnPropertyChanged();
            }
        }

        private string _code;
        public string Code
        {
            get
            {
                return this._code;
            }

            set
            {
                // Check if currently assigned value is same as assigned value
                // If true return to avoid property changed
                if ((object.Equals(this._code, value) || this._code != null && this._code.Equals((object)value))) return;
                this._code = value;

                // CommentIndex and every visibility or validity flag derive from Code, so all are
                // re-announced when it changes.
                OnPropertyChanged("CommentIndex");
                OnPropertyChanged("IsValid");
                OnPropertyChanged("CommentsVisible");
                OnPropertyChanged("IsTitle");
                OnPropertyChanged("IsOther");
                OnPropertyChanged("IsOtherAndValid");
                OnPropertyChanged("IsErrorVisible");
                OnPropertyChanged("CbNaVisible");
                OnPropertyChanged("CbVisible");
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Case-sensitive match: Code "OtherA" gives 1, while "otherA" gives 0 even though IsOther
        /// is true for both.
        /// </summary>
        public int CommentIndex => !string.IsNullOrEmpty(Code) && Code.Contains("Other") ? 1 : 0;

        public string OtherComments
        {
            get { return _otherComments; }
            set
            {
                // Check if currently assigned value is same as assigned value
                // If true return to avoid property changed
                if (string.Equals(_otherComments, value)) return;
                // A blank comment clears Pass, Fail and NA through the Value setter; a non-blank
                // one leaves the answer as it is.
                if (string.IsNullOrWhiteSpace(value)) Value = string.Empty;
                // Assigned after Value is cleared, so listeners of the earlier notifications still
                // read the old comment.
                _otherComments = value;
                OnPropertyChanged(nameof(hasComments));
                OnPropertyChanged(nameof(IsValid));
                OnPropertyChanged(nameof(commentsNotRequired));
                OnPropertyChanged(nameof(IsOtherAndValid));
                OnPropertyChanged(nameof(IsErrorVisible));
                OnPropertyChanged();
            }
        }
        public string Value
        {
            get 
            {
                // Pass is checked first, then Fail, then NA; with at most one flag set, this order
                // picks the single answer.
                if (Pass)
                {
                    return Texts.ButtonPassUpperCase;
                }

                if (Fail)
                {
                    return Texts.ButtonFailUpperCase;
                }

                return NA ? Texts.ButtonNAupperCase : string.Empty;
            }
            // A string that matches none of the resource texts, including null, leaves the flags
            // unchanged but still raises the notifications below.
            set
            {
                if (value == Texts.ButtonFailUpperCase)
                {
                    Fail = true;
                }
                else if (value == Texts.ButtonPassUpperCase)
                {
                    Pass = true;
                }
                else if (value == Texts.ButtonNAupperCase)
                {
                    NA = true;
                }
                else if (value == string.Empty)
                {
                    // Assignment runs right to left: Pass, then NA, then Fail are cleared, each
                    // raising its own notifications only if it was true.
                    Fail = NA = Pass = false;
                }
                OnPropertyChanged(nameof(hasComments));
                OnPropertyChanged(nameof(IsValid));
                OnPropertyChanged(nameof(commentsNotRequired));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// True only when both a comment and an answer are present; commentsNotRequired is the case
        /// where both are absent.
        /// </summary>
        private bool hasComments => !string.IsNullOrWhiteSpace(OtherComments) && !string.IsNullOrWhiteSpace(Value);

        private bool commentsNotRequired => string.IsNullOrWhiteSpace(OtherComments) && string.IsNullOrWhiteSpace(Value);

        /// <summary>
        /// A row with a blank Code is always valid. A row with CommentIndex 1 is valid when it has
        /// both answer and comment, or neither. Any other row needs an answer, unless
        /// IsOtherAndValid holds. Example: Code "Other1" with comment "rust" and no answer gives
        /// false on all three checks, so the row is invalid.
        /// </summary>
        public bool IsValid => string.IsNullOrWhiteSpace(Code) || (CommentIndex > 0 ? hasComments || commentsNotRequired : !string.IsNullOrEmpty(Value)) || IsOtherAndValid;
        /// <summary>
        /// An "other" row is consistent when its answer state matches its comment state: checked
        /// with text, or unchecked and blank.
        /// </summary>
        private bool IsOtherAndValid => IsOther && (IsChecked == !string.IsNullOrWhiteSpace(OtherComments));

        /// <summary>
        /// The error shows only on "other" rows, never on ordinary questions or headings.
        /// </summary>
        public bool IsErrorVisible => IsOther && !IsOtherAndValid;

        public bool IsTitle => string.IsNullOrWhiteSpace(Code);
        public bool IsOther => Code?.ToLower().Contains("other") ?? false;

        public bool IsChecked => (Pass || Fail || NA);
        public bool IsUnchecked => !IsChecked;

        public bool Pass
        {
            get { return _pass; }
            set
            {
                // Check if currently assigned value is same as assigned value
                // If true return to avoid property changed
                if (_pass == value) return;
                // Dependents are notified before the other flags are cleared, so listeners may
                // briefly see two flags true.
                _pass = value;

                OnPropertyChanged("Value");
                OnPropertyChanged("hasComments");
                OnPropertyChanged("IsValid");
                OnPropertyChanged("commentsNotRequired");
                OnPropertyChanged("IsChecked");
                OnPropertyChanged("IsOtherAndValid");
                OnPropertyChanged("IsErrorVisible");
                OnPropertyChanged("IsUnchecked");
                // Don't allow any 2 to be true
                if (value)
                {
                    // The cleared flags' setters only clear their siblings when set to true, so
                    // this cannot recurse back into Pass. Setting Pass to false leaves all three
                    // false.
                    NA = Fail = false;
                }

                OnPropertyChanged();
            }
        }

        public bool Fail
        {
            get { return _fail; }
            set
            {
                // Check if currently assigned value is same as assigned value
                // If true return to avoid property changed
                if (_fail == value) return;
                _fail = value;

                OnPropertyChanged("Value");
                OnPropertyChanged("hasComments");
                OnPropertyChanged("IsValid");
                OnPropertyChanged("commentsNotRequired");
                OnPropertyChanged("IsChecked");
                OnPropertyChanged("IsOtherAndValid");
                OnPropertyChanged("IsErrorVisible");
                OnPropertyChanged("IsUnchecked");
                // Don't allow any 2 to be true
                if (value)
                {
                    // Same exclusion as in Pass: a true Fail clears NA and Pass through their
                    // setters.
                    NA = Pass = false;
                }

                OnPropertyChanged();
            }
        }

        public bool NA
        {
            get { return _na; }
            set
            {
                
                // Check if currently assigned value is same as assigned value
                // If true return to avoid property changed
                if (_na == value) return;
                _na = value;

                OnPropertyChanged(nameof(Value));
                OnPropertyChanged(nameof(hasComments));
                OnPropertyChanged(nameof(IsValid));
                OnPropertyChanged(nameof(commentsNotRequired));
                OnPropertyChanged(nameof(IsChecked));                
                OnPropertyChanged(nameof(IsOtherAndValid));
                OnPropertyChanged(nameof(IsErrorVisible));
                OnPropertyChanged(nameof(IsUnchecked));
                // Don't allow any 2 to be true
                if (value)
                {
                    // Same exclusion as in Pass: a true NA clears Fail and Pass through their
                    // setters.
                    Fail = Pass = false;
                }

                OnPropertyChanged();
            }
        }

        public bool CommentsVisible => CommentIndex > 0;
        /// <summary>
        /// A null Code makes the lifted comparison false, so headings show no checkboxes.
        /// </summary>
        public bool CbVisible => Code?.Length > 0;
        /// <summary>
        /// The NA box is hidden on "other" rows, which leaves only Pass and Fail there.
        /// </summary>
        public bool CbNaVisible => CbVisible && !IsOther;

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // With no argument, CallerMemberName supplies the calling property's name. Explicit
            // names, including private ones such as hasComments, are passed to listeners as given.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }        
    }
}
