/*
 * Records one button press on a WinForms form: the button's name and text, a position, the full
 * type name of the form and the product the press came from. Its description masks the button text
 * when that text may be sensitive.
 */
using System;
using Aloha.Automation.Integration.Dtos;
using Aloha.Automation.Integration.Serialization;

namespace Aloha.Automation.Integration.WinForms
{
    [Serializable]
    [SerializedWithKey(TypeCodes.ButtonPressActivity)]
    public class ButtonPressActivityDto : ActivityDto, IProductSpecificActivity, IModalAware
    {
        [SerializedWithKey(1)]
        public string Name { get; set; }

        [SerializedWithKey(2)]
        public string Text { get; set; }

        /// <summary>
        /// FormAutomator fills X and Y from the screen cursor position, not from the click position
        /// inside the button.
        /// </summary>
        [SerializedWithKey(3)]
        public int X { get; set; }

        [SerializedWithKey(4)]
        public int Y { get; set; }

        [SerializedWithKey(5)]
        public string ParentFormTypeName { get; set; }

        [SerializedWithKey(6)]
        public Module OriginatingProduct { get; set; }

        [SerializedWithKey(7)]
        public bool IsEncrypted { get; set; }

        [SerializedWithKey(8)]
        public bool IsModal { get; set; }

        /// <summary>
        /// The product is whatever was stored in OriginatingProduct, not a fixed module.
        /// </summary>
        public override Module Product
        {
            get { return OriginatingProduct; }
        }

        public override string EntityDescription
        {
            get
            {
                string stringToDisplayForButton = GetStringToDisplayForButton();
                return string.Format("Press {0} at ({1}, {2}) on form {3} which is modal: {4}", stringToDisplayForButton, X, Y, ParentFormTypeName, IsModal);
            }
        }

        private string GetStringToDisplayForButton()
        {
            // An empty Text falls back to the button Name. Text is shown as "*" when the activity
            // is flagged as encrypted or the text is a single digit, so "7" shows as "*" and "OK"
            // stays "OK".
            var textStringToDisplayForButton = this.Text;
            if (textStringToDisplayForButton == string.Empty)
            {
                return this.Name;
            }

            if (IsEncrypted || ( textStringToDisplayForButton.Length == 1 && char.IsDigit(textStringToDisplayForButton[0])))
            {
                textStringToDisplayForButton = "*";
            }

            return textStringToDisplayForButton;
        }

        public override DataTransferObject Clone()
        {
            // Copies all eight serialized properties declared in this class.
            return new ButtonPressActivityDto
                       {
                           Name = Name,
                           ParentFormTypeName = ParentFormTypeName,
                           Text = Text,
                           X = X,
                           Y = Y,
                           OriginatingProduct = OriginatingProduct,
                           IsModal = IsModal,
                           IsEncrypted = IsEncrypted
                       };
        }
    }
}
