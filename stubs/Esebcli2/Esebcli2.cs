// Stand-in for esebcli2.dll of Exchange Server 2010: an empty library whose file version the version detection reads.
namespace Esebcli2
{
}
