// LorsaRel's localized-text lookups: one name for the imported IDComponent.Utility and IDUserControlLib.ViewModels.Utility namespaces, answered by 012's LocalizationUtility.
namespace LorsaRel
{
    internal class LocalizationUtility : UserControls.Utility.LocalizationUtility
    {
    }
}
