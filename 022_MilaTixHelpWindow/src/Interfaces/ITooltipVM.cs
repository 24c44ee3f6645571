/*
 * Two contracts: one for reporting exceptions, one exposing a view's identifying Guid.
 */
using System;
using MilaTix.Wpf.Common;

namespace MilaTix.HelpWindow.Interfaces
{
    public interface IErrorHandler
    {
        void HandleError(Exception ex);
    }

    public interface ITooltipVM
    {
        Guid ViewId { get; set; }
    }
}
