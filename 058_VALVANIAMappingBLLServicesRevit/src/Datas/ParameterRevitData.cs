using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace VALVANIA.Mapping.BLL.Services.Revit.Datas
{
    internal class ParameterRevitData
    {
        public ParameterRevitData(string providerName, Guid externalDefinitionGuid, ElementId bindingParameterElementId, CategorySet categorySet)
        {
            ProviderName = providerName;
            ExternalDefinitionGuid = externalDefinitionGuid;
            BindingParameterElementId = bindingParameterElementId;
            // Categories always starts as an empty list, so an empty set leaves it empty rather
            // than null.
            Categories = new List<Category>();

            // CategorySet is not a generic collection, so it is copied into a list of categories
            // through its forward iterator.
            CategorySetIterator iterator = categorySet.ForwardIterator();
            while (iterator.MoveNext())
                Categories.Add((Category)iterator.Current);
        }

        public string ProviderName { get; set; }

        public ICollection<Category> Categories { get; set; }

        public Guid ExternalDefinitionGuid { get; set; }

        public ElementId BindingParameterElementId { get; set; }
    }
}
