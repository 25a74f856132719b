// Stand-in for the DFTGames Localization asset (a Unity store asset): the current language and the
// Localize component's key, as far as the Quatabex scripts use them.
using UnityEngine;

namespace DFTGames.Localization
{
    public static class Locale
    {
        public static string CurrentLanguage { get; set; } = "English";
    }

    public class Localize : MonoBehaviour
    {
        public string localizationKey;
    }
}
