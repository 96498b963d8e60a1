/*
 * Base view model for editing one text value tied to a job. Saving is allowed only while the text
 * is not blank, differs from the text it started with, and the view model is not busy. A
 * remaining-character count against a limit of 255 is shown beside the editor. Derived classes
 * supply the page title and the save.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using TelnoTor.Mobile.MelleMex.ViewModels.Base;
using TelnoTor.Mobile.MelleMex.Models;
using System;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Base
{
	class SingleEditorViewModel : JobStateBaseViewModel
	{
		ICommand _saveCommand;
		readonly string _originalText;
		string _text = string.Empty;
		bool _isEditable = true;

		public SingleEditorViewModel()
		{

		}

		public SingleEditorViewModel(TechJobModel job)
		{
			this.techJob = job;
		}

		public SingleEditorViewModel(TechJobModel job, string text)
			: this(job)
		{
			Text = text;
			// The starting text is kept so that unchanged text leaves IsValid false.
			_originalText = text;
		}

		public virtual bool IsEditable
		{
			get => _isEditable;
			set
			{
				if (_isEditable == value)
					return;

				_isEditable = value;
				NotifyPropertyChanged(nameof(IsEditable));
			}
		}

		public virtual string PageTitle => throw new NotImplementedException();

		/// <summary>
		/// For example, with an original text of "abc", a Text of "abc" gives false and "abcd"
		/// gives true, provided the view model is not busy.
		/// </summary>
		public override bool IsValid => !string.IsNullOrWhiteSpace(Text)
										&& !string.Equals(_originalText, Text)
										&& !IsBusy;

		public override bool IsBusy => base.IsBusy;

		public string Text
		{
			get => _text;
			set
			{
				if (string.Equals(_text, value, StringComparison.Ordinal))
					return;

				// Each change re-raises validity and the count, then asks the save command to
				// re-query CanExecute, which reads IsValid.
				_text = value;
				NotifyPropertyChanged(nameof(IsValid));
				NotifyPropertyChanged(nameof(CharCount));
				NotifyPropertyChanged(nameof(Text));
				(SaveCommand as Command).ChangeCanExecute();
			}
		}

		public ICommand SaveCommand =>
			_saveCommand ?? (_saveCommand = GetThrottledCommand(async () => await SaveAsync(), () => IsValid));

		/// <summary>
		/// For example, 10 characters give "245 symbols left"; the figure goes below zero if the
		/// text is longer than MaxCharCount.
		/// </summary>
		public virtual string CharCount => $"{MaxCharCount - Text.Length} symbols left";

		public virtual int MaxCharCount => 255;

		protected virtual Task SaveAsync() => throw new NotImplementedException();
	}
}
