/*
 * Builds the job hazard analysis form's dynamic controls in code and validates them on demand.
 * ConstructControls runs first: it adds three picker rows for each task/hazard entry, then one
 * yes/no switch per equipment item, then a free-text equipment editor. Every control binds through
 * an indexed path such as JhaForm.TasksHazards[i] on the page's BindingContext, so each index must
 * match the item's position in the model lists. Validators created along the way are stored in two
 * lists, and Validate runs them when either button is clicked, scrolling back to the top if any
 * fails.
 */
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using TelnoTor.Mobile.MelleMex.Behaviors;
using TelnoTor.Mobile.MelleMex.Controls;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Extensions;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Styles;
using TelnoTor.Mobile.MelleMex.ViewModels.Job;

namespace TelnoTor.Mobile.MelleMex.Pages.Job
{
    public partial class JhaFormPage : DisableablePage
    {
        /// <summary>
        /// Holds the job description validator, every picker validator and every equipment switch
        /// validator. The behaviors added to the free-text equipment editor are not stored here.
        /// </summary>
        private List<IValidate> validators;
        /// <summary>
        /// Holds only the picker validators, so each of them is also present in validators.
        /// </summary>
        private List<IValidate> jobTaskValidators;

        public JhaFormPage()
        {
            InitializeComponent();

            validators = new List<IValidate>();
            jobTaskValidators = new List<IValidate>();

            // JobDescriptionValidator is a control from the page markup, so it is available only
            // after InitializeComponent has run.
            validators.Add(JobDescriptionValidator);
        }

        /// <summary>
        /// Call this once per page instance, because each call appends more rows and validators.
        /// Any exception is reported and swallowed, which can leave the form partly built.
        /// </summary>
        internal void ConstructControls(Models.SQL.JhaFormModel form, bool submitted)
        {
            try
            {
                if (form.TasksHazards != null)
                {
                    // The loop index becomes the binding index, so row i edits
                    // form.TasksHazards[i].
                    for (int i = 0; i < form.TasksHazards.Count; i++)
                    {
                        AddSection1Block(i);
                    }
                }
                AddSwitches(form);
                if (submitted)
                {
                    IsDisabled = true;
                }
            }
            catch (System.Exception ex)
            {
                ReportService.Report(ex);
            }
        }

        /// <summary>
        /// The model entry is appended before the block is built, so the new bindings point at an
        /// existing item. With two entries already present, the new block binds to index 2.
        /// </summary>
        internal void AddBlankSection1(Models.SQL.JhaFormModel form)
        {
            form.TasksHazards.Add(new Models.UI.JhaFormTaskHazardModel());
            int index = form.TasksHazards.Count - 1;

            AddSection1Block(index);
        }

        private void AddSection1Block(int index)
        {
            // Each block has three pickers: task, hazards, and solutions. Each reads its choices
            // from a list on the binding context and writes its selection to the matching property
            // of TasksHazards[index].
            AddSection1BlockCell(Texts.JhaJobTask, Texts.JhaJobTaskIsRequired, Texts.JhaJobTaskPlaceholder, index, "JobsAndTasks", "Task");
            AddSection1BlockCell(Texts.JhaPotentialHazardsCauses, Texts.JhaPotentialHazardsCausesAreRequired, Texts.JhaPotentialHazardsCausesPlaceholder, index, "HazardsAndCauses", "PotentialHazards");
            AddSection1BlockCell(Texts.JhaSolutionsControls, Texts.JhaSolutionsControlsAreRequired, Texts.JhaSolutionsControlsPlaceholder, index, "SolutionsAndControls", "Solutions");
        }

        private void AddSection1BlockCell(string caption, string errorCaption, string pickerPlaceholder, int index, string itemsSourcePath, string selectedItemName)
        {
            StackLayout layout = new StackLayout()
            {
                Padding = new Thickness(0, Dimensions.HalfSeparatorHeight, 0, 0)
            };

            CaptionLabel captionLabel = new CaptionLabel();
            layout.Children.Add(captionLabel);
            layout.Children.Add(CreateSection1Picker(caption, errorCaption, captionLabel, pickerPlaceholder, index, itemsSourcePath, selectedItemName));

            Section1Stack.Children.Add(layout);
        }

