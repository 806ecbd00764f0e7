/*
 * Kinds of change an item can undergo, with Unknown as the zero default.
 */
#pragma warning disable 0168

namespace BrimeRel 
{
    public enum CDPChangeType
    {
        Unknown = 0,
        Added = 1,
        Removed = 2,
        Modified = 3,
        OldName = 4,
        NewName = 5
    }
    
}
