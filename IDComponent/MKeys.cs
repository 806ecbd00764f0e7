// Built-in English message texts, read by field name (reflection) when the string table has no entry for a key.
// Each part adds the fields it needs in its own file (partial class).
namespace IDComponent
{
    public partial class MKeys
    {
    }
}
