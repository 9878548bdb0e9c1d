// HightScoresDlg imports LP.Localize, the namespace of a localization package the game was made with. It uses
// nothing from it (its texts come from Texts, read through CustomLocalization), but C# imports only a namespace
// that holds a type, so the namespace holds this one empty marker.
namespace LP.Localize
{
    internal static class NamespaceMarker
    {
    }
}
