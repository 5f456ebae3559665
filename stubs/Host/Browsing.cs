// Stand-in for the host application's browsing model: objects the grids and the tree browse.
namespace Siemens.Automation.Basics.Browsing
{
    public interface IBrowsable
    {
        bool IsDeleted { get; }
        bool IsLink { get; }
        bool SupportsMultiRelationQuery { get; }
    }
}
