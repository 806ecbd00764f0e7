// Kind of entry a FileDetails row stands for.
namespace UserControls
{
    public enum FileType
    {
        File,
        Folder
    }
}