        private MultilineTextPicker CreateSection1Picker(string caption, string errorCaption, CaptionLabel captionLabel, string title, int index, string itemsSourcePath, string selectedItemName)
        {
            var picker = new MultilineTextPicker()
            {
                Title = title,
                MaxTextLength = 2000,
                IsSeparatorVisible = true
            };

            picker.SetBinding(Picker.ItemsSourceProperty, itemsSourcePath);
            // TwoWay lets the selection flow back into the model entry at this index, not only be
            // displayed from it.
            picker.SetBinding(Picker.SelectedItemProperty, $"JhaForm.TasksHazards[{index}].{selectedItemName}", BindingMode.TwoWay);

            MultilineTextPickerValidator pickerValidator = new MultilineTextPickerValidator()
            {
                Caption = caption,
                ErrorCaption = errorCaption,
                TargetLabel = captionLabel
            };

            validators.Add(pickerValidator);
            jobTaskValidators.Add(pickerValidator);

            picker.Behaviors.Add(pickerValidator);

            return picker;
        }

        private void AddSwitches(Models.SQL.JhaFormModel form)
        {
            string switchCaption = Texts.JhaPersonalProtectiveEquipment;
            string errorCaption = Texts.JhaPersonalProtectiveEquipmentIsRequired;
            CaptionLabel label = PersonalProtectiveEquipmentCaption;

            // Items from all groups are merged and sorted by SeqNo, so switches can interleave
            // groups. If RequiredEquipmentItems is null, the sequence is empty and the loop below
            // never touches the null list.
            IOrderedEnumerable<Models.UI.JhaFormEquipmentItemUiModel> items = form.RequiredEquipmentItems?
                .SelectMany(g => g.Items)
                .OrderBy(g => g.SeqNo)
                ?? Enumerable.Empty<Models.UI.JhaFormEquipmentItemUiModel>().OrderBy(g => g.SeqNo);

            // With three items, last is 2, so only the third iteration sees isLast true and adds
            // the bottom spacing.
            int last = items.Count() - 1;
            int position = 0;

            foreach (var item in items)
            {
                // Rebuilds the item's position in the nested model, because the bindings need
                // group and item indexes, not the sorted order. The group is the first one whose
                // GroupId matches.
                int groupIndex = form.RequiredEquipmentItems.IndexOf(g => g.GroupId == item.GroupId);
                int itemIndex = form.RequiredEquipmentItems[groupIndex].Items.IndexOf(item);

                bool isLast = position == last;
                position++;

                // Required items are wrapped in a container that can show an error line, driven by
                // the item's IsErrorMessageVisible flag.
                if (item.IsRequired)
                {
                    ValidationContainer container =
                        WrapRequiredSwitchInVallidationContainer(groupIndex, itemIndex, item, switchCaption, errorCaption, label);

                    SectionsStack.Children.Add(container);

                    if (isLast)
                    {
                        container.AddMargin(ThicknessSide.Bottom, Dimensions.SeparatorHeight);
                    }
                }
                else
                {
                    FixedTitleYesNoSwitchControl @switch = AddSwitch(groupIndex, itemIndex, item, switchCaption, errorCaption, label);

                    SectionsStack.Children.Add(@switch);

                    if (isLast)
                    {
                        @switch.AddMargin(ThicknessSide.Bottom, Dimensions.SeparatorHeight);
                        // Removes the underline from the last plain switch so it does not draw a
                        // trailing separator.
                        @switch.IsUnderlined = false;
                    }
                }
            }

            var otherEquipment = new ExtendedEditor()
            {
                Placeholder = Texts.JhaOtherEquipmentPlaceholder,
                AutoSize = EditorAutoSizeOption.TextChanges
            };

            // Free-text extra equipment is bound separately from the switches and limited to 200
            // characters by the second behavior.
            otherEquipment.SetBinding(Editor.TextProperty, "JhaForm.CustomEquipmentItems", BindingMode.TwoWay);

            // Uses the same caption label as the switches, so errors for switches and for this
            // editor appear in one place.
            otherEquipment.Behaviors.Add(new AdditionalEquipmentValidator()
            {
                Caption = switchCaption,
                ErrorCaption = errorCaption,
                TargetLabel = label
            });

            otherEquipment.Behaviors.Add(new MaxLengthEditorValidator()
            {
                MaxLength = 200
            });

            SectionsStack.Children.Add(otherEquipment);
        }

