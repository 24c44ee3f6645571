using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace MilaTix.Revit.FramingDimensioning.BusinessLogic.Service
{
    /// <summary>Lets the user pick elements that the filter allows; a cancelled pick gives nothing.</summary>
    public class ElementPicker
    {
        private readonly UIDocument _uiDoc;
        private readonly ISelectionFilter _filter;

        public ElementPicker(UIDocument uiDoc, ISelectionFilter filter)
        {
            _uiDoc = uiDoc;
            _filter = filter;
        }

        public Element PickElement()
        {
            return PickElementWithStatusPromptMessage("");
        }

        /// <summary>One element, with the prompt in the status bar; null when the user cancels.</summary>
        public Element PickElementWithStatusPromptMessage(string statusPrompt)
        {
            try
            {
                return _uiDoc.Document.GetElement(_uiDoc.Selection.PickObject(ObjectType.Element, _filter, statusPrompt));
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return null;
            }
        }

        /// <summary>Elements picked one by one until the user ends the picking.</summary>
        public IEnumerable<Element> SelectByOne()
        {
            var picked = new List<Element>();
            Element element;
            while ((element = PickElement()) != null)
            {
                if (!picked.Contains(element)) picked.Add(element);
            }
            return picked;
        }
    }
}
