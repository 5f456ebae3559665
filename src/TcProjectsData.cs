/*
 * Holds one project entry's name, selection flag and index. The constructor sets all three, and
 * they stay writable afterwards.
 */
namespace Siemens.Automation.TcGateway.Ui
{
    internal class TcProjectsData
    {
        public bool IsSelected
        {
            get; set;
        }

        public string Name
        {
            get; set;
        }

        public int ItemIndex
        {
            get; set;
        }

        public TcProjectsData(bool isSelected, string name, int itemIndex)
        {
            Name = name;
            IsSelected = isSelected;
            ItemIndex = itemIndex;
        }
    }
}