        private ValidationContainer WrapRequiredSwitchInVallidationContainer(int groupIndex, int itemIndex, Models.UI.JhaFormEquipmentItemUiModel item, string caption, string errorСaption, CaptionLabel label)
        {
            FixedTitleYesNoSwitchControl @switch = AddSwitch(groupIndex, itemIndex, item, caption, errorСaption, label);

            string isErrorVisiblePath =
                $"JhaForm.RequiredEquipmentItems[{groupIndex}]." +
                $"Items[{itemIndex}].{nameof(Models.UI.JhaFormEquipmentItemUiModel.IsErrorMessageVisible)}";

            ValidationContainer container = new ValidationContainer()
            {
                ErrorText = Texts.ProtectiveEquipmentIsRequired,
                IsOverline = false,
                IsUnderlined = true
            };

            // The container only reflects the model's error flag. Setting that flag is left to
            // whatever updates the model.
            container.SetBinding(ValidationContainer.IsErrorVisibleProperty, isErrorVisiblePath);

            container.Children.Add(@switch);

            return container;
        }

        private FixedTitleYesNoSwitchControl AddSwitch(int groupIndex, int itemIndex, Models.UI.JhaFormEquipmentItemUiModel item, string caption, string errorСaption, CaptionLabel label)
        {
            FixedTitleYesNoSwitchControl @switch = new FixedTitleYesNoSwitchControl()
            {
                Title = item.Name
            };

            string checkedProperty = nameof(Models.UI.JhaFormEquipmentItemUiModel.Checked);
            // The binding path uses the original group and item indexes, not the sorted position,
            // so toggling updates the right Checked value.
            @switch.SetBinding(FixedTitleYesNoSwitchControl.IsToggledProperty, $"JhaForm.RequiredEquipmentItems[{groupIndex}].Items[{itemIndex}].{checkedProperty}", BindingMode.TwoWay);

            var validator = new SafetyEquipmentValidator()
            {
                Caption = caption,
                ErrorCaption = errorСaption,
                TargetLabel = label
            };

            // Switch validators go into validators only, not jobTaskValidators.
            validators.Add(validator);

            @switch.Behaviors.Add(validator);

            return @switch;
        }

        protected override void OnDisappearing()
        {
            if (BindingContext is JhaFormViewModel vm)
            {
                // A null JhaForm makes the comparison false, so unsubscribing happens only for a
                // loaded, unsubmitted form. base.OnDisappearing runs in every case.
                if (vm.JhaForm?.IsSubmitted == false)
                {
                    try
                    {
                        vm.UnsubscribeFromJhaFormUpdates();
                    }
                    catch (System.Exception ex)
                    {
                        ReportService.Report(ex);
                    }
                }
            }

            base.OnDisappearing();
        }

        private void Save_Clicked(object sender, System.EventArgs e)
        {
            // Both buttons only validate here; anything else they do is handled elsewhere.
            Validate();
        }

        private void AddJhaJobTask_Clicked(object sender, System.EventArgs e)
        {
            Validate();
        }

        private void Validate()
        {
            bool isValid = true;
            foreach (var item in validators)
            {
                // The && operator short-circuits, so after the first failure no further Validate
                // calls are made in either loop. Those later controls then do not refresh their
                // error state.
                isValid = isValid && item.Validate();
            }

            foreach (var item in jobTaskValidators)
            {
                isValid = isValid && item.Validate();
            }

            if (!isValid)
            {
                ScrollToError();
            }
        }

        private async void ScrollToError()
        {
            // Scrolls to the top of the form rather than to the failing control. Because the
            // method is async void, callers cannot await it.
            await jhaScrollView.ScrollToAsync(0, 0, true);
        }
    }
}
