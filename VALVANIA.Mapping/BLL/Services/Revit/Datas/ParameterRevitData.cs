/*
 * Holds a shared parameter's name, external definition Guid, binding element id and bound
 * categories, copying the categories out of a Revit CategorySet into an editable list.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace VALVANIA.Mapping.BLL.Services.Revit.Datas
{
    internal class ParameterRevitData
    {
        public ParameterRevitData(string name, Guid externalDefinitionGuid, ElementId bindingParameterElementId, CategorySet categorySet)
        {
            Name = name;
            Guid = externalDefinitionGuid;
            Id = bindingParameterElementId;
            Categories = new List<Category>();

            // Walks the set with its forward iterator, casting each item to Category; an empty set
            // gives an empty list.
            CategorySetIterator iterator = categorySet.ForwardIterator();
            while (iterator.MoveNext())
                Categories.Add((Category)iterator.Current);
        }

        /// <summary>
        /// Fills only the categories, leaving Name and Id null and Guid empty.
        /// </summary>
        public ParameterRevitData(CategorySet categorySet) : this(null, Guid.Empty, null, categorySet)
        {
        }

        public string Name { get; set; }

        public ICollection<Category> Categories { get; set; }

        public Guid Guid { get; set; }

        public ElementId Id { get; set; }
    }
}
