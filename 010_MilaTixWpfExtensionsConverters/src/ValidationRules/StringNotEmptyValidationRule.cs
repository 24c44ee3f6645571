using System.Globalization;
using System.Windows.Controls;

namespace MilaTix.Wpf.Extensions.ValidationRules
{
    /// <summary>A typed text must hold more than white space; the message tells the user so.</summary>
    public class StringNotEmptyValidationRule : ValidationRule
    {
        public string EmptyStringMessage { get; set; } = "The value can't be empty.";

        public override ValidationResult Validate(object value, CultureInfo cultureInfo) =>
            string.IsNullOrWhiteSpace(value as string) ? new ValidationResult(false, EmptyStringMessage) : ValidationResult.ValidResult;
    }
}
