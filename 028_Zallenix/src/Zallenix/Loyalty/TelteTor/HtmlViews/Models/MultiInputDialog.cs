/*
 * Converts input definitions into the view model that the multi-input dialog template renders, one
 * DialogInput per definition. Each input gets a name "param{index}" built from its position, so a
 * posted value can be matched back to its definition by index. Magnetic-card inputs take a
 * different id scheme and switch on swipe support. Each input also gets a regex validation pattern
 * and a message built from its data type and length limits.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Zallenix.Loyalty.TelteTor.HtmlViews.Models
{
    public class DialogInput
    {
        public string Label { get; set; }
        public string InputType { get; set; }
        public string Id { get; set; }
        public string HiddenFieldId { get; set; }
        public string Name { get; set; }
        public string HiddenFieldName { get; set; }
        public string Placeholder { get; set; }
        public string Value { get; set; }
        public string ValidationPattern { get; set; }
        public string ValidationMessage { get; set; }
        public bool IsRequired { get; set; }
        public bool AllowsSwipeInput { get; set; }
    }

    public class MultiInputDialogModel
    {
        private const string SwipeSuffix = "_swipe";
        private const string SwipeOnlySuffix = "_swipeonly";

        public string Title { get; set; }
        public string DialogId { get; set; }
        public bool SwipeEnabled { get; set; }
        public string DefaultSwipeInputId { get; set; }
        public List<DialogInput> Inputs { get; set; }
        public string WaitScreenText { get; set; }

        public static string GetInputId(int index)
        {
            // For example, index 2 gives "param2". This name is the form field name that posted
            // values arrive under.
            return string.Format("param{0}", index);
        }

        public static MultiInputDialogModel BuildFromInputItemData(RalreTia.Controls.MultiTypeInput.InputItemData[] inputDefs)
        {
            if (inputDefs == null) throw new ArgumentNullException("inputDefs");
            var item = new MultiInputDialogModel();
            item.Inputs = new List<DialogInput>();
            string defaultSwipeInputId = null;
            for (var i = 0; i < inputDefs.Length; i++)
            {
                var inputDef = inputDefs[i];
                var dialogInput = new DialogInput();
                // Every input is marked required, whatever its definition's length limits allow.
                dialogInput.IsRequired = true; // always required because we don't allow user to submit empty input in Aloha MW;
                dialogInput.Label = inputDef.LabelText;
                dialogInput.InputType = DataType2HtmlInputType(inputDef.DataType);
                dialogInput.AllowsSwipeInput = inputDef.DataType == RalreTia.Controls.MultiTypeInput.DataType.MagCard ||
                                               inputDef.DataType == RalreTia.Controls.MultiTypeInput.DataType.MagcardNumeric;

                // "button" comes only from MagCard, so this branch handles swipe-only inputs. The
                // posted value goes in a hidden field named "param{i}", and the visible control
                // gets "param{i}_swipeonly". The default value is stored as the field's value
                // rather than as a placeholder.
                if (dialogInput.InputType == "button")
                {
                    dialogInput.HiddenFieldId = GetInputId(i);
                    dialogInput.HiddenFieldName = dialogInput.HiddenFieldId;
                    dialogInput.Id = dialogInput.HiddenFieldId + SwipeOnlySuffix;
                    dialogInput.Name = dialogInput.Id;
                    dialogInput.Value = inputDef.DefaultValue == null ? null : inputDef.DefaultValue.ToString();
                }
                else
                {
                    dialogInput.Name = GetInputId(i);
                    // A MagcardNumeric input at index 2 gets Name "param2" and Id "param2_swipe";
                    // a Numeric input at index 0 keeps "param0" for both.
                    dialogInput.Id = dialogInput.AllowsSwipeInput ? dialogInput.Name + SwipeSuffix : dialogInput.Name;
                    dialogInput.Placeholder = inputDef.DefaultValue == null ? null : inputDef.DefaultValue.ToString();
                }
                
                // Only the first swipe-capable input becomes the default swipe target. For inputs
                // [Numeric, MagCard, MagcardNumeric] that is "param1_swipeonly", and SwipeEnabled
                // becomes true.
                if (dialogInput.AllowsSwipeInput && defaultSwipeInputId == null)
                {
                    defaultSwipeInputId = dialogInput.Id;
                }

                SetValidation(dialogInput, inputDef.DataType, inputDef.MinLength, inputDef.MaxLength);

                item.Inputs.Add(dialogInput);
            }

            // With no MagCard or MagcardNumeric inputs, swipe stays off and the default id is
            // null.
            item.SwipeEnabled = defaultSwipeInputId != null;
            item.DefaultSwipeInputId = defaultSwipeInputId;

            return item;
        }

        /// <summary>
        /// Builds a character-class regex with a length quantifier. Numeric and Swipe inputs allow
        /// digits only; for example, min 4 and max 16 give "[0-9]{4,16}". With neither bound the
        /// pattern is "[0-9]*" or ".*". A missing minimum becomes 0, such as "{0,8}"; a missing maximum leaves that side empty.
        /// </summary>
        private static void SetValidation(
            DialogInput input,
            RalreTia.Controls.MultiTypeInput.DataType type,
            int? minLength,
            int? maxLength)
        {
            string allowedSetRegEx;
            string validationMessage;

            switch (type)
            {
                case RalreTia.Controls.MultiTypeInput.DataType.Numeric:
                // MagCard is not listed here, so it falls to the default branch and allows any
                // character, such as ".{4,16}" for lengths 4 to 16.
                case RalreTia.Controls.MultiTypeInput.DataType.MagcardNumeric:
                    allowedSetRegEx = "[0-9]";
                    validationMessage = string.Format("Input must be a number with length between {0} and {1} digits", minLength, maxLength);
                    break;
                case RalreTia.Controls.MultiTypeInput.DataType.Alphanumeric:
                default:
                    allowedSetRegEx = ".";
                    validationMessage = string.Format("Input length must be between {0} and {1} characters", minLength, maxLength);
                    break;
            }

            var sb = new StringBuilder();
            sb.Append(allowedSetRegEx);
            
            if (minLength.HasValue || maxLength.HasValue)
            {
                sb.Append("{");
                sb.Append(minLength.HasValue ? minLength.Value : 0);
                sb.Append(",");
                if (maxLength.HasValue)
                    sb.Append(maxLength.Value);
                sb.Append("}");
            }
            else
            {
                sb.Append("*");
            }

            input.ValidationPattern = sb.ToString();
            input.ValidationMessage = validationMessage;
        }

        /// <summary>
        /// Only MagCard maps to "button". Numeric and MagcardNumeric still map to plain text
        /// fields, so the digits-only rule comes entirely from the validation pattern.
        /// </summary>
        private static string DataType2HtmlInputType(RalreTia.Controls.MultiTypeInput.DataType inputType)
        {
            switch (inputType)
            {
                case RalreTia.Controls.MultiTypeInput.DataType.Numeric:
                    return "text";
                case RalreTia.Controls.MultiTypeInput.DataType.MagCard:
                    return "button";
                case RalreTia.Controls.MultiTypeInput.DataType.MagcardNumeric:
                    return "text";
                case RalreTia.Controls.MultiTypeInput.DataType.Alphanumeric:
                default:
                    return "text";
            }
        }
    }
}
