/*
 * Carries a category's two names, its element id value and its built-in category name.
 */
namespace VALVANIA.Mapping.BLL.Contracts.DTOs
{
    public class CategoryDTO
    {
        public string Name { get; set; }
        public string FullName { get; set; }
        public long Id { get; set; }
        public string BuiltInCategoryName { get; set; }
    }
}
