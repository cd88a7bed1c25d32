/*
 * Dialog view model that takes one typed value from the user, checks it on OK, and either closes
 * or shows an input error dialog. The constructor picks, from the input type, the explanation
 * text, the maximum length and a character class for allowed keys. OKYesCmd parses the text and
 * writes the result into the ValueInputDialogConfirmation that opened the dialog.
 */
namespace Monitor.ViewModels.Dialog
{
    using System;
    using System.Globalization;
    using System.Windows.Controls;
    using Common.DialogWindow.ViewModels;
    using Common.Globalization;
    using Prism.Interactivity.InteractionRequest;
    using SelCommon;
    using SelCommon.Models;

    public class ValueInputDialogViewModel : DialogWindowViewModel
    {
        public enum InputValueType
        {
            Dec,
            Hex,
            Integer,
            RealNumber,

            // 呼び出し側の呼び名
            Signed16 = Dec,
            Unsigned16 = Hex,
            IntegerValue = Integer,
            RealValue = RealNumber,
        }

        private string inputValue;

        private InputValueType inputValueType;

        public string Explanation
        {
            get;
            private set;
        }

        public string InputValue
        {
            get
            {
                return this.inputValue;
            }

            set
            {
                this.SetProperty(ref this.inputValue, value);
            }
        }

        public int MaxLength
        {
            get;
            private set;
        }

        public string InputRegulation
        {
            get;
            // The default "." holds until the typed constructor replaces it with a character
            // class.
            private set;
        } = ".";

        public InteractionRequest<DialogWindowConfirmation> ShowInputErrorDialogWindowRequest
        {
            get;
        } = new InteractionRequest<DialogWindowConfirmation>();

        public ValueInputDialogViewModel() : base(
            MessageType.OkCancel,
            DefaultFocus.Ok,
            "DataInputTitle",
            string.Empty,
            "OkButton",
            string.Empty,
            "CancelButton")
        {
            // Placeholder explanation. The typed constructor replaces it with a resource string.
            this.Explanation = "説明";
        }

        public ValueInputDialogViewModel(InputValueType inputValueType, string defaultValue) : this()
        {
            this.inputValueType = inputValueType;
            string message = string.Empty;

            switch (this.inputValueType)
            {
                case InputValueType.Dec:
                    message = "MonitorDataInputDecExplanation";
                    // Six characters fit a sign and five digits, for example "-32768".
                    this.MaxLength = 6;
                    this.InputRegulation = @"[\-0-9]";
                    break;

                case InputValueType.Hex:
                    message = "MonitorDataInputHexExplanation";
                    // Four hex digits allow at most "FFFF", which is 65535.
                    this.MaxLength = 4;
                    this.InputRegulation = @"[0-9A-Fa-f]";
                    break;

                case InputValueType.Integer:
                    message = "MonitorDataInputDecExplanation"; 
                    this.MaxLength = 8;
                    this.InputRegulation = @"[\-0-9]";
                    break;

                case InputValueType.RealNumber:
                    message = "MonitorDataInputRealNumberExplanation";
                    this.MaxLength = 8;
                    this.InputRegulation = @"[\.\-0-9]";
                    break;
            }

            this.Explanation = ResourceService.GetString(message);
            this.InputValue = defaultValue;
        }

        protected override void OKYesCmd()
        {
            // Without the specific confirmation type there is nowhere to put the result, so OK
            // does nothing and the dialog stays open.
            if ((this.Notification as ValueInputDialogConfirmation) == null)
            {
                return;
            }

            ValueInputDialogConfirmation confirmation = (this.Notification as ValueInputDialogConfirmation);

            bool result = false;
            string errorMessage = string.Empty;

            if (this.inputValueType == InputValueType.Dec)
            {
                // TryParse writes the field even on failure. A parse failure leaves result false.
                if (Int32.TryParse(InputValue, out confirmation.IntValue))
                {
                    // The value must also fit Int16. For example, "-40000" parses but fails here,
                    // while "-32768" passes.
                    result = (confirmation.IntValue < Int16.MinValue) || 
                        (confirmation.IntValue > Int16.MaxValue) ? false : true;
                }

                errorMessage = "MonitorDataInputDecErrorMessage";
            }
            else if (this.inputValueType == InputValueType.Hex)
            {
                // HexNumber accepts digits only, with no "0x" prefix and no sign. For example,
                // "FFFF" gives 65535.
                result = Int32.TryParse(InputValue, NumberStyles.HexNumber, null, out confirmation.IntValue);
                errorMessage = "MonitorDataInputHexErrorMessage";
            }
            else if (this.inputValueType == InputValueType.Integer)
            {
                result = Int32.TryParse(InputValue, out confirmation.IntValue);
                errorMessage = "MonitorDataInputVariableErrorMessage";
            }
            else if (this.inputValueType == InputValueType.RealNumber)
            {
                // Invariant culture fixes "." as the decimal point whatever the system locale, and
                // AllowThousands also lets "," group digits.
                result = Double.TryParse(InputValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out confirmation.DoubleValue);
                errorMessage = "MonitorDataInputVariableErrorMessage";
            }

            if (result)
            {
                base.OKYesCmd();
                return;
            }

            // The error dialog view model is disposed when the using block ends, after Raise
            // returns. The input dialog stays open so the user can correct the value.
            using (DialogWindowViewModel errorViewModel = new DialogWindowViewModel(
                MessageType.Ok, DefaultFocus.Ok, "InputErrorTitle", errorMessage, "OkButton"))
            {
                this.ShowInputErrorDialogWindowRequest.Raise(
                    new DialogWindowConfirmation() { Content = errorViewModel });
            }
        }
    }
}
