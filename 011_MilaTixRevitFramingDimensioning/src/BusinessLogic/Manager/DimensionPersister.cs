/*
 * Turns dimensions into MeasuredDimension records and hands them to the repository in one Save,
 * which merges them with the records already kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MilaTix.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using MilaTix.Revit.FramingDimensioning.DataAccess.DimensionRepositories;

namespace MilaTix.Revit.FramingDimensioning.BusinessLogic.Manager
{
    /// <summary>Keeps a group of dimensions (named, with an id) in a view's dimensions repository.</summary>
    public class DimensionPersister
    {
        private readonly Guid _groupId;
        private readonly string _groupName;
        private readonly DimensionGroupEntityRepository _repository;

        public DimensionPersister(Guid groupId, string groupName, DimensionGroupEntityRepository repository)
        {
            _groupId = groupId;
            _groupName = groupName;
            _repository = repository;
        }

        public void SaveDimensions(IEnumerable<Dimension> dimensions)
        {
            // Of casts each dimension's curve to a line, so a dimension whose curve is not a line
            // throws here, before anything is saved.
            _repository.Save(dimensions.Select(MeasuredDimension.Of).ToList());
        }
    }
}
