// Stand-in for the JaldaRix backend (not the real one): one item of an ADL category.
namespace JaldaRix.Api.Data
{
    public class AdlItem
    {
        public int ActivityLogCategoryItemId { get; set; }
        public int ActivityLogCategoryId { get; set; }
        public string ItemName { get; set; }
    }
}
