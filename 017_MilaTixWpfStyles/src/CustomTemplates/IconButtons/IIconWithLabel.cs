namespace MilaTix.Wpf.Styles.CustomTemplates.IconButtons
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    ///     Представление кнопки с иконкой и опциональными подписями.
    /// </summary>
    public interface IIconWithLabel
    {
        ControlTemplate IconTemplate { get; set; }
        string LabelContent { get; set; }
        /// <summary>
        /// Kept apart from LabelContent, so label text can stay set while the label is hidden.
        /// </summary>
        Visibility LabelVisibility { get; set; }
    }
}
