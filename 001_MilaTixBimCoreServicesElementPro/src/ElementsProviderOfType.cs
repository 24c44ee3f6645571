/*
 * Supplies a Revit document's elements by passing the document and a constructor-fixed type to
 * CollectorUtils.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using MilaTix.Common.ValueProviders.Interfaces;
using MilaTix.ElementUtils;

namespace MilaTix.BimCore.Services.ElementProviders
{
    public class ElementsProviderOfType : IValueProvider<Document, List<Element>>
    {
        public ElementsProviderOfType(Type type)
        {
            _type = type;
        }
        
        public List<Element> Provide(Document doc)
        {
            return CollectorUtils.GetElementsOfCategoryClass(doc, _type);
        }

        /// <summary>
        /// Set only in the constructor; each Provide call reuses it.
        /// </summary>
        private Type _type;
    }
}
