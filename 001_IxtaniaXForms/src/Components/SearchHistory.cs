using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Ixtania.XForms.Data.Interfaces.Platform;
using Xamarin.Forms;

namespace Ixtania.XForms.Components
{
    /// <summary>
    /// The terms searched, newest first and each once, kept in the preferences under the key given.
    /// </summary>
    public class SearchHistory
    {
        private static readonly IPreferencesService sPreferencesService = DependencyService.Get<IPreferencesService>();

        private readonly string storageKey;

        public ObservableCollection<string> History { get; private set; }

        public SearchHistory(string storageKey)
        {
            this.storageKey = storageKey;
            History = new ObservableCollection<string>(sPreferencesService.GetKey<List<string>>(storageKey) ?? new List<string>());
        }

        /// <summary>
        /// A blank term is not kept; a term searched before moves to the top.
        /// </summary>
        public void AddToHistory(string term)
        {
            if (string.IsNullOrWhiteSpace(term))
            {
                return;
            }
            History.Remove(term);
            History.Insert(0, term);
            Save();
        }

        public void DeleteSearch(string term)
        {
            History.Remove(term);
            Save();
        }

        private void Save()
        {
            sPreferencesService.SetKey(storageKey, History.ToList());
        }
    }
}
