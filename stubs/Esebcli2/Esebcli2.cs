// Stand-in for esebcli2.dll of Exchange Server 2010 (Esebcli2.csproj) and 2007 (2007/Esebcli2.2007.csproj): an empty library whose file version the version detection reads.
namespace Esebcli2
{
}
