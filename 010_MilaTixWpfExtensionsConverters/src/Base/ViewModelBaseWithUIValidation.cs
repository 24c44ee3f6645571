namespace MilaTix.Wpf.Extensions.Base
{
    /// <summary>
    /// Base of the view models whose views validate their input in the UI (validation rules on the bindings).
    /// </summary>
    public abstract class ViewModelBaseWithUIValidation : ViewModelBase
    {
    }
}
